// The game's jobs, played through the scene that example/ builds and the stand-in's loop. The
// scene is global, so the tests stay in one class, which xunit runs one test at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

    /// <summary>
    /// Set by Start from BuildScene and read by the helpers and tests; each Start replaces the
    /// whole scene.
    /// </summary>
    static GameObject player, camera, controller;

    /// <summary>
    /// The counts change after BuildScene but before the first frame, in which Engine.Frame runs
    /// every script's Start; Run(1) plays that frame, so tests begin with the scene set up.
    /// </summary>
    static void Start(int trees = 20, int tears = 10) {
        (player, camera, controller) = Game.BuildScene();
        GameController game = controller.transform.GetComponent<GameController>();
        game.trees.n = trees;
        game.tears.n = tears;
        Run(1);
    }

    /// <summary>
    /// Always passes no mouse movement, and returns only the last frame's quit flag.
    /// </summary>
    static bool Run(int frames, params string[] keys) {
        bool quit = false;
        for (int i = 0; i < frames; i++) quit = Engine.Frame(keys, 0, 0);
        return quit;
    }

    /// <summary>
    /// Only lines printed after this call are caught, so its place matters: before Start to count
    /// the music that Engine.Add starts, after Start to leave earlier lines out. Output stays
    /// redirected after the test.
    /// </summary>
    static StringWriter Listen() {
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        return output;
    }

    /// <summary>
    /// Trim removes the '\r' that WriteLine leaves before '\n' on Windows, so whole lines compare
    /// equal.
    /// </summary>
    static int Count(StringWriter output, string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Only copies in the scene count; the tear prefab is never added to it.
    /// </summary>
    static GameObject[] Tears => GameObject.FindGameObjectsWithTag("Enemy");

    // Puts a tear at a place with a heading, standing still.
    static GameObject Place(GameObject tear, float x, float z, float heading) {
        tear.transform.position = new Vector3(x, 0, z);
        tear.transform.rotation = Quaternion.Euler(0, heading, 0);
        // Without this, velocity left from earlier frames would move the tear in the next Step.
        tear.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        return tear;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual.x} {actual.y} {actual.z}");

    [Fact]
    public void StartScattersTreesAndTearsOutsideTheCentre() {
        Start();
        GameObject[] trees = GameObject.FindGameObjectsWithTag("Obstacle");
        Assert.Equal(20, trees.Length);
        Assert.Equal(10, Tears.Length);
        foreach (GameObject o in trees.Concat(Tears)) {
            Vector3 p = o.transform.position;
            Assert.True(Mathf.Sqrt(p.x * p.x + p.z * p.z) >= 2.5f);
            Assert.InRange(p.x, -18, 18);
            Assert.InRange(p.z, -18, 18);
        }
    }

    [Fact]
    public void GameMusicPlaysUntilNoTearIsLeftThenTheFinishMusicOnce() {
        StringWriter output = Listen();
        Start(0, 1);
        Assert.Equal(1, Count(output, "GameController: sound 0 plays"));
        Run(2);
        Assert.Equal(0, Count(output, "GameController: sound 0 stops"));
        // At 0.5 from the player at the origin, the tear is within 0.5 × (1 + 1) = 1, so the next
        // Step has them touch.
        Place(Tears[0], 0.5f, 0, 0);
        Run(4);
        Assert.Equal(1, Count(output, "GameController: sound 0 stops"));
        Assert.Equal(1, Count(output, "GameController: sound 1 plays"));
    }

    [Fact]
    public void EscapeQuits() {
        Start();
        Assert.False(Run(1, "w"));
        Assert.True(Run(1, "escape"));
    }

    // The player's movement in the last of three frames with the keys held: velocity set in one
    // frame moves the player in the next.
    static Vector3 Walk(params string[] keys) {
        Run(2, keys);
        Vector3 before = player.transform.position;
        Run(1, keys);
        return player.transform.position - before;
    }

    [Fact]
    public void WalkingFollowsTheKeysAndTheHeadingInsideTheLimits() {
        Start(0, 0);
        // 0.1 a frame is speed 5 times the 0.02 seconds that Frame steps.
        Near(new Vector3(0.1f, 0, 0), Walk("w"));
        Near(new Vector3(-0.1f, 0, 0), Walk("s"));
        Near(new Vector3(0, 0, 0.1f), Walk("q"));
        Near(new Vector3(0, 0, -0.1f), Walk("e"));
        Near(new Vector3(0.2f, 0, 0), Walk("w", "left shift"));
        Near(new Vector3(0.1f, 0, 0), Walk("w"));

        Run(10, "d");
        Assert.Equal(120, player.transform.eulerAngles.y, 2);
        // At heading 120, one frame of w should move 0.1 × (sin 120°, 0, cos 120°), about (0.087,
        // 0, -0.05). Headings turn from +z toward +x, as in LookRotation.
        Near(new Vector3(0.1f * Mathf.Sin(120 * Mathf.PI / 180), 0, 0.1f * Mathf.Cos(120 * Mathf.PI / 180)), Walk("w"));
        Run(10, "a");
        Assert.Equal(90, player.transform.eulerAngles.y, 2);

        // 300 frames at 0.2 would cover 60 units, so the expected 20 is the limits value set in
        // BuildScene.
        Run(300, "w", "left shift");
        Assert.Equal(20, player.transform.position.x, 3);
        Run(300, "q", "left shift");
        Assert.Equal(20, player.transform.position.z, 3);
    }

    [Fact]
    public void IGrowsThePlayerAndKShrinksItNeverBelowOne() {
        Start(0, 0);
        Run(3, "i");
        // Three frames give 1.3, so 0.1 a frame; ten frames of k would reach 0.3 without the floor
        // at 1.
        Assert.Equal(1.3f, player.transform.localScale.x, 3);
        Run(10, "k");
        Assert.Equal(1f, player.transform.localScale.x, 3);
    }

    [Fact]
    public void ATearThatTouchesThePlayerIsCaught() {
        Start(0, 2);
        StringWriter output = Listen();
        Place(Tears[0], 0.5f, 0, 0);
        Run(1);
        Assert.Single(Tears);
        Assert.Equal(1.1f, player.transform.localScale.x, 3);
        Assert.Equal(1, Count(output, "Player: sound 0 plays"));
    }

    [Fact]
    public void TheCameraOrbitsThePlayerWithinItsPitchLimits() {
        Start(0, 0);
        Transform view = camera.transform;
        float distance = Vector3.Distance(view.position, player.transform.position);
        Assert.Equal(26.57f, view.eulerAngles.x, 1);

        // Engine.Frame is called directly because Run gives no mouse movement.
        Engine.Frame(new string[0], 3, 0);
        Assert.Equal(96, view.eulerAngles.y, 2);
        Assert.Equal(distance, Vector3.Distance(view.position, player.transform.position), 3);

        Engine.Frame(new string[0], 0, -5);
        // A mouse Y of -5 should raise the pitch by 10, so the -30 below would add 60.
        Assert.Equal(36.57f, view.eulerAngles.x, 1);

        // 60 more degrees down, or 60 up, would pass the limits: only the turn is kept.
        Engine.Frame(new string[0], 3, -30);
        Assert.Equal(102, view.eulerAngles.y, 0);
        Assert.Equal(36.57f, view.eulerAngles.x, 1);
        Engine.Frame(new string[0], 0, 30);
        Assert.Equal(36.57f, view.eulerAngles.x, 1);

        Run(1, "i");
        Assert.Equal(distance * 1.1f, Vector3.Distance(view.position, player.transform.position), 3);
    }

    [Fact]
    public void ATearNearThePlayerRunsAway() {
        Start(0, 1);
        // Going from heading 300 to the expected 350 in 10 frames is 5 degrees a frame, the
        // rotationSpeed given to the tear.
        GameObject tear = Place(Tears[0], 2.9f, 0, 300);
        Run(10);
        Assert.Equal(350, tear.transform.eulerAngles.y, 1);
        Run(30);
        Assert.True(Vector3.Distance(tear.transform.position, player.transform.position) > 3.2f);
    }

    [Fact]
    public void ATearPastAWallIsPutBackWithItsHeadingMirroredAndStaysOnTheGround() {
        Start(0, 2);
        GameObject east = Place(Tears[0], 20.3f, 0, 60), north = Place(Tears[1], 0, 20.3f, 30);
        // The raised height checks that y is set back to 0.
        east.transform.position = new Vector3(20.3f, 1, 0);
        Run(1);
        Assert.Equal(19.5f, east.transform.position.x, 3);
        Assert.Equal(0, east.transform.position.y);
        // Mirrored across the east wall, 60 becomes 300; across the north wall, 30 becomes 150.
        // The ranges allow about 5 degrees either way.
        Assert.InRange(east.transform.eulerAngles.y, 294.9f, 305.1f);
        Assert.Equal(19.5f, north.transform.position.z, 3);
        Assert.InRange(north.transform.eulerAngles.y, 144.9f, 155.1f);
    }

    [Fact]
    public void TearsThatTouchSwapHeadingsAndATreeTurnsATearAway() {
        Start(0, 2);
        StringWriter output = Listen();
        // Half a unit apart at scale 1, the two tears touch in the first Step. Each copy's name
        // ends in "(Clone)", as Instantiate names it.
        GameObject a = Place(Tears[0], 10, 10, 30), b = Place(Tears[1], 10.5f, 10, 120);
        Run(1);
        Assert.Equal(120, a.transform.eulerAngles.y, 2);
        Assert.Equal(30, b.transform.eulerAngles.y, 2);
        Assert.Equal(2, Count(output, "Tear(Clone): sound 0 plays"));

        // Near the player the tear turns right, away from it, 5 degrees a frame; the tree ahead
        // on its left turns it right once more.
        Start(1, 1);
        GameObject tear = Place(Tears[0], 2, 0, 0);
        // The tree is √(0.3² + 0.7²) ≈ 0.76 from the tear, under 1, so they touch.
        GameObject.FindGameObjectWithTag("Obstacle").transform.position = new Vector3(1.7f, 0, 0.7f);
        Run(2);
        Assert.Equal(15, tear.transform.eulerAngles.y, 1);
    }

}
