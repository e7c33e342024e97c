/*
 * Drives the game through the example's scene builder and the stub engine's loop, then reads the
 * outcome through the GameController and CameraController singletons and the grid of spawned
 * screens. Load runs one frame after asking for the scene, because the stub swaps a scene in only
 * when a frame starts or ends; after that frame the scene's active behaviours have had Awake and
 * Start. Press holds a key for one frame and releases it in the next, so a script sees GetKeyDown
 * once. Each frame is 0.02 s, so 50 frames make one second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;
using Xunit;

/// <summary>
/// Each test builds the example's scene with the templates it needs (0 bird, 1 golf, 2 crab) and
/// runs the engine's loop; the engine's state is static, so the tests stay in this one class.
/// </summary>
public class GameTests
{
    private static GameController Game => GameController.instance;
    private static CameraController Camera => CameraController.instance;

    private static void Load(params int[] games)
    {
        Scene.Load(games);
        Engine.Frame();
    }

    private static void Run(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
            Engine.Frame(keys);
    }

    private static void Press(KeyCode key)
    {
        Engine.Frame(key);
        Engine.Frame();
    }

    private static GameObject Cell(int x, int y) => Game.spawnedGames[new Vector2Int(x, y)];

    /// <summary>
    /// Scene.Home adds the home strip as a template's last child, so a cell's last child is its
    /// home. The collider is found this way even on the starting cell, where GetComponentInChildren
    /// finds no HomeObject.
    /// </summary>
    private static Collider2D HomeCollider(GameObject cell) => cell.transform.GetChild(cell.transform.childCount - 1).GetComponent<Collider2D>();

    [Fact]
    public void StartsMiniGameZeroWithItsTutorialAmongEightStoppedNeighbours()
    {
        Load();
        Assert.Equal("SEND THE BIRB HOME\r\nPRESS SPACEBAR LOTS", Game.tutorialText.text);
        Assert.Equal("Bird", Game.activePlayer.name);
        Assert.Same(Game.transform, Game.activePlayer.transform.parent);
        Assert.Equal(9, Game.spawnedGames.Count);
        Assert.Null(Cell(0, 0).GetComponentInChildren<HomeObject>());
        Assert.False(HomeCollider(Cell(0, 0)).enabled);
        foreach (var cell in Game.spawnedGames)
            if (cell.Key != Vector2Int.zero)
                Assert.True(HomeCollider(cell.Value).enabled);
    }

    [Fact]
    public void BirdStartsOnTheFirstSpaceThenThrustsUpAndHoldsItsSpeed()
    {
        Load(0);
        var bird = Game.activePlayer.GetComponent<Rigidbody2D>();
        Run(5);
        Assert.False(bird.simulated);
        Press(KeyCode.Space);
        Assert.Equal("", Game.tutorialText.text);
        Assert.True(bird.simulated);
        Run(20);
        var falling = bird.velocity.y;
        Press(KeyCode.Space);
        // Gravity takes 9.81 × 0.02 ≈ 0.196 of speed a frame, and the press spans two frames. A
        // gain over 5 therefore needs more than 5.39 from one frame's force, which the stub's
        // force × 0.02 reaches at about 270.
        Assert.True(bird.velocity.y > falling + 5);
        Assert.Equal(4, bird.velocity.x);
    }

    [Fact]
    public void GolfGoesThroughWaitAimPowerAndFly()
    {
        Load(1);
        var golf = Cell(0, 0).GetComponent<GolfController>();
        Run(5);
        Assert.Equal(GolfController.State.Wait, golf.state);
        Press(KeyCode.Space);
        Run(10);
        Assert.Equal(GolfController.State.Aim, golf.state);
        Assert.InRange(golf.arrow.rotation.eulerAngles.z, 291, 330);
        Press(KeyCode.Space);
        Run(5);
        Assert.Equal(GolfController.State.Power, golf.state);
        Assert.InRange(golf.arrow.localScale.y, 0.1f, 0.9f);
        Press(KeyCode.Space);
        Assert.Equal(GolfController.State.Fly, golf.state);
        Assert.True(golf.golfBall.velocity.x > 0 && golf.golfBall.velocity.y > 0);
    }

    [Fact]
    public void GolfAimTurnsAtBothEndsOfItsSweep()
    {
        Load(1);
        var arrow = Cell(0, 0).GetComponent<GolfController>().arrow;
        Press(KeyCode.Space);
        var angles = new List<float>();
        for (var i = 0; i < 120; i++)
        {
            Engine.Frame();
            angles.Add(arrow.rotation.eulerAngles.z);
        }
        Assert.All(angles, angle => Assert.InRange(angle, 289.9f, 330.1f));
        // The 0.1 margins allow for rounding at the ends of the 290–330 sweep. By the fiftieth
        // frame the arrow is at 330, and ten frames later it is lower. By the hundred-and-second
        // frame it is at 290, and then it climbs again.
        Assert.True(angles[49] > 329.9f && angles[60] < angles[49]);
        Assert.True(angles[101] < 290.1f && angles[110] > angles[101]);
    }

    [Fact]
    public void CrabClawsMoveAndStretchOnTheirKeysAndTheBodyFollowsTheirMidpoint()
    {
        Load(2);
        var crab = Game.activePlayer.transform.parent;
        var left = crab.GetChild(0);
        var right = crab.GetChild(2);
        var x = left.position.x;
        Run(20, KeyCode.D, KeyCode.S);
        // A shift of 4 over 20 frames of 0.02 s is 10 units a second; the last argument is the
        // number of decimal places compared.
        Assert.Equal(x + 4, left.position.x, 3);
        Assert.True(left.localScale.y > 2);
        Assert.Equal(1, right.localScale.y);
        Run(60);
        Assert.Equal((left.position.x + right.position.x) / 2, crab.GetChild(1).position.x, 2);
    }

    [Fact]
    public void LeavingTheScreenStopsItMovesTheCameraAndFillsTheGridRoundTheNewCell()
    {
        Load(1);
        var golf = Cell(0, 0).GetComponent<GolfController>();
        Assert.True(golf.gameActive);
        Game.activePlayer.transform.position = new Vector3(9.5f, 0, 0);
        Engine.Frame();
        Assert.False(golf.gameActive);
        Assert.Same(Cell(1, 0), Game.activeScreen);
        // The nine first cells, plus the three of the column beyond the new cell, make 12.
        Assert.Equal(12, Game.spawnedGames.Count);
        Run(40);
        Assert.Equal(Camera.width, Camera.transform.position.x, 1);
    }

    /// <summary>
    /// A view of orthographic size 5 on the stub's 1920×1080 screen is 10 high and about 17.78
    /// wide. So 9.5 and 5.5 lie just past the half-width of about 8.89 and the half-height of 5.
    /// </summary>
    [Theory]
    [InlineData(-9.5f, 0, -1, 0)]
    [InlineData(0, -5.5f, 0, -1)]
    [InlineData(9.5f, 5.5f, 1, 1)]
    public void PlayerPastABoundMovesThatWayAndPastACornerMovesBothWays(float x, float y, int cellX, int cellY)
    {
        Load(1);
        Game.activePlayer.transform.position = new Vector3(x, y, 0);
        Engine.Frame();
        Assert.Equal(cellX * Camera.width, Camera.targetPosition.x, 3);
        Assert.Equal(cellY * Camera.height, Camera.targetPosition.y, 3);
    }

    [Fact]
    public void ArrowKeyMovesTheCameraTargetOneScreenAndTheCameraEasesThere()
    {
        Load(0);
        Press(KeyCode.UpArrow);
        // One screen up is 10, twice the orthographic size of 5; after the press's two frames the
        // camera is only part of the way there.
        Assert.Equal(10, Camera.targetPosition.y, 3);
        Assert.InRange(Camera.transform.position.y, 1, 9);
        Run(40);
        Assert.Equal(10, Camera.transform.position.y, 1);
    }

    [Fact]
    public void PlayerTouchingANeighboursHomeStopsThereAndStartsThatScreenOnce()
    {
        Load(0);
        Press(KeyCode.Space);
        var bird = Game.activePlayer;
        var home = Cell(1, 0).GetComponentInChildren<HomeObject>().transform;
        bird.transform.position = new Vector3(9.5f, 0, 0);
        // This frame moves the game to cell (1, 0), whose home collider is on, before the bird is
        // put on that home.
        Engine.Frame();
        bird.transform.position = home.position;
        Engine.Frame();
        Assert.False(bird.GetComponent<Rigidbody2D>().simulated);
        Assert.Same(home, bird.transform.parent);
        Assert.Same(bird, Game.activePlayer);
        // Arrival takes two frames. The contact frame parents the bird to the home and stops it,
        // and the next frame makes a fresh Bird the active player.
        Engine.Frame();
        Assert.NotSame(bird, Game.activePlayer);
        Assert.Equal("Bird", Game.activePlayer.name);
        Assert.Null(bird.GetComponent<BirdController>());
        Assert.Null(Cell(1, 0).GetComponentInChildren<HomeObject>());
    }

    [Fact]
    public void ClawTouchingAHomeCountsForTheCrabsBody()
    {
        Load(2);
        var body = Game.activePlayer;
        var home = Cell(1, 0).GetComponentInChildren<HomeObject>().transform;
        // At home + (1, -3), the crab's left claw sits at the home's x and 3 below its centre,
        // inside the 1 × 10 strip (6 < 10.5). Its right claw is 2 to the side and outside it (4 is
        // not below 1.5), so only the left claw touches.
        body.transform.parent.position = home.position + new Vector3(1, -3, 0);
        Engine.Frame();
        Assert.Same(home, body.transform.parent);
        Engine.Frame();
        Assert.NotSame(body, Game.activePlayer);
    }

    [Fact]
    public void HomeCollidersAreOffOnTheLiveScreenAndOnElsewhere()
    {
        Load(1);
        Assert.False(HomeCollider(Cell(0, 0)).enabled);
        Assert.True(HomeCollider(Cell(1, 0)).enabled);
    }

    [Fact]
    public void TransitionTurnsOnASecondAfterStartAndMovesTheGameWhenThePlayerLeavesIt()
    {
        Load(0);
        var edge = new GameObject("Edge");
        var box = edge.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 2);
        box.isTrigger = true;
        box.enabled = false;
        edge.AddComponent<Transition>().direction = Direction.Up;
        edge.BroadcastMessage("StartGame", SendMessageOptions.DontRequireReceiver);
        // These 49 frames and the next one make 50, which is one second at 0.02 s a frame.
        Run(49);
        Assert.False(box.enabled);
        Engine.Frame();
        Assert.True(box.enabled);

        // The player stays in its cell, so the bounds check moves the game straight back; the
        // row spawned round the cell above shows that the game went there.
        Game.activePlayer.transform.position = new Vector3(0, 0, 0);
        Engine.Frame();
        // The bird is 1 × 1 and the trigger is 2 × 2 at the origin. At (0, 0) they overlap; at (0,
        // 2) they do not, since 2 × 2 = 4 is not below 1 + 2. So this frame reports the exit.
        Game.activePlayer.transform.position = new Vector3(0, 2, 0);
        Engine.Frame();
        Assert.True(Game.spawnedGames.ContainsKey(new Vector2Int(0, 2)));
        edge.BroadcastMessage("StopGame", SendMessageOptions.DontRequireReceiver);
        Assert.False(box.enabled);
    }

    [Fact]
    public void EbbFlowPushesItsBodyTowardThePickedPointAndPicksANewOneWithinMaxTime()
    {
        Load(2);
        var ebbFlow = Cell(0, 0).GetComponentInChildren<EbbFlow>();
        Engine.Frame();
        var toward = ebbFlow.desiredPosition - (Vector2)ebbFlow.target.transform.localPosition;
        Assert.True(ebbFlow.targetBody.velocity.x * toward.x > 0);
        var picked = ebbFlow.time;
        var frames = 0;
        while (ebbFlow.time == picked && frames <= 150)
        {
            Engine.Frame();
            frames++;
        }
        // 50 to 150 frames are 1 to 3 seconds. The loop gives up after 151 frames, which this
        // range then rejects.
        Assert.InRange(frames, 50, 150);
    }

    [Fact]
    public void ReturnBuildsTheSceneAgain()
    {
        Load(0);
        var game = Game;
        Press(KeyCode.UpArrow);
        Run(10);
        Press(KeyCode.Return);
        Assert.NotSame(game, Game);
        Assert.Equal(0, Camera.transform.position.y);
        Assert.Equal(9, Game.spawnedGames.Count);
    }
}
