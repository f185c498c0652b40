// Stand-in for the engine's values, time and input, not the engine: only the members that src/
// calls, plus the few the start and the tests need.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        /// <summary>
        /// A zero vector gives NaN components here, while Unity returns the zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));

        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns about z, then x, then y, in degrees.
        public static Quaternion Euler(Vector3 euler) =>
            AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, Vector3.forward);

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 v = axis.normalized * (float)Math.Sin(angle * Math.PI / 360);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(angle * Math.PI / 360));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public enum Space { World, Self }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The int form leaves max out; the float form may return it.
        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + random.Next(int.MaxValue) / (float)(int.MaxValue - 1) * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.05 s, 20 frames a second, while in Unity each frame measures its own
        /// time.
        /// </summary>
        public static float deltaTime => 0.05f;
    }

    public enum KeyCode { None, Return, Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void Hold(KeyCode[] keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            Console.WriteLine("quit");
            hasQuit = true;
        }
    }
}
