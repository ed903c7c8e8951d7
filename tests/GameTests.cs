/*
 * Drives the game scripts through the host as a typed session would: each test reloads the menu
 * scene, issues click, press, axis and wait commands through Program.Command, then reads
 * positions, animator states, UI texts and object counts back from the engine's objects. A wait of
 * s seconds runs s / 0.02 engine steps, so wait 1 is 50 steps and the times traced below are sums
 * of waits. Debug.Log output is caught by redirecting Console, since the host's log writes there
 * with a "[time] " prefix. Engine, Input and Time are static, so nothing resets between tests
 * except what the constructor does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Runs the game's scripts in the host's scenes, through the commands that a player types.
public class GameTests
{
    /// <summary>
    /// Spawned enemies carry the "(Clone)" suffix that Instantiate appends to the prefab name.
    /// </summary>
    const string Robber = "Enemy_Graverobber(Clone)", Raider = "Enemy_Raider(Clone)";

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one: axes left by an earlier
    /// test are cleared, and Start reloads the menu scene, emptying the object list and coroutines;
    /// Time.time keeps counting.
    /// </summary>
    public GameTests()
    {
        Input.axes.Clear();
        Program.Start();
    }

    /// <summary>
    /// Runs the commands in order; only click and wait advance the engine.
    /// </summary>
    static void Run(params string[] commands) => Array.ForEach(commands, Program.Command);
    /// <summary>
    /// Counts inactive objects too, as it reads Engine.objects directly, while the helpers below
    /// use GameObject.Find, so they see only active objects and throw when none matches.
    /// </summary>
    static int Count(string name) => Engine.objects.Count(g => g.name == name);
    static void Put(string name, float x, float y) => GameObject.Find(name).transform.position = new Vector3(x, y, 0);
    static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string State(string name) => GameObject.Find(name).GetComponent<Animator>().state;

    /// <summary>
    /// Console.SetOut is process-wide and not restored here, so everything Debug.Log prints from
    /// now on lands in the returned writer.
    /// </summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    // Sends the first graverobber to the graveyard and then back to the grass border.
    static void RobberReturns()
    {
        // Each spot is 0.8 from a border's centre (graveyard (-4.5, -2), grass (6, 2.5)), just
        // outside the 0.7 at which a 0.4 enemy box and a 1-wide border box start to overlap.
        Put(Robber, -3.7f, -2);
        Run("wait 1");
        Put(Robber, 5.2f, 2.5f);
        Run("wait 1");
    }

    [Fact]
    public void PlayStartsTheGame()
    {
        Assert.NotNull(GameObject.Find("Play"));
        // After the click the menu's Play button is gone and the player stands where the first
        // build tile is, at (-2.5, -1).
        Run("click", "wait 0.1");
        Assert.Null(GameObject.Find("Play"));
        Assert.Equal(new Vector3(-2.5f, -1, 0), Position("Player"));
        Assert.Equal("Health: 100", Text("Health"));
    }

    [Fact]
    public void PlayerWalksAndFacesItsWay()
    {
        // Axis 1 for 50 steps moves the player from -2.5 to -1.5, one unit a second; releasing the
        // axis keeps the last facing in a Static state.
        Run("click", "wait 0.1", "axis Horizontal 1", "wait 1");
        Assert.Equal(-1.5, Position("Player").x, 3);
        Assert.Equal("Run E", State("Player"));
        Run("axis Horizontal 0", "wait 0.1");
        Assert.Equal("Static E", State("Player"));
        // Half a second at axis -1 moves y from -1 to -1.5, again one unit a second.
        Run("axis Vertical -1", "wait 0.5");
        Assert.Equal("Run S", State("Player"));
        Assert.Equal(-1.5, Position("Player").y, 3);
    }

    [Theory]
    [InlineData(0, 1, 0)]
    [InlineData(-1, 1, 1)]
    [InlineData(-1, 0, 2)]
    [InlineData(-1, -1, 3)]
    [InlineData(0, -1, 4)]
    [InlineData(1, -1, 5)]
    [InlineData(1, 0, 6)]
    [InlineData(1, 1, 7)]
    public void DirectionsMapToTheirEighth(float x, float y, int index)
    {
        // The data put index 0 straight up and each next index 45 degrees further
        // counter-clockwise, so (1, 1) is 7.
        Assert.Equal(index, Player_Manager.DirectionToIndex(new Vector2(x, y), 8));
    }

    [Fact]
    public void SpaceThrowsABoneOncePerAttackRate()
    {
        // The throw shows in the animator at once, but the bone appears only between 0.2 and 0.4 s
        // after the press.
        Run("click", "wait 0.1", "press Space", "wait 0.2");
        Assert.Equal("Player_Throwing", State("Player"));
        Assert.Equal(0, Count("Bone_Thrown(Clone)"));
        Run("wait 0.2");
        var start = Position("Bone_Thrown(Clone)");
        // A press 0.4 s after the first adds no bone, and within 1 s the bone moves more than 0.9
        // right and 0.4 up.
        Run("press Space", "wait 1");
        Assert.Equal(1, Count("Bone_Thrown(Clone)"));
        Assert.True(Position("Bone_Thrown(Clone)").x > start.x + 0.9f && Position("Bone_Thrown(Clone)").y > start.y + 0.4f);
        // A press 2.1 s after the first throws again, and 12 s later no bone remains.
        Run("wait 0.7", "press Space", "wait 0.4");
        Assert.Equal(2, Count("Bone_Thrown(Clone)"));
        Run("wait 12");
        Assert.Equal(0, Count("Bone_Thrown(Clone)"));
    }

    [Fact]
    public void EnemiesComeOnTimeAndInGrowingWaves()
    {
        var log = Log();
        Run("click", "wait 0.1");
        Put("Player", -4.5f, 1.5f);
        // Summing the waits from the click: no robber at 2.9 s, one at 3.0 s, two at 11 s, a
        // raider at 30 s, wave 1 logged with two raiders at 46.5 s, wave 2 with four at 92.5 s.
        Run("wait 2.8");
        Assert.Equal(0, Count(Robber));
        Run("wait 0.2");
        Assert.Equal(1, Count(Robber));
        Run("wait 8");
        Assert.Equal(2, Count(Robber));
        Run("wait 19");
        Assert.Equal(1, Count(Raider));
        Run("wait 16.5");
        Assert.Contains(" ---- Wave 1", log.ToString());
        Assert.Equal(2, Count(Raider));
        Run("wait 46");
        Assert.Contains(" ---- Wave 2", log.ToString());
        Assert.Equal(4, Count(Raider));
    }

    [Fact]
    public void BonesKillEnemiesForPoints()
    {
        var log = Log();
        Run("click", "wait 0.1");
        Put("Player", -4.5f, 1.5f);
        Run("wait 3");
        // (-2.5, 2.4) lies 2 right and 0.9 up from the player, along the up-right line that bones
        // fly.
        Put(Robber, -2.5f, 2.4f);
        for (int i = 0; i < 3; i++) Run("press Space", "wait 2.1");
        Assert.Equal(0, Count(Robber));
        Assert.Equal(0, Count("Bone_Thrown(Clone)"));
        // Each hit is logged as a message starting "hit", which Debug.Log prefixes with "] ", so
        // three such lines mean three hits, and they remove the robber for 20 points.
        Assert.Equal(3, log.ToString().Split("] hit").Length - 1);
        Assert.Equal("Score: 20", Text("Score"));
        Run("wait 20.8");
        var raider = GameObject.Find(Raider);
        Put(Raider, -0.5f, 3.6f);
        // The reference is kept because a removed object stays non-null; the raider outlasts seven
        // throws and leaves the scene after the eighth, raising the score from 20 to 45.
        for (int i = 0; i < 7; i++) Run("press Space", "wait 2.1");
        Assert.True(raider.inScene);
        Run("press Space", "wait 2.1");
        Assert.False(raider.inScene);
        Assert.Equal("Score: 45", Text("Score"));
    }

    [Fact]
    public void EnemiesHurtThePlayerToDeath()
    {
        Run("click", "wait 3.1");
        // A robber placed next to the player costs 20 health and is removed; a raider, present by
        // 30 s, costs 30.
        Put(Robber, -2, -0.75f);
        Run("wait 1");
        Assert.Equal("Health: 80", Text("Health"));
        Assert.Equal(0, Count(Robber));
        Run("wait 26");
        Put(Raider, -2, -0.75f);
        Run("wait 1");
        Assert.Equal("Health: 50", Text("Health"));
        Assert.Equal(0, Count(Raider));
        // All remaining robbers are moved onto the player at once; at 50 health this kills it and
        // sets GameStatus to 1, after which movement and throwing do nothing.
        foreach (var robber in Engine.objects.Where(g => g.name == Robber).ToList()) robber.transform.position = new Vector3(-2, -0.75f, 0);
        Run("wait 1");
        Assert.Equal("Player_Death", State("Player"));
        Assert.Equal(1, GameObject.Find("Game_Manager").GetComponent<GameManager>().GameStatus);
        Run("axis Horizontal 1", "press Space", "wait 1");
        Assert.Equal(new Vector3(-2.5f, -1, 0), Position("Player"));
        Assert.Equal(0, Count("Bone_Thrown(Clone)"));
    }

    [Fact]
    public void AnEnemyBackFromTheGraveyardEndsTheGame()
    {
        var log = Log();
        Run("click", "wait 0.1");
        Put("Player", -4.5f, 1.5f);
        Run("wait 3");
        Put(Robber, -3.7f, -2);
        Run("wait 1");
        // Touching the graveyard turns the robber back without ending the game; reaching the grass
        // border then logs Game Over.
        Assert.Equal("Robber_returning", State(Robber));
        Assert.DoesNotContain("Game Over", log.ToString());
        Put(Robber, 5.2f, 2.5f);
        Run("wait 1");
        Assert.Contains("Game Over", log.ToString());
        // After Game Over the robber stays where it stopped for 26 s, and a raider coming back
        // later logs Game Over a second time.
        var stop = Position(Robber);
        Run("wait 26");
        Assert.Equal(stop, Position(Robber));
        Put(Raider, -3.7f, -2);
        Run("wait 1");
        Assert.Equal("Raider1_Returning", State(Raider));
        Put(Raider, 5.2f, 2.5f);
        Run("wait 1");
        Assert.Equal(2, log.ToString().Split("Game Over").Length - 1);
    }

    [Fact]
    public void GameOverShowsTheImageAndRRestarts()
    {
        Run("click", "wait 0.1");
        Put("Player", -4.5f, 1.5f);
        // R before game over does nothing: after 3 s the player is still at -4.5, and the inactive
        // Game_Over_Image is not found.
        Run("press R", "wait 3");
        Assert.Equal(-4.5, Position("Player").x, 3);
        Assert.Null(GameObject.Find("Game_Over_Image"));
        var player = GameObject.Find("Player");
        RobberReturns();
        // Sampled every 0.1 s for 2 s, the image's y swings down to about 0.40 and up to about
        // 0.50 around its start height of 0.45.
        var heights = Enumerable.Range(0, 20).Select(i => { Run("wait 0.1"); return Position("Game_Over_Image").y; }).ToList();
        Assert.InRange(heights.Min(), 0.39f, 0.41f);
        Assert.InRange(heights.Max(), 0.48f, 0.51f);
        // R now reloads the game scene: a new Player object on the start tile, score back to 0 and
        // no robber.
        Run("press R", "wait 0.1");
        Assert.NotSame(player, GameObject.Find("Player"));
        Assert.Equal(new Vector3(-2.5f, -1, 0), Position("Player"));
        Assert.Null(GameObject.Find("Game_Over_Image"));
        Assert.Equal("Score: 0", Text("Score"));
        Assert.Equal(0, Count(Robber));
    }

    [Fact]
    public void PlayerBuildsDefencesOnFreeTiles()
    {
        // B builds a batcave on the tile under the player, the first Build_Tile at (-2.5, -1), and
        // marks it taken; another B or T there builds nothing.
        Run("click", "wait 0.1", "press B", "wait 0.1");
        var tile = GameObject.Find("Build_Tile").GetComponent<Build_Tile>();
        Assert.Equal(tile.transform.position, Position("Defense_Batcave(Clone)"));
        Assert.False(tile.CanBuild);
        Run("press B", "wait 0.1", "press T", "wait 0.1");
        Assert.Equal(1, Count("Defense_Batcave(Clone)"));
        Assert.Equal(0, Count("Defense_Tombstone(Clone)"));
        // Off any tile, at (-4.5, 1.5), T builds nothing; on the tile at (-1, 0.7) it builds a
        // tombstone there.
        Put("Player", -4.5f, 1.5f);
        Run("wait 0.1", "press T", "wait 0.1");
        Assert.Equal(0, Count("Defense_Tombstone(Clone)"));
        Put("Player", -1, 0.7f);
        Run("wait 0.1", "press T", "wait 0.1");
        Assert.Equal(new Vector3(-1, 0.7f, 0), Position("Defense_Tombstone(Clone)"));
    }

    [Fact]
    public void DefencesFireAtEnemiesOnTheirSightLine()
    {
        Run("click", "wait 0.1", "press B", "wait 0.1");
        Put("Player", -1, -0.3f);
        // With the batcave at (-2.5, -1) and the tombstone at (-1, -0.3), nothing fires before the
        // first robber spawns near 3 s, and the tombstone shows one of its three sprites.
        Run("wait 0.1", "press T", "wait 2.5");
        Assert.Equal(0, Count("Defense_Bat(Clone)") + Count("Defense_Ghost(Clone)"));
        Assert.Matches("^Tombstone_[123]$", GameObject.Find("Defense_Tombstone(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        Run("wait 0.3");
        var robber = GameObject.Find(Robber);
        // Sight points sit at (0.3, 0.15) and (5, 2.5) from each defence, so the tombstone's line
        // runs from (-0.7, -0.15) to (4, 2.2) through exactly (1.5, 0.95), and the batcave's, from
        // (-2.2, -0.85) to (2.5, 1.5), passes y = 1.0 there, inside the robber's 0.4 box.
        Put(Robber, 1.5f, 0.95f);
        Run("wait 0.1");
        Assert.Equal(1, Count("Defense_Bat(Clone)"));
        Assert.Equal(1, Count("Defense_Ghost(Clone)"));
        var fired = new HashSet<GameObject>(Engine.objects.Where(g => g.name == "Defense_Bat(Clone)" || g.name == "Defense_Ghost(Clone)"));
        // Within 2.5 s the ghost is gone and the robber has the colour the host set as
        // colorToTurnTo and a speed modifier of 0.75.
        Run("wait 2.5");
        Assert.Equal(0, Count("Defense_Ghost(Clone)"));
        Assert.Equal(new Color(0.6f, 0.6f, 1), robber.GetComponent<Renderer>().material.color);
        Assert.Equal(0.75f, robber.GetComponent<Enemy_Graverobber>()._speedModifier);
        // Each shot is a new clone, so the set counts distinct shots: three bats and two ghosts
        // over these 5 s, the first ones included.
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.1");
            fired.UnionWith(Engine.objects.Where(g => g.name == "Defense_Bat(Clone)" || g.name == "Defense_Ghost(Clone)"));
        }
        Assert.Equal(3, fired.Count(g => g.name == "Defense_Bat(Clone)"));
        Assert.Equal(2, fired.Count(g => g.name == "Defense_Ghost(Clone)"));
        // Within up to 15 s more the robber leaves the scene, worth 5 points.
        for (int i = 0; i < 30 && robber.inScene; i++) Run("wait 0.5");
        Assert.False(robber.inScene);
        Assert.Equal("Score: 5", Text("Score"));
    }

    [Fact]
    public void EnemiesWreckDefences()
    {
        Run("click", "wait 0.1", "press B", "wait 0.1");
        var tile = GameObject.Find("Build_Tile").GetComponent<Build_Tile>();
        Put("Player", -4.5f, 1.5f);
        Run("wait 3");
        // A robber put at (-1.5, -0.5), near the batcave at (-2.5, -1), wrecks it within 4 s, and
        // the tile can be built on again.
        Put(Robber, -1.5f, -0.5f);
        Run("wait 4");
        Assert.Equal(0, Count("Defense_Batcave(Clone)"));
        Assert.True(tile.CanBuild);
    }
}
