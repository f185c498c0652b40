// Stand-in for the engine's object model, not the engine: only the members that src/ calls,
// plus the few the start needs to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) => original.Copy(Engine.scene);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Removed at the end of the frame, as the engine does.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();

        // A new object lies in the loaded scene; SetParent(null) takes it out, as a template.
        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            transform.SetParent(Engine.scene);
        }

        /// <summary>
        /// This only sets the flag, so OnEnable waits for the next frame. Unity calls OnEnable or
        /// OnDisable during SetActive itself.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing runs here. Unity's AddComponent calls Awake and OnEnable at once and adds
            // any component that RequireComponent names.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Objects(Engine.scene).FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects(Engine.scene).Where(g => g.tag == tag).ToArray();

        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the original's name, so Find by that name finds copies. Unity appends
            // (Clone) to the name.
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                // Every field is copied shallowly, so references into the original's hierarchy
                // still point at the original. Unity copies serialized fields and points
                // references within the copied hierarchy at the copy.
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Send(string methodName, params object[] args)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                script.Send(methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public new string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();

        // The engine's work for this component in each frame.
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Run(Repeat(methodName, time, repeatRate));

        public void StartCoroutine(string methodName) => Engine.Run((IEnumerator)Send(methodName));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Send(methodName);
                if (repeatRate < 0)
                    yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        // The engine calls a script's own methods by name, private ones too.
        internal object Send(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal Transform parent;
        public readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // The parent's scale is left out here. In Unity a parent's scale also scales its
            // children's positions.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }

        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
                localRotation = localRotation * Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        // The world position and rotation stay.
        public void SetParent(Transform newParent)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = oldPosition;
            rotation = oldRotation;
        }

        public Transform GetChild(int index) => children[index];
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
