/*
 * These xUnit tests drive the game's scripts through the stub engine. Each test class derives from
 * SceneTest, whose constructor loads an empty scene so that objects left by an earlier test are
 * destroyed. The tests then build objects with Add, move time forward with Engine.Run and check
 * fields, positions and the active scene. Time.time is never reset, so the checks compare one
 * state with another or count time from a point inside the test, never from zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        // The empty builder is registered again for each test, so LoadScene always finds it, and
        // loading removes every object the last test built.
        Engine.Scenes["empty"] = () => { };
        SceneManager.LoadScene("empty");
    }

    protected static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;
}

public class MenuTests : SceneTest
{
    readonly menuScript menu;

    public MenuTests()
    {
        menu = Add<menuScript>("Menu");
        menu.quitMenu = Add<Canvas>("QuitMenu");
        menu.creditsMenu = Add<Canvas>("CreditsMenu");
        menu.playText = Add<Button>("Play");
        menu.exitText = Add<Button>("Exit");
        // Running one frame lets the engine call Start, as it would in play, before any click is
        // sent.
        Engine.Run(Engine.FrameLength);
    }

    /// <summary>
    /// Returns the enabled flags in a fixed order: quit canvas, credits canvas, play button, exit
    /// button.
    /// </summary>
    bool[] Click(string button = "Start")
    {
        menu.gameObject.SendMessage(button);
        return new[] { menu.quitMenu.enabled, menu.creditsMenu.enabled, menu.playText.enabled, menu.exitText.enabled };
    }

    [Fact]
    public void StartHidesTheMenusAndTheButtonsSwitchThem()
    {
        // The main view has both canvases off and both buttons on, and BackPress and NoPress must
        // both return to it.
        bool[] main = { false, false, true, true };
        Assert.Equal(main, Click());
        Assert.Equal(new[] { false, true, false, false }, Click("CreditsPress"));
        Assert.Equal(main, Click("BackPress"));
        Assert.Equal(new[] { true, false, false, false }, Click("ExitPress"));
        Assert.Equal(main, Click("NoPress"));
    }

    [Fact]
    public void StartLevelLoadsWaterAndExitGameQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Click("ExitGame");
        Assert.True(quit);
        // An empty water builder lets StartLevel load the scene without building the game objects.
        Engine.Scenes["water"] = () => { };
        Click("StartLevel");
        Assert.Equal("water", Scene);
    }
}

public class WaterTests : SceneTest
{
    readonly WorleyNoise water;

    public WaterTests() => water = Add<WorleyNoise>("Ocean");

    [Fact]
    public void NoiseStaysInRangeRepeatsAndMoves()
    {
        float[] before = new float[50];
        for (int i = 0; i < 50; i++)
        {
            // The steps 0.037 and 0.053 spread the 50 points over many cells instead of one line
            // along a diagonal.
            before[i] = water.Sample(i * 0.037f, i * 0.053f);
            Assert.InRange(before[i], 0, 1);
            // Sample wraps its coordinates into the unit square, so shifting x by +1 and y by −1
            // must give the same value, within rounding from the wrap.
            Assert.Equal(before[i], water.Sample(i * 0.037f + 1, i * 0.053f - 1), 0.001f);
        }
        // One second is 50 frames, and it turns every feature point by 0.5 radians, because the
        // angle grows by Time.time × 0.5.
        Engine.Run(1);
        // The condition d² > 1e-4 means that at least one of the 50 samples changed by more than
        // 0.01.
        Assert.Contains(before.Select((v, i) => v - water.Sample(i * 0.037f, i * 0.053f)), d => d * d > 1e-4f);
    }

    [Fact]
    public void PlatformMovesTowardTheWaterAndTiltsTowardAnOffCentrePlayer()
    {
        Float platform = Add<Float>("Platform"), loaded = Add<Float>("Loaded");
        loaded.weightSensitivity = 5;
        loaded.players.Add(Add<EightPlayersExample_Player2>("Player").transform);
        loaded.players[0].position = new Vector3(2, 0);
        Engine.Run(Engine.FrameLength);
        // Checks the unloaded platform's height after exactly one frame, at the origin, against
        // 0.02 × (Sample(0.5, 0.5) + 0.2) × 9.
        Assert.Equal(0.02f * (water.Sample(0.5f, 0.5f) + 0.2f) * 9, platform.transform.position.y, 0.0001f);
        Engine.Run(1);
        // The player's side sits lower than on the platform nobody stands on.
        Vector3 edge = new Vector3(1, 0);
        // The edge (1, 0, 0) points toward the player at x = 2, and the 0.05 margin keeps rounding
        // from passing the check.
        Assert.True((loaded.transform.rotation * edge).y < (platform.transform.rotation * edge).y - 0.05f);
    }

    [Fact]
    public void FewerThanTwoPlayersLoadTheMenuThreeSecondsLater()
    {
        // A count of one is below the two players needed.
        Add<Float>("Platform").playerCount = 1;
        Engine.Scenes["UI"] = () => { };
        // 2.9 s is 145 frames and the next 0.2 s is 10 more, so the load must happen between 2.9 s
        // and 3.1 s after the platform's first frame.
        Engine.Run(2.9f);
        Assert.Equal("empty", Scene);
        Engine.Run(0.2f);
        Assert.Equal("UI", Scene);
    }

    [Fact]
    public void Float1SettlesOnTheWaterInsteadOfSpinning()
    {
        Transform crate = Add<Float1>("Crate").transform;
        Engine.Run(5);
        // Comparing the forward axis before and after one frame: a dot product above 0.9999 means
        // the crate turned less than about 0.8 degrees.
        Vector3 before = crate.rotation * new Vector3(0, 0, 1);
        Engine.Run(Engine.FrameLength);
        Vector3 after = crate.rotation * new Vector3(0, 0, 1);
        Assert.True(before.x * after.x + before.y * after.y + before.z * after.z > 0.9999f);
    }

    [Fact]
    public void OceanMeshIsAGridOf101By101VerticesInTwoTrianglesACell()
    {
        // The MeshFilter goes on first and oceanMesh after it, on the same object.
        MeshFilter filter = Add<MeshFilter>("Ocean");
        filter.gameObject.AddComponent<oceanMesh>();
        Engine.Run(Engine.FrameLength);
        Mesh mesh = filter.mesh;
        Engine.Run(Engine.FrameLength);
        // The same Mesh instance after a second frame shows that the mesh is built once and not
        // replaced every frame.
        Assert.Same(mesh, filter.mesh);
        // That is 10201 vertices, and 100 × 100 cells × 2 triangles × 3 indices = 60000 indices.
        Assert.Equal(101 * 101, filter.mesh.vertices.Length);
        Assert.Equal(100 * 100 * 6, filter.mesh.triangles.Length);
        // The first cell joins vertices 0 and 1 of row 0 with 101 and 102 of row 1; Skip(600)
        // passes one row of 100 cells × 6 indices, so the next cell starts at vertex 101.
        Assert.Equal(new[] { 0, 101, 1, 1, 101, 102 }, filter.mesh.triangles.Take(6));
        Assert.Equal(new[] { 101, 202, 102, 102, 202, 203 }, filter.mesh.triangles.Skip(600).Take(6));
    }
}

public class TimedTests : SceneTest
{
    [Fact]
    public void DestroyAfterTimeLimitRemovesTheObjectAfterTheLimit()
    {
        DestroyAfterTimeLimit timed = Add<DestroyAfterTimeLimit>("Splash");
        // 1.9 s (95 frames) must leave the object alive, and by 2.1 s it must be gone; the != and
        // == checks use Object's operator, for which a destroyed object equals null.
        Engine.Run(1.9f);
        Assert.True(timed != null);
        Engine.Run(0.2f);
        Assert.True(timed == null);
    }

    [Fact]
    public void WaveRisesByHeightInTimeAndComesBackDown()
    {
        waveController wave = Add<waveController>("Wave");
        wave.height = 2;
        wave.time = 1;
        // 1.02 s is 51 frames, one frame more than the one-second rise; the 0.01 tolerance allows
        // for frame steps.
        Engine.Run(1.02f);
        Assert.Equal(2, wave.transform.position.y, 0.01f);
        Engine.Run(1);
        Assert.Equal(0, wave.transform.position.y, 0.01f);
    }

    [Fact]
    public void FloatMeanIsTheMeanOfTheLast31Values()
    {
        FloatMean mean = new FloatMean();
        // The last 31 of the values 1..40 are 10..40, and their mean is (10 + 40) / 2 = 25.
        for (int i = 1; i <= 40; i++) mean.Add(i);
        Assert.Equal(25, mean.GetValue());
    }
}

public class PowerUpTests : SceneTest
{
    readonly EightPlayersExample_Player2 player;

    public PowerUpTests() => player = Add<EightPlayersExample_Player2>("Body");

    /// <summary>
    /// Each placement runs one second, so the power-up's Start has run before anything touches it.
    /// </summary>
    static PowerUp Place<T>() where T : PowerUp, new()
    {
        T powerUp = Add<T>(typeof(T).Name);
        powerUp.gameObject.AddComponent<MeshRenderer>();
        powerUp.gameObject.AddComponent<Collider>();
        Engine.Run(1);
        return powerUp;
    }

    [Fact]
    public void CollectedPowerUpsDoubleWeightAndHitStrengthForTheirDuration()
    {
        // The body is tagged Player and given a parent named Player1, as BuildWater sets up its
        // players.
        player.transform.parent = new GameObject("Player1").transform;
        player.gameObject.tag = "Player";
        PowerUp[] powerUps = { Place<WeightPowerUp>(), Place<StrengthPowerUp>() };
        foreach (PowerUp powerUp in powerUps)
        {
            // The collider added to the player's body is passed as the trigger argument.
            powerUp.gameObject.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<Collider>());
            Assert.False(powerUp.GetComponent<MeshRenderer>().enabled);
        }
        // Both values start at 1 and must be doubled at once.
        Assert.Equal((2f, 2f), (player.playerWeight, player.hitForce));
        // The effect must last past 4.9 s and be undone by 5.1 s after collection.
        Engine.Run(4.9f);
        Assert.Equal((2f, 2f), (player.playerWeight, player.hitForce));
        Engine.Run(0.2f);
        Assert.Equal((1f, 1f), (player.playerWeight, player.hitForce));
        Assert.All(powerUps, p => Assert.True(p == null));
    }

    [Fact]
    public void UncollectedPowerUpIgnoresOtherCollidersAndGoesAfterItsLifetime()
    {
        PowerUp powerUp = Place<WeightPowerUp>();
        // This body keeps the default tag Untagged, so the power-up must stay visible and
        // uncollected.
        powerUp.gameObject.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<Collider>());
        Assert.True(powerUp.GetComponent<MeshRenderer>().enabled);
        // Place already ran one second, so the power-up must still exist at 59.9 s and be gone by
        // 60.1 s.
        Engine.Run(58.9f);
        Assert.True(powerUp != null);
        Engine.Run(0.2f);
        Assert.True(powerUp == null);
    }
}
