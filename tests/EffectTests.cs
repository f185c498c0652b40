/*
 * Checks the effect scripts that the game scene puts on the chest's particle templates and its
 * creature, and the menu camera's orbit. Each test loads the game through the GameTests helpers
 * and reads a template from a cofreManager field. It places a copy in the scene with Instantiate,
 * advances play with Play, then asserts on existence, particle state, position or facing.
 * Templates lie outside the scene and are never updated, so only the copy moves.
 */
using UnityEngine;
using Xunit;
using static GameTests;

public class EffectTests
{
    // The chest's particle templates: Sparks, Flames and Burst.
    static GameObject Effect(int index)
    {
        LoadGame();
        GameObject[] particulas = Field<GameObject[]>(GameObject.Find("Chest1").GetComponent<cofreManager>(), "particulas");
        // The copy starts at the origin with no turn, so the expected positions and directions
        // below are measured from zero.
        return GameObject.Instantiate(particulas[index], Vector3.zero, Quaternion.identity);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AutoDestructShurikenEndsItsObjectOnceItsParticlesEnd(bool onlyDeactivate)
    {
        GameObject sparks = Effect(0);
        sparks.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
        Play("35");
        Assert.NotNull(GameObject.Find("Sparks"));
        Play("15");
        Assert.Null(GameObject.Find("Sparks"));
        // Find misses the copy either way, because it skips inactive objects; only with
        // OnlyDeactivate does the copy stay a root of the scene.
        Assert.Equal(onlyDeactivate, Engine.scene.children.Contains(sparks.transform));
    }

    [Fact]
    public void AutoStopLoopedEffectStopsItsParticlesAndTranslateAfterItsDuration()
    {
        GameObject flames = Effect(1);
        Play("45");
        Assert.True(flames.GetComponent<ParticleSystem>().IsAlive(true));
        Assert.True(flames.GetComponent<CFX_Demo_Translate>().enabled);
        Play("10");
        Assert.False(flames.GetComponent<ParticleSystem>().IsAlive(true));
        Assert.False(flames.GetComponent<CFX_Demo_Translate>().enabled);
    }

    [Fact]
    public void DemoTranslateMovesAlongItsOwnAxisAndRandomDirectionTranslateAlongItsAxis()
    {
        GameObject flames = Effect(1);
        Play("10");
        Near(new Vector3(0, 0, 15), flames.transform.position);
        GameObject burst = Effect(2);
        Play("10");
        Assert.Equal(0, burst.transform.position.x, 0.001f);
        Assert.Equal(0, burst.transform.position.y, 0.001f);
        Assert.InRange(burst.transform.position.z, 0.01f, 15);
    }

    [Fact]
    public void RandomDirTurnsItsObjectWithinMinAndMax()
    {
        GameObject sparks = Effect(0);
        sparks.GetComponent<CFX_Demo_RandomDir>().min = sparks.GetComponent<CFX_Demo_RandomDir>().max = new Vector3(0, 90, 0);
        Play("1");
        // With min equal to max the random turn is fixed: 90 degrees about y takes forward (0, 0,
        // 1) to (1, 0, 0).
        Near(new Vector3(1, 0, 0), sparks.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void AutoRotateAndRotateCameraTurnTheirObjectAsSet()
    {
        LoadGame();
        GameObject creature = GameObject.Instantiate(Field<GameObject>(GameObject.Find("Chest1").GetComponent<cofreManager>(), "_DEVI"));
        Play("20");
        Near(new Vector3(1, 0, 0), creature.transform.rotation * Vector3.forward);
        // Reloading the menu replaces the scene. Its camera starts at (0, 2, -10) around the title
        // at the origin, and (-10, 2, 0) is a quarter turn on.
        Example.Load("main");
        Play("60");
        Near(new Vector3(-10, 2, 0), GameObject.FindWithTag("MainCamera").transform.position);
    }
}
