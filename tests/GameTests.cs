/*
 * Drives the game's scenes through the engine's test hooks and checks what they leave behind. Each
 * test loads a scene with Example.Load, runs frames and key presses through Play, then asserts on
 * scene objects, components and private fields that Field reads by reflection. Vectors are
 * compared with a 0.01 tolerance per axis. LoadGame and Take build the common setup: a game scene
 * with no random items, and an item placed within a player's reach and then taken with the action
 * key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is one for the whole program, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share no fields; each one rebuilds its scene with Example.Load, so none depends on
/// another's leftovers.
/// </summary>
public class GameTests
{
    // Lines typed into the start: "N KEY..." runs frames, "play" and "exit" click the menu.
    internal static void Play(params string[] lines)
    {
        // Lines run in order and their frames add up, so Play("59") and then Play("1") reach the
        // same frame as Play("60").
        foreach (string line in lines)
            Example.Command(line);
    }

    // The scene "game" without its random spawns, so that a test places its own items.
    internal static void LoadGame()
    {
        Example.Load("game");
        // The spawner is switched off before any frame runs, so the two frames that follow create
        // no random items.
        GameObject.Find("RandomManager").GetComponent<RandomSpawnManager>().enabled = false;
        Play("2");
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelt field fails here with a
    /// NullReferenceException; the cast unboxes, so T must match the field's type exactly (bool,
    /// not int).
    /// </summary>
    internal static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    internal static void Near(Vector3 expected, Vector3 actual)
    {
        // Each axis is checked on its own, so (1, 0, 1) matches (1.005, 0, 0.99) but not (1.02, 0,
        // 1).
        Assert.Equal(expected.x, actual.x, 0.01f);
        Assert.Equal(expected.y, actual.y, 0.01f);
        Assert.Equal(expected.z, actual.z, 0.01f);
    }

    // The player's own controller, player1Controller or player2Controller.
    static dynamic Controller(GameObject player) => player.components.OfType<MonoBehaviour>().Single();

    /// <summary>
    /// Relies on exactly one object tagged "Game" holding the map.
    /// </summary>
    static mapController Map() => GameObject.FindWithTag("Game").GetComponent<mapController>();

    /// <summary>
    /// Only direct children of the scene count, so an item parented under a player's slot is not
    /// listed.
    /// </summary>
    static List<GameObject> Items() =>
        Engine.scene.children.Select(t => t.gameObject).Where(g => g.GetComponent<itemController>() != null).ToList();

    // An item held just above the player's head, in its reach but out of its chest's.
    static GameObject ItemAt(GameObject player) =>
        GameObject.Instantiate(Map().itemsList[0], player.transform.position + Vector3.up, Quaternion.identity);

    static void Take(GameObject player, string action)
    {
        // The item is placed one unit above the player, and one frame passes before the action key
        // is pressed.
        ItemAt(player);
        Play("1", "1 " + action);
    }

    [Fact]
    public void TheMenuShowsOnlyOnceTheIntroHasPlayed()
    {
        Example.Load("main");
        // After 59 frames the intro is still showing and neither the canvas nor the title exists
        // yet.
        Play("59");
        Assert.NotNull(GameObject.Find("Intro"));
        Assert.Null(GameObject.Find("Canvas"));
        Assert.Null(GameObject.Find("Title"));
        Play("play", "1");
        Assert.Null(GameObject.Find("Intro"));
        Assert.NotNull(GameObject.Find("Canvas"));
        Assert.NotNull(GameObject.Find("Title"));
    }

    [Fact]
    public void PlayLoadsTheGameInPlaceOfTheMenuAndExitQuits()
    {
        Example.Load("main");
        // After 60 frames, "play" swaps the menu for the game scene; a fresh load then checks that
        // "exit" sets Application.hasQuit.
        Play("60", "play");
        Assert.NotNull(GameObject.FindWithTag("Game"));
        Assert.Null(GameObject.Find("Menu"));
        Example.Load("main");
        Play("60", "exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheMapLaysItsGridAndScattersObstacles()
    {
        Example.Load("game");
        Play("1");
        mapController map = Map();
        // For size 10, last is 9 and centre is 4; cell (i, j) stands at (2i, 0, 2j), so (3, 5) is
        // at (6, 0, 10).
        int last = map.size - 1, centre = (map.size - 2) / 2;
        Assert.Equal(map.size, map.matrizJuego.Count);
        Assert.All(map.matrizJuego, row => Assert.Equal(map.size, row.Count));
        foreach ((int i, int j, string name) in new[] { (0, 0, "Corner"), (last, last, "Corner"), (0, 4, "Edge"),
            (4, last, "Edge"), (centre, centre, "Platform"), (3, 5, "Floor") })
        {
            Assert.Equal(name, map.matrizJuego[i][j].name);
            Near(new Vector3(2 * i, 0, 2 * j), map.matrizJuego[i][j].transform.position);
        }
        // The corner at (0, 0) is turned so that its forward points along +x.
        Near(new Vector3(1, 0, 0), map.matrizJuego[0][0].transform.rotation * Vector3.forward);
        // Counts top-level objects whose name matches any obstacle prefab; for size 10 that is
        // 10·10 + 10 = 110.
        Assert.Equal(map.size * map.size + map.size,
            Engine.scene.children.Count(t => map.obstaculos.Any(o => o.name == t.gameObject.name)));
    }

    [Fact]
    public void SevenTriesAtTheStartThenOneEveryFiveSecondsWhileAtMostTen()
    {
        // A fixed seed makes the spawner's choices the same on every run.
        Random.InitState(1);
        Example.Load("game");
        Play("1");
        RandomSpawnManager spawner = GameObject.Find("RandomManager").GetComponent<RandomSpawnManager>();
        List<GameObject> items = Items();
        Assert.Equal(7, spawner._PrifabsCounter);
        // Seven tries can give fewer than seven items, so only the range 1 to 7 is checked.
        Assert.InRange(items.Count, 1, 7);
        GameObject[] spawns = GameObject.FindGameObjectsWithTag("spawnPoint");
        Assert.All(items, item =>
        {
            Assert.Contains(spawns, s => s.transform.position.x == item.transform.position.x && s.transform.position.z == item.transform.position.z);
            Assert.True(item.GetComponent<Rigidbody>().useGravity);
        });
        // At frame 100 no new item has come; one more frame adds exactly one item for each try
        // past the first seven.
        Play("99");
        Assert.Equal(items.Count, Items().Count);
        Play("1");
        Assert.Equal(items.Count + spawner._PrifabsCounter - 7, Items().Count);
        Play("1000");
        // After 1000 more frames the counter stops at 11.
        Assert.Equal(11, spawner._PrifabsCounter);
        Assert.Contains(Items(), item => item.GetComponent<itemController>().id == "3");
    }

    [Fact]
    public void AnItemFallsOntoTheGroundAndStaysThere()
    {
        Example.Load("game");
        GameObject item = GameObject.Instantiate(Map().itemsList[0], new Vector3(0, 5, 0), Quaternion.identity);
        item.GetComponent<Rigidbody>().useGravity = true;
        // After 40 frames the item has landed: its Rigidbody is gone and it rests between 0 and
        // 0.5.
        Play("40");
        Assert.Null(item.GetComponent<Rigidbody>());
        float y = item.transform.position.y;
        Assert.InRange(y, 0, 0.5f);
        Play("20");
        Assert.Equal(y, item.transform.position.y);
    }

    [Theory]
    [InlineData("Player1", "Player2", "D", "A", "W")]
    [InlineData("Player2", "Player1", "RightArrow", "LeftArrow", "UpArrow")]
    public void PlayersMoveWithTheirOwnKeysOnlyWhileGroundedAndNotFrozen(string name, string otherName, string right, string left, string up)
    {
        LoadGame();
        GameObject player = GameObject.Find(name), other = GameObject.Find(otherName);
        Vector3 start = player.transform.position, otherStart = other.transform.position;
        Animator animator = player.GetComponent<Animator>();
        Play($"1 {right} {up}");
        // One frame with right and up moves the player by one unit on x and one on z, and leaves
        // the other player where it was.
        Near(start + new Vector3(1, 0, 1), player.transform.position);
        Near(otherStart, other.transform.position);
        Assert.True(animator.bools["correr"]);
        Play("1 " + left);
        // Facing left flips the player by making its x scale negative.
        Assert.True(player.transform.localScale.x < 0);
        Play("1");
        Assert.False(animator.bools["correr"]);

        start = player.transform.position + new Vector3(0, 5, 0);
        player.transform.position = start;
        // Lifted five units, the player ignores the right key, so x stays put; 40 frames then pass
        // before it is frozen.
        Play("1", "1 " + right);
        Assert.Equal(start.x, player.transform.position.x);
        Play("40");
        Controller(player).freeze = true;
        start = player.transform.position;
        // A frozen player does not move, even with the key held for five frames.
        Play("5 " + left);
        Assert.Equal(start, player.transform.position);
    }

    [Theory]
    [InlineData("Player1", "Space")]
    [InlineData("Player2", "Return")]
    public void ActionOnAnItemPutsACopyInTheNextSlotUpToThree(string name, string action)
    {
        LoadGame();
        GameObject player = GameObject.Find(name);
        dynamic controller = Controller(player);
        List<GameObject> slots = Field<List<GameObject>>(controller, "slots");
        itemController inChest = ItemAt(player).GetComponent<itemController>();
        // An item marked as in a chest is neither taken nor given an owner.
        inChest.isCofre = true;
        Play("1");
        Assert.False(Field<bool>(controller, "isTake"));
        Assert.Equal(0, inChest.playerOwner);

        Take(player, action);
        // The taken item leaves the scene's top level, so only the chest item is still listed.
        Assert.Single(Items());
        Assert.Equal("Item 1", slots[0].transform.GetChild(0).gameObject.name);
        // Each carried item costs 2 speed and 0.1 animation speed: 20 and 1 with none, 18 and 0.9
        // with one, 14 and 0.7 with three.
        Assert.Equal(18f, controller.speed);
        Assert.Equal(0.9f, player.GetComponent<Animator>().speed, 0.001f);
        Take(player, action);
        Take(player, action);
        Take(player, action);
        Assert.Equal(3, controller.items.Count);
        Assert.All(slots, slot => Assert.Single(slot.transform.children));
        // The fourth item finds no free slot and stays in the scene beside the chest item.
        Assert.Equal(2, Items().Count);
        Assert.Equal(14f, controller.speed);
        Assert.Equal(0.7f, player.GetComponent<Animator>().speed, 0.001f);
    }

    [Theory]
    [InlineData("Player1", "Space")]
    [InlineData("Player2", "Return")]
    public void ActionAwayFromItemsDropsThemAllNearThePlayer(string name, string action)
    {
        LoadGame();
        GameObject player = GameObject.Find(name);
        dynamic controller = Controller(player);
        // Pressing action with nothing in reach and nothing carried creates no item.
        Play("1 " + action, "1");
        Assert.Empty(Items());
        Take(player, action);
        Take(player, action);
        Play("1", "1 " + action);
        Assert.Equal(0, controller.items.Count);
        List<GameObject> slots = Field<List<GameObject>>(controller, "slots");
        Assert.All(slots, slot => Assert.Empty(slot.transform.children));
        Assert.Equal(20f, controller.speed);
        Assert.Equal(1f, player.GetComponent<Animator>().speed);
        Assert.Equal(2, Items().Count);
        Assert.All(Items(), item =>
        {
            Assert.True(item.GetComponent<Rigidbody>().useGravity);
            // Dropped items fall with gravity from height 6, within one unit of the player on x.
            Assert.InRange(item.transform.position.x - player.transform.position.x, -1, 1);
            Assert.Equal(6, item.transform.position.y);
        });
    }

    [Fact]
    public void TheChestTakesItsOwnPlayersDropsThroughThreeStagesToTheRestart()
    {
        LoadGame();
        GameObject player = GameObject.Find("Player1");
        cofreManager chest = GameObject.Find("Chest1").GetComponent<cofreManager>();
        GameObject tombstone = Field<GameObject>(chest, "lapida"), party = Field<GameObject>(chest, "party");
        // This item is owned by player 2 and is not marked as in a chest after its first frame.
        GameObject stray = GameObject.Instantiate(Map().itemsList[0], new Vector3(12.2f, 0.4f, 16.2f), Quaternion.identity);
        stray.GetComponent<itemController>().playerOwner = 2;
        Play("1");
        Assert.False(stray.GetComponent<itemController>().isCofre);
        // It has landed, so it has no Rigidbody; brought into its own player's chest, it counts there.
        Assert.Null(stray.GetComponent<Rigidbody>());
        // Once moved to this spot, one frame is enough for it to be marked as in a chest.
        stray.transform.position = new Vector3(22, 0.5f, 18);
        Play("1");
        Assert.True(stray.GetComponent<itemController>().isCofre);

        foreach (int stage in new[] { 1, 2, 3 })
        {
            Assert.False(Controller(player).freeze);
            Take(player, "Space");
            Play("1", "1 Space");
            // Waits at most 40 frames for the chest's private list to reach this stage's count.
            for (int frames = 0; frames < 40 && Field<List<GameObject>>(chest, "cofre").Count < stage; frames++)
                Play("1");
            Assert.Equal(stage, Field<List<GameObject>>(chest, "cofre").Count);
            // Each stage changes the tombstone texture and adds that stage's particles under the
            // party object.
            Assert.Equal("tombstone " + stage, tombstone.GetComponent<MeshRenderer>().material.mainTexture.name);
            Assert.Contains(party.transform.children, c => c.gameObject.name == Field<GameObject[]>(chest, "particulas")[stage - 1].name);
        }
        // After the third stage both players are frozen and the main camera's depth is 2.
        Assert.True(GameObject.Find("Player1").GetComponent<player1Controller>().freeze);
        Assert.True(GameObject.Find("Player2").GetComponent<player2Controller>().freeze);
        Assert.Equal(2, GameObject.FindWithTag("MainCamera").GetComponent<Camera>().depth);
        // The creature appears on frame 60 after the third stage, and the game gives way to the
        // menu on frame 200.
        Play("59");
        Assert.Null(GameObject.Find("Creature"));
        Play("1");
        Assert.NotNull(GameObject.Find("Creature"));
        Play("139");
        Assert.NotNull(GameObject.FindWithTag("Game"));
        Play("1");
        Assert.Null(GameObject.FindWithTag("Game"));
        Assert.NotNull(GameObject.Find("Menu"));
    }
}
