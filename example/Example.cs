// The start: it does the engine's part over the stand-in in stubs/UnityEngine. It builds the
// scenes "main" and "game" in code, runs the frames with the keys typed, and prints what a
// player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public static class Example
{
    /// <summary>
    /// Input stops once Application.Quit sets hasQuit or standard input ends. A count that is not a
    /// number, or a key name KeyCode lacks, prints "? " and the message, and the next line is read.
    /// </summary>
    public static void Main()
    {
        Load("main");
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    public static void Load(string scene)
    {
        // Both builders are registered on every call, so any later LoadScene by either name finds
        // its builder.
        SceneManager.scenes["main"] = Menu;
        SceneManager.scenes["game"] = Game;
        // LoadScene clears the engine before the builder runs, so every object Make creates lands
        // in the fresh scene.
        SceneManager.LoadScene(scene);
    }

    // "N KEY..." runs N frames with those keys held; "play" and "exit" click the menu's buttons,
    // which are found only while the canvas is shown; "show [NAME]" prints the scene or one object.
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "play")
            GameObject.Find("Play")?.GetComponent<sceneas>().playGame();
        else if (words[0] == "exit")
            GameObject.Find("Exit")?.GetComponent<Exit>().close();
        else if (words[0] == "show")
            Show(Engine.scene, words.Length > 1 ? string.Join(" ", words.Skip(1)) : null, "");
        else
        {
            // Every key is parsed before any frame runs, so one bad name runs none. "10 A Space"
            // holds A and Space for 10 frames, half a second at 0.05 s each.
            KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
            for (int frames = int.Parse(words[0]); frames > 0; frames--)
                Engine.Frame(keys);
        }
    }

    /// <summary>
    /// Walks all children, hidden ones too, depth first. Below a match, the whole subtree prints
    /// with two more spaces per level. Below a non-match, the search goes on at the same indent. So
    /// "show Canvas" prints Canvas, then Play and Exit indented by two.
    /// </summary>
    static void Show(Transform parent, string name, string indent)
    {
        foreach (Transform t in parent.children)
        {
            bool match = name == null || t.gameObject.name == name;
            if (match)
            {
                List<string> seen = new List<string> { t.gameObject.name + " at " + t.position };
                if (!t.gameObject.activeSelf)
                    seen.Add("hidden");
                // A unit rotation's w is the cosine of half its angle, so |w| under 0.9999 means a
                // turn of over about 1.6 degrees. The vector shown is where forward points, (1, 0,
                // 0) after a quarter turn about y.
                if (Math.Abs(t.rotation.w) < 0.9999f)
                    seen.Add("turned to face " + t.rotation * Vector3.forward);
                if (t.localScale.x < 0)
                    seen.Add("flipped");
                seen.AddRange(t.gameObject.components.Select(Sight));
                Console.WriteLine(indent + string.Join(", ", seen));
            }
            Show(t, match ? null : name, match ? indent + "  " : indent);
        }
    }

    /// <summary>
    /// A renderer without a texture prints just "texture ". The particle test leaves child systems
    /// out, and scripts print their type name.
    /// </summary>
    static string Sight(Component c) => c switch
    {
        MeshRenderer r => "texture " + r.material.mainTexture?.name,
        Camera camera => "camera at depth " + camera.depth,
        Animator a => "animator at speed " + a.speed.ToString("0.##") + string.Concat(a.bools.Select(b => $" {b.Key}={b.Value}")),
        ParticleSystem p => p.IsAlive(false) ? "particles playing" : "particles stopped",
        VideoPlayer v => v.isPlaying ? "playing " + v.clip.name : "video stopped",
        _ => c.GetType().Name,
    };

    /// <summary>
    /// The camera orbits the title as its rotationCenter, and PlayVideo is handed the title, intro,
    /// player and canvas, so all must exist before the last line.
    /// </summary>
    static void Menu()
    {
        GameObject title = Make("Title", 0, 0, 0);
        GameObject camera = Make("Main Camera", 0, 2, -10, tag: "MainCamera");
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<CFX_Demo_RotateCamera>(), ("rotationCenter", title.transform));
        GameObject intro = Make("Intro", 0, 0, 0);
        VideoPlayer player = Set(intro.AddComponent<VideoPlayer>(), ("clip", new VideoClip { name = "intro", length = 3 }));
        GameObject canvas = Make("Canvas", 0, 0, 0);
        Make("Play", 0, 1, 0, canvas).AddComponent<sceneas>();
        Make("Exit", 0, -1, 0, canvas).AddComponent<Exit>();
        Set(Make("Menu", 0, 0, 0).AddComponent<PlayVideo>(), ("game", title), ("video", intro), ("v", player), ("canvas", canvas));
    }

    // The map's grid lies at (0..38, 0, 0..38); the players meet the falling items at its centre.
    static void Game()
    {
        Make("Main Camera", 18, 20, 0, tag: "MainCamera").AddComponent<Camera>();
        // Three item templates with ids "1" to "3", each with a trigger sphere and a Rigidbody
        // with gravity off. The same list goes to the map and the spawner.
        List<GameObject> items = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject item = Template("Item " + i);
            Set(item.AddComponent<itemController>(), ("id", i.ToString()));
            Set(item.AddComponent<Rigidbody>(), ("useGravity", false));
            Set(item.AddComponent<SphereCollider>(), ("isTrigger", true));
            return item;
        }).ToList();
        Set(Make("Map", 0, 0, 0, tag: "Game").AddComponent<mapController>(),
            ("obstaculos", new[] { "Corner", "Edge", "Platform", "Floor" }.Select(Template).ToList()), ("itemsList", items));
        // An 80 by 1 by 80 box centred at (4, -0.5, 4): its top is at y 0 and it spans -36 to 44
        // in x and z, under the whole grid.
        Set(Make("Terreno", 4, -0.5f, 4).AddComponent<BoxCollider>(), ("size", new Vector3(80, 1, 80)));
        GameObject spawner = Make("RandomManager", 18, 5, 18);
        Set(spawner.AddComponent<RandomSpawnManager>(), ("_ItemsPrefabs", items));
        // A 4 by 8 grid 0.25 apart: x runs 17.625 to 18.375 and z 17.125 to 18.875, around (18, 5,
        // 18).
        for (int i = 0; i < 32; i++)
            Make("Spawn " + i, 17.625f + i % 4 * 0.25f, 5, 17.125f + i / 4 * 0.25f, spawner, "spawnPoint");

        // Each template's particles last 2 s, 40 frames, and only Flames loops.
        GameObject[] particulas =
        {
            Particles<CFX_AutoDestructShuriken, CFX_Demo_RandomDir>("Sparks", false),
            Particles<CFX_AutoStopLoopedEffect, CFX_Demo_Translate>("Flames", true),
            Particles<CFX_AutoDestructShuriken, CFX_Demo_RandomDirectionTranslate>("Burst", false),
        };
        GameObject creature = Template("Creature");
        Set(creature.AddComponent<CFX_AutoRotate>(), ("rotation", new Vector3(0, 90, 0)));

        // Each player stands on its own chest, which takes what it drops there.
        void Player<T>(int owner, float x, params KeyCode[] keys) where T : MonoBehaviour, new()
        {
            // Standing at y 1 and 2 high, the player rests on Terreno, since Move sets y to -0.5 +
            // (1 + 2) / 2 = 1.
            GameObject player = Make("Player" + owner, x, 1, 18, tag: "Player" + owner);
            Set(player.AddComponent<CharacterController>(), ("size", new Vector3(2, 2, 2)));
            player.AddComponent<Animator>();
            // Three slots 0.6 apart at height 2.5; for player 1 they sit at x 13.4, 14 and 14.6.
            Set(player.AddComponent<T>(), ("playerOwner", owner), ("tagPlayer", "Player" + owner),
                ("slots", Enumerable.Range(0, 3).Select(i => Make("Slot " + i, x - 0.6f + i * 0.6f, 2.5f, 18, player)).ToList()),
                ("left", keys[0]), ("right", keys[1]), ("up", keys[2]), ("down", keys[3]), ("action", keys[4]));
            // This trigger already overlaps the player: the y gap of 0.5 is under the reach (1 +
            // 2) / 2 = 1.5, so they touch from the first frame.
            GameObject chest = Make("Chest" + owner, x, 0.5f, 18);
            Set(chest.AddComponent<BoxCollider>(), ("isTrigger", true), ("size", new Vector3(4, 1, 4)));
            // The tombstone sits 2 units outward, at x 12 for player 1 and 24 for player 2.
            GameObject tombstone = Make("Tombstone", owner == 1 ? x - 2 : x + 2, 1, 14, chest);
            tombstone.AddComponent<MeshRenderer>();
            Set(chest.AddComponent<cofreManager>(), ("playerOwner", owner), ("limites", new[] { 1, 2, 3 }),
                ("plataform", Make("Platform", x, 0.5f, 14, chest)), ("lapida", tombstone),
                ("textures", Enumerable.Range(1, 3).Select(i => new Texture { name = "tombstone " + i }).ToArray()),
                ("party", Make("Party", x, 3, 14, chest)), ("_DEVI", creature), ("particulas", particulas));
        }
        Player<player1Controller>(1, 14, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S, KeyCode.Space);
        Player<player2Controller>(2, 22, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Return);
    }

    static GameObject Particles<A, B>(string name, bool loop) where A : MonoBehaviour, new() where B : MonoBehaviour, new()
    {
        GameObject particles = Template(name);
        Set(particles.AddComponent<ParticleSystem>(), ("duration", 2f), ("loop", loop));
        particles.AddComponent<A>();
        particles.AddComponent<B>();
        return particles;
    }

    /// <summary>
    /// Position is set after parenting, so x, y, z are world coordinates even for a child.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // A template for Instantiate lies outside the scene: it is not started, updated or found.
    static GameObject Template(string name)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(null);
        return g;
    }

    // Sets a script's fields by name, private [SerializeField] ones too, as the engine's serializer does.
    static T Set<T>(T target, params (string field, object value)[] fields)
    {
        // GetField on the runtime type misses private fields of base classes. A name it does not
        // find gives null, so the call throws.
        foreach ((string field, object value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }
}
