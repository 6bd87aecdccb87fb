/*
 * Each test builds the example level, steps it frame by frame with Level.Run, and drives it
 * through the static Input fields, Pinch, Click and Jami's position. It then reads back
 * transforms, component fields, texts and the last loaded scene. LevelTest holds the level and the
 * moves the tests share. Frame counts stand for the seconds in the test names at 60 frames each.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share the engine's one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh example level for each test, and the moves that the tests share.</summary>
public abstract class LevelTest
{
    /// <summary>
    /// A new Level for every test, because xUnit creates a new instance of the class for each fact.
    /// </summary>
    protected readonly Level level = Level.Build();

    /// <summary>
    /// Looked up on every access. The health counter the tests check lives on this component of
    /// Jami.
    /// </summary>
    protected SD_Script_CollisionManager Collisions => level.jami.GetComponent<SD_Script_CollisionManager>();
    protected static bool Paused => SD_Script_GameManager.Instance.GameIsPaused;
    /// <summary>
    /// Asks the engine's list of active objects, so tests run a frame after a pickup or a finish
    /// before checking that it has gone.
    /// </summary>
    protected static bool InScene(GameObject gameObject) => Engine.ActiveObjects().Contains(gameObject);

    /// <summary>
    /// Only the position changes; the velocity of Jami's Rigidbody2D is left as it was, which is
    /// why J16 zeroes it by hand.
    /// </summary>
    protected void MoveJami(float x, float y) => level.jami.transform.position = new Vector3(x, y, 0);

    /// <summary>Puts Jami on the object for one frame, then somewhere clear.</summary>
    protected void Touch(GameObject other)
    {
        level.jami.transform.position = other.transform.position;
        level.Run(1);
        // The tests treat (2, -10) as clear of everything, and J7 relies on Jami staying there
        // until her respawn.
        MoveJami(2, -10);
    }
}

/// <summary>One test a job of ../shared/JOBS.md, played on the example's level.</summary>
public class JobTests : LevelTest
{
    [Fact]
    public void J1_ZoomingOutPastThePauseSizePausesAndZoomingBackInResumes()
    {
        level.Run(1);
        // Pinch moves the orthographic size by a tenth of its value, and a negative value zooms
        // out: 15 + 100 / 10 = 25 here. The later Pinch(90) gives 25 − 90 / 10 = 16.
        level.Pinch(-100);
        level.Run(1);
        Assert.Equal(25, Camera.main.orthographicSize, 3);
        // Size 25 is past the pause size and 16 is below it, so the threshold lies between them.
        Assert.True(Paused);
        Vector3 eel = level.eel.transform.position;
        level.Run(10);
        // Ten paused frames leave the eel exactly where it was.
        Assert.Equal(eel, level.eel.transform.position);

        level.Pinch(90);
        level.Run(1);
        Assert.Equal(16, Camera.main.orthographicSize, 3);
        Assert.False(Paused);
        level.Run(10);
        Assert.NotEqual(eel, level.eel.transform.position);
    }

    [Fact]
    public void J2_HoldingTheMouseTurnsJamiThenPushesHerAndPauseStopsHer()
    {
        // The button stays held for the whole test, so every later frame keeps steering and
        // pushing.
        Input.leftMouseButtonHeld = true;
        Input.mousePosition = new Vector3(480, 300, 0);
        level.Run(1);
        // The first frame only turns Jami by two degrees (358 is −2) and leaves x at its start of
        // 2, so the push has not begun yet.
        Assert.Equal(358, level.jami.transform.eulerAngles.z, 3);
        Assert.Equal(2, level.jami.transform.position.x);

        level.Run(120);
        Assert.Equal(274, level.jami.transform.eulerAngles.z, 3);
        Assert.True(level.jami.transform.position.x > 3);

        // Pausing makes Jami's body kinematic with zero velocity, so ten more frames leave her
        // where the pause caught her.
        level.Pinch(-100);
        level.Run(1);
        Vector3 stopped = level.jami.transform.position;
        level.Run(10);
        Rigidbody2D body = level.jami.GetComponent<Rigidbody2D>();
        Assert.True(body.isKinematic);
        Assert.Equal(0, body.velocity.magnitude);
        Assert.Equal(stopped, level.jami.transform.position);
    }

    [Fact]
    public void J3_OneFingerTapsRightOrLeftAndWritesTheDebugText()
    {
        SD_Script_InputHandler input = level.gameManager.GetComponent<SD_Script_InputHandler>();
        // A single touch at x 600 counts as a right tap; the later touch at x 100 counts as left.
        Input.touches.Add(new Touch { position = new Vector2(600, 300) });
        level.Run(1);
        Assert.True(input.tappedRight && input.justTappedRight && !input.tappedLeft);
        Assert.Equal("Last touch at (600.00, 300.00)\nJust Tapped Right\nRight Tap", level.debugText.text);
        // With the finger still down on a second frame, justTappedRight drops while tappedRight
        // stays, so the just-flags mark only the first frame.
        level.Run(1);
        Assert.True(input.tappedRight && !input.justTappedRight);

        // Replacing the element instead of adding one keeps a single finger down, now at x 100.
        Input.touches[0] = new Touch { position = new Vector2(100, 300) };
        level.Run(1);
        Assert.True(input.tappedLeft && input.justTappedLeft && !input.tappedRight);
        Assert.StartsWith("Last touch at (100.00, 300.00)", level.debugText.text);
    }

    [Fact]
    public void J4_AnEnemyCostsOneHealthThenNoHitCountsForTwoSeconds()
    {
        level.Run(1);
        // Health starts at 2 in this level, so the spikes leave 1.
        Touch(level.spikes);
        Assert.Equal(1, Collisions.health);
        level.Run(2);
        // Two frames after the hit the camera's z is off −10. Thirty frames later it is back at
        // −10, with Jami in the blank swim state.
        Assert.NotEqual(-10, level.mainCamera.transform.position.z);

        level.Run(30);
        Assert.Equal("Jami_swim_blank", level.jami.GetComponent<Animator>().state);
        Assert.Equal(-10, level.mainCamera.transform.position.z);

        // The eel comes 33 frames after the spike hit (2 + 30 + 1), inside the two-second window,
        // so health stays 1.
        Touch(level.eel);
        Assert.Equal(1, Collisions.health);
        // The shark lands 123 frames after the spike hit, just past 120, so it takes the last
        // point. Jami's animator shows Dead the next frame.
        level.Run(90);
        Touch(level.shark);
        Assert.Equal(0, Collisions.health);
        level.Run(1);
        Assert.Equal("Dead", level.jami.GetComponent<Animator>().state);
    }

    [Fact]
    public void J5_ATouchedBabyFollowsAtKeepDistanceUntilJamiIsTooFar()
    {
        level.Run(1);
        // At (5.5, 2) Jami is close enough to the yellow baby to start it following, and this spot
        // becomes the respawn checkpoint.
        MoveJami(5.5f, 2);
        level.Run(60);
        SD_Script_KeepRecordOfBabies record = level.jami.GetComponent<SD_Script_KeepRecordOfBabies>();
        Assert.Contains(level.yellowBaby, record.babiesFollowingRightNow);
        Assert.Equal(new Vector3(5.5f, 2, 0), record.mostRecentRespawnCheckPoint);
        // Sixty frames let the baby settle one unit from Jami, compared after rounding to one
        // decimal.
        Assert.Equal(1, Vector3.Distance(level.jami.transform.position, level.yellowBaby.transform.position), 1);

        // Ten units up is too far, so one frame drops the baby and sets its light intensity to
        // 2.5.
        MoveJami(5.5f, 12);
        level.Run(1);
        Assert.DoesNotContain(level.yellowBaby, record.babiesFollowingRightNow);
        Assert.Equal(2.5f, level.yellowBaby.GetComponent<Light>().intensity);
    }

    [Fact]
    public void J6_TheHudShowsHealthBabiesTheBarAndTheIcons()
    {
        level.Run(1);
        // Green is the only baby touched, so only its icon shows and the count reads 1 / 3.
        Touch(level.greenBaby);
        MoveJami(10, 3);
        level.Run(3);
        Assert.Equal("H e a l t h: 2", level.healthText.text);
        Assert.Equal("B a b i e s: 1 / 3", level.scoreText.text);
        // The bar fills as health over three: 2 / 3.
        Assert.Equal(2 / 3f, level.healthBar.GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.True(level.greenIcon.activeSelf);
        Assert.False(level.yellowIcon.activeSelf || level.blueIcon.activeSelf);
    }

    [Fact]
    public void J7_AfterTheDelayJamiAndTheRecordedBabiesAreBackAtTheCheckpoint()
    {
        level.Run(1);
        // The spikes come first, so the eel later takes the last point.
        Touch(level.spikes);
        MoveJami(5.5f, 2);
        // One frame at (5.5, 2) records the checkpoint and starts the yellow baby following. Its
        // place there is kept for the final comparison.
        level.Run(1);
        Vector3 babyAtCheckpoint = level.yellowBaby.transform.position;
        MoveJami(5.5f, 4);
        // The eel touch then comes well over 120 frames after the spike hit, so it counts.
        level.Run(130);
        Touch(level.eel);
        Assert.Equal(0, Collisions.health);

        // 55 frames after the death, Jami is still at the clear spot and the baby is away from its
        // checkpoint place.
        level.Run(55);
        Assert.Equal(new Vector3(2, -10, 0), level.jami.transform.position);
        Assert.True(Vector3.Distance(babyAtCheckpoint, level.yellowBaby.transform.position) > 0.5f);
        // The respawn lands within the next ten frames; the loop stops as soon as Jami leaves y
        // −10.
        for (int frame = 0; frame < 10 && level.jami.transform.position.y == -10; frame++)
            level.Run(1);
        Assert.Equal(new Vector3(5.5f, 2, 0), level.jami.transform.position);
        // Respawning sets health back to 1 and brings the recorded baby within 0.11 of where it
        // stood at the checkpoint.
        Assert.Equal(1, Collisions.health);
        Assert.True(Vector3.Distance(babyAtCheckpoint, level.yellowBaby.transform.position) < 0.11f);
    }

    [Fact]
    public void J8_APickupAddsOneHealthNeverAboveThreeAndGoes()
    {
        level.Run(1);
        Touch(level.healthPickup);
        Assert.Equal(3, Collisions.health);
        level.Run(1);
        Assert.False(InScene(level.healthPickup));

        // A bare object with the HealthPickup tag and a trigger collider is enough to act as a
        // pickup.
        GameObject second = new GameObject("Second Pickup") { tag = "HealthPickup" };
        second.AddComponent<CircleCollider2D>().isTrigger = true;
        Touch(second);
        // Health is already 3, so this pickup adds nothing.
        Assert.Equal(3, Collisions.health);
    }

    [Fact]
    public void J9_TheFinishOpensOnlyWithThreeBabiesAndMoveOnLoadsTheWinScreen()
    {
        level.Run(1);
        Touch(level.finish);
        // With no babies, touching the finish leaves it in the scene.
        Assert.True(InScene(level.finish));

        foreach (GameObject baby in new[] { level.yellowBaby, level.greenBaby, level.blueBaby })
        {
            Touch(baby);
            // Touch leaves Jami at the clear spot, so each baby is placed at (79, 2), one unit
            // from where Jami goes next.
            baby.transform.position = new Vector3(79, 2, 0);
        }
        MoveJami(80, 2);
        level.Run(2);
        Touch(level.finish);
        level.Run(1);
        // With three babies beside Jami, touching the finish removes it by the next frame.
        Assert.False(InScene(level.finish));

        Touch(level.moveOn);
        Assert.Equal("Win Screen", SceneManager.lastLoadedScene);
    }

    [Fact]
    public void J10_TheSharkTurnsToAPlayerAheadChargesAndSwimsHome()
    {
        level.Run(60);
        // After 60 frames the shark faces 180 on y, and the player six units to its smaller-x side
        // counts as ahead.
        Assert.Equal(180, level.shark.transform.eulerAngles.y);
        float attackFrom = level.shark.transform.position.x;
        MoveJami(attackFrom - 6, 10);
        level.Run(10);
        // Within ten frames a player ahead tilts the shark to about 9.5 degrees.
        Assert.Equal(9.5f, level.shark.transform.eulerAngles.z, 0);

        MoveJami(2, -10);
        // Min runs one frame per element, so this runs 60 frames and keeps the smallest x the
        // shark reaches. The charge still reaches where Jami was after she has left.
        float nearest = Enumerable.Range(0, 60).Min(_ => { level.Run(1); return level.shark.transform.position.x; });
        Assert.Equal(attackFrom - 6, nearest, 0);
        level.Run(60);
        // Another 60 frames level the shark out and bring it back to y 9.
        Assert.Equal(0, level.shark.transform.eulerAngles.z);
        Assert.Equal(9, level.shark.transform.position.y, 1);
    }

    [Fact]
    public void J11_TheBackgroundSharkSwimsAtOneUnitASecondAndTurnsAtTheEdges()
    {
        level.Run(60);
        // After 60 frames the shark is at x 63. 300 more leave it facing 180 at x 66 instead of
        // five units further on, so it has turned at an edge.
        Assert.Equal(63, level.backgroundShark.transform.position.x, 1);
        level.Run(300);
        Assert.Equal(180, level.backgroundShark.transform.eulerAngles.y);
        Assert.Equal(66, level.backgroundShark.transform.position.x, 1);
    }

    [Fact]
    public void J12_TheAnglerFishLungesAtAPlayerInItsConeThenBacksOff()
    {
        // One frame at (50, 2) sets off the lunge; Jami then leaves for (2, 2).
        MoveJami(50, 2);
        level.Run(1);
        MoveJami(2, 2);
        level.Run(190);
        Assert.True(level.anglerFish.transform.position.y > 3);
        level.Run(240);
        // After the lunge the fish returns to within 0.1 of (50, −6).
        Assert.True(Vector3.Distance(new Vector3(50, -6, 0), level.anglerFish.transform.position) < 0.1f);
    }

    [Fact]
    public void J13_TheEelReversesAfterItsFirstTimeThenEveryFourSeconds()
    {
        level.Run(120);
        // x is 36 after 120 frames and 44 after 240 more, each rounded to whole units.
        Assert.Equal(36, level.eel.transform.position.x, 0);
        level.Run(240);
        Assert.Equal(44, level.eel.transform.position.x, 0);
    }

    [Fact]
    public void J14_EachBabyBobsAtItsOwnSpeed()
    {
        SD_Script_CollectibleMovement[] babies = new[] { level.yellowBaby, level.greenBaby, level.blueBaby }
            .Select(b => b.GetComponent<SD_Script_CollectibleMovement>()).ToArray();
        // Read before the frame: a phase shorter than one frame turns the speed round in it.
        float[] speeds = babies.Select(b => b.speed).ToArray();
        // Three different speeds and three different times, one pair per baby.
        Assert.Equal(3, speeds.Distinct().Count());
        Assert.Equal(3, babies.Select(b => b.time).Distinct().Count());
        level.Run(1);
        // Every baby starts at y 2, so one frame moves it by its speed times Level.FrameTime.
        for (int i = 0; i < babies.Length; i++)
            Assert.Equal(2 + speeds[i] * Level.FrameTime, babies[i].transform.position.y, 5);
    }

    [Fact]
    public void J15_TheCameraClosesOnJamiOrSitsOnHerKeepingItsZ()
    {
        MoveJami(10, 5);
        level.Run(1);
        Vector3 camera = level.mainCamera.transform.position;
        // With the lerp delay on, one frame puts the camera between its start and Jami at (10, 5).
        Assert.True(camera.x > 2 && camera.x < 10 && camera.y > 2 && camera.y < 5);
        Assert.Equal(-10, camera.z);

        // With lerpDelayEnabled off the camera sits exactly on Jami; in both modes z stays −10.
        level.mainCamera.GetComponent<SD_Script_FollowGameObjectForCamera>().lerpDelayEnabled = false;
        level.Run(1);
        Assert.Equal(new Vector3(10, 5, -10), level.mainCamera.transform.position);
    }

    [Fact]
    public void J16_TheWhirlpoolSpinsAndPushesJamiAwayOrMirrored()
    {
        level.Run(2);
        // Two frames turn the whirlpool to 10 degrees on z.
        Assert.Equal(10, level.whirlpool.transform.eulerAngles.z);
        Rigidbody2D body = level.jami.GetComponent<Rigidbody2D>();
        MoveJami(73, -1.8f);
        level.Run(2);
        // At (73, −1.8), with throw-back on, Jami is pushed left and up.
        Assert.True(body.velocity.x < 0 && body.velocity.y > 0);

        MoveJami(2, -10);
        // The velocity is zeroed by hand because MoveJami changes only the position.
        body.velocity = new Vector2(0, 0);
        level.whirlpool.GetComponent<SD_Script_Whirlpool>().m_throwBackBehaviourEnabled = false;
        level.Run(1);
        MoveJami(73, -1.8f);
        level.Run(2);
        // With throw-back off the push is mirrored on x: right and up.
        Assert.True(body.velocity.x > 0 && body.velocity.y > 0);
    }

    [Fact]
    public void J17_EachBabyGivesJamisLightItsColour()
    {
        Light light = level.jami.GetComponent<Light>();
        level.Run(1);
        Touch(level.yellowBaby);
        level.Run(1);
        // Each baby sets colour, spot angle and intensity together, and the last baby touched
        // decides all three.
        Assert.Equal((Color.yellow, 40f, 1.5f), (light.color, light.spotAngle, light.intensity));
        Touch(level.greenBaby);
        level.Run(1);
        Assert.Equal((Color.green, 40f, 2f), (light.color, light.spotAngle, light.intensity));
        Touch(level.blueBaby);
        level.Run(1);
        Assert.Equal((Color.cyan, 50f, 2.5f), (light.color, light.spotAngle, light.intensity));
    }

    [Fact]
    public void J18_JamiSwimsAndHurtsInTheLastBabysColour()
    {
        Animator animator = level.jami.GetComponent<Animator>();
        level.Run(1);
        Touch(level.blueBaby);
        // The state names carry the last baby's colour, both for swimming and for hurting.
        Assert.Equal("Jami_Swim_Blue", animator.state);
        Touch(level.spikes);
        Assert.Equal("Jami_Hurt_Blue", animator.state);
    }

    [Fact]
    public void J19_EachMenuButtonLoadsItsScene()
    {
        StringWriter log = new StringWriter();
        // Console output goes to log so that the LoadGame message can be read back.
        System.Console.SetOut(log);
        Assert.True(level.Click("LoadGame"));
        Assert.Contains("Game Loaded!", log.ToString());

        // Two entries expect Start Menu, one for LoadMenu and one for LoadStartMenu.
        foreach ((string button, string scene) in new[] { ("LoadMazeLevel", "PoCG_Example_Level_Maze"), ("LoadLinearLevel", "PoCG_Example_Level_Linear"),
            ("LoadMenu", "Start Menu"), ("LoadTutorialLevel", "Tutorial_Level_VS"), ("LoadMainLevel", "Level_Prototype"), ("LoadStartMenu", "Start Menu") })
        {
            level.Click(button);
            Assert.Equal(scene, SceneManager.lastLoadedScene);
        }
    }

    [Fact]
    public void J20_EachClickShowsOrHidesTheInstructionsAndNoCanvasDoesNothing()
    {
        level.Click("ShowOrHideInstructions");
        Assert.True(level.instructionCanvas.activeSelf);
        level.Click("ShowOrHideInstructions");
        Assert.False(level.instructionCanvas.activeSelf);

        // Without a canvas set, a click leaves the canvas as it was: hidden.
        level.menu.GetComponent<SD_Script_ShowInstructions>().instructionCanvas = null;
        level.Click("ShowOrHideInstructions");
        Assert.False(level.instructionCanvas.activeSelf);
    }
}
