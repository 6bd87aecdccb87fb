/*
 * Builds the whole level in code and drives it for a host. Build empties the engine, then creates
 * every object with its collider and scripts and fills the inspector links between them. Each link
 * is set right after its AddComponent, so it is in place before the first frame calls Start. Run
 * advances fixed 1/60 s frames and clears the fingers that Pinch set once one frame has used them.
 * Click reaches the menu scripts by reflection. A host calls Build first, then any mix of Pinch,
 * Click and Run.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level built in code, as a scene would hold it: the objects, their components and the
/// inspector values and links, laid out apart so that Jami meets them one at a time: the babies, the
/// pickup and the finish on the lane y = 2, the coral and the enemies beside it.
/// </summary>
public class Level
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s; Run passes it to every frame, so 60
    /// frames move Time.time on by one second.
    /// </summary>
    public const float FrameTime = 1 / 60f;

    /// <summary>
    /// Public so the host can read positions, components and flags after frames have run; Build
    /// fills each one.
    /// </summary>
    public GameObject gameManager, mainCamera, jami, yellowBaby, greenBaby, blueBaby, coral, shark, backgroundShark,
        anglerFish, eel, spikes, whirlpool, healthPickup, finish, moveOn, menu, instructionCanvas,
        healthBar, yellowIcon, greenIcon, blueIcon;
    public Text healthText, scoreText, debugText;
    /// <summary>
    /// True only between a Pinch call and the end of the next frame, so Run knows the fingers in
    /// Input.touches are its own to clear.
    /// </summary>
    bool pinching;

    /// <summary>
    /// Returns a fresh level; each call empties the engine first, so objects from an earlier Build
    /// are gone rather than added to.
    /// </summary>
    public static Level Build()
    {
        Engine.Clear();
        // Fixed at 800 by 600 pixels so screen-to-world results repeat from run to run; the Pinch
        // finger positions assume this size.
        Screen.width = 800;
        Screen.height = 600;
        Level level = new Level();

        // The HUD texts, bar and icons are made before the scripts that point at them, so each
        // link below can be set as soon as its script is added.
        level.debugText = new GameObject("Debug Text").AddComponent<Text>();
        level.healthText = new GameObject("Health Text").AddComponent<Text>();
        level.scoreText = new GameObject("Babies Text").AddComponent<Text>();
        level.healthBar = new GameObject("Health Bar");
        level.healthBar.AddComponent<Image>();
        level.yellowIcon = new GameObject("Yellow Baby Icon");
        level.greenIcon = new GameObject("Green Baby Icon");
        level.blueIcon = new GameObject("Blue Baby Icon");

        level.gameManager = new GameObject("GameManager");
        level.gameManager.AddComponent<SD_Script_GameManager>();
        // The input handler is given the debug text that Print later shows on one line.
        level.gameManager.AddComponent<SD_Script_InputHandler>().debugText = level.debugText;

        // Jami starts at (2, 2) on the lane, left of every other object, so moving right meets
        // them in turn.
        level.jami = Place("Jami", 2, 2, "Player", "Player", 0.5f);
        level.mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Starts over Jami at the same x and y; z = -10 keeps the camera in front of the z = 0
        // plane the objects lie on.
        level.mainCamera.transform.position = new Vector3(2, 2, -10);
        Camera camera = level.mainCamera.AddComponent<Camera>();
        camera.orthographic = true;
        // Half the view height is 15 units over 300 pixels, so one pixel is 0.05 units and the
        // 800-pixel width spans 40 units: a screen point at (600, 300) lies 10 units right of the
        // camera.
        camera.orthographicSize = 15;
        level.mainCamera.AddComponent<SD_Script_FollowGameObjectForCamera>().followMe = level.jami;
        level.mainCamera.AddComponent<SD_Script_PinchToZoom>();

        level.jami.AddComponent<Rigidbody2D>().gravityScale = 0;
        level.jami.AddComponent<Animator>();
        // Kept in a local because the light-change script below must be given this same Light.
        Light jamiLight = level.jami.AddComponent<Light>();
        SD_Script_JamiMovement movement = level.jami.AddComponent<SD_Script_JamiMovement>();
        movement.gameManager = level.gameManager;
        movement.m_force = 3;
        // Collision handling and the baby record both sit on Jami, so contact messages sent to
        // Jami's object reach both of them.
        SD_Script_CollisionManager collisions = level.jami.AddComponent<SD_Script_CollisionManager>();
        collisions.healthText = level.healthText;
        collisions.scoreText = level.scoreText;
        SD_Script_KeepRecordOfBabies record = level.jami.AddComponent<SD_Script_KeepRecordOfBabies>();
        record.UI_FullHealthBar = level.healthBar;
        record.UI_YellowBabyIcon = level.yellowIcon;
        record.UI_GreenBabyIcon = level.greenIcon;
        record.UI_BlueBabyIcon = level.blueIcon;
        SD_Script_Screenshake shake = level.jami.AddComponent<SD_Script_Screenshake>();
        shake.m_camTransform = level.mainCamera.transform;
        shake.m_globalScreenShake = true;
        level.jami.AddComponent<SD_Script_JamiAnimations>();
        AC_Jami_Light_Change lightChange = level.jami.AddComponent<AC_Jami_Light_Change>();
        lightChange.jamiLight = jamiLight;
        lightChange.angleValue = 10;
        lightChange.intensityValue = 0.5f;
        lightChange.rangeValue = 1;

        // The babies sit 4 units apart on the lane at x = 6, 10 and 14, so moving right from x = 2
        // reaches yellow, then green, then blue.
        level.yellowBaby = Baby(level, "Yellow baby", 6, 2);
        level.greenBaby = Baby(level, "Green baby", 10, 2);
        level.blueBaby = Baby(level, "Blue baby", 14, 2);
        // Coral has radius 1.5 and sits 5 units above the lane, so Jami (radius 0.5) touches it
        // only once the centres come within 2 units, that is above y = 5 at x = 20.
        level.coral = Place("Coral", 20, 7, "Untagged", "Corals", 1.5f);
        // A trigger, so reaching it sends OnTriggerEnter2D instead of a collision; on the lane
        // Jami touches it once its x is within 1 of 26.
        level.healthPickup = Place("Health Pickup", 26, 2, "HealthPickup", "Default", 0.5f, isTrigger: true);
        // Spikes lie 5 units below the lane, as does the whirlpool further on.
        level.spikes = Place("Spikes", 32, -3, "Spikes", "Default", 0.5f);

        level.eel = Place("Eel", 40, 8, "Eel", "Enemies", 0.5f);
        SD_Script_EnemyMovement eelMovement = level.eel.AddComponent<SD_Script_EnemyMovement>();
        eelMovement.speed = 2;
        eelMovement.time = 2;

        level.anglerFish = Place("Angler Fish", 50, -6, "AnglerFish", "Enemies", 0.5f);
        // Turned to 270 degrees about z, so its local x axis points down the screen for anything
        // that moves it along local axes.
        level.anglerFish.transform.eulerAngles = new Vector3(0, 0, 270);
        level.anglerFish.AddComponent<SD_Script_AnglerFish>().Jami = level.jami;

        level.shark = Place("Shark", 62, 9, "Shark", "Enemies", 0.5f);
        level.shark.AddComponent<Animator>();
        level.shark.AddComponent<SD_Script_Shark>();

        // Has no collider, so it never touches anything; Print names it on purpose.
        level.backgroundShark = new GameObject("Background Shark");
        level.backgroundShark.transform.position = new Vector3(62, 14, 0);
        level.backgroundShark.AddComponent<AC_Script_Background_Shark_Movement>();

        level.whirlpool = Place("Whirlpool", 74, -3, "Untagged", "Default", 1.5f);
        level.whirlpool.AddComponent<SD_Script_Whirlpool>();
        // The finish has radius 2, so Jami triggers it with centres 2.5 apart, at x = 81.5 on the
        // lane; Move On lies 6 units beyond.
        level.finish = Place("Finish Gate", 84, 2, "Finish", "Default", 2, isTrigger: true);
        level.moveOn = Place("Move On", 90, 2, "Move On", "Default", 1, isTrigger: true);

        level.instructionCanvas = new GameObject("Instruction Canvas");
        // Starts hidden; Print lists it only once something sets it active.
        level.instructionCanvas.SetActive(false);
        level.menu = new GameObject("Menu");
        // The four menu scripts share one object; Click searches them in the order they are added
        // here.
        level.menu.AddComponent<SD_Script_StartButton>();
        level.menu.AddComponent<SD_Script_LoadLevel>();
        level.menu.AddComponent<SD_Script_WinScreen>();
        level.menu.AddComponent<SD_Script_ShowInstructions>().instructionCanvas = level.instructionCanvas;
        return level;
    }

    /// <summary>
    /// Creates a named object at (x, y, 0) with one circle collider; the layer is looked up by
    /// name, and isTrigger chooses trigger messages over collision messages on contact.
    /// </summary>
    static GameObject Place(string name, float x, float y, string tag, string layer, float radius, bool isTrigger = false)
    {
        GameObject placed = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        placed.transform.position = new Vector3(x, y, 0);
        CircleCollider2D collider = placed.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return placed;
    }

    /// <summary>
    /// A collectible on the lane with its own body and light; it is told to follow Jami at speed 6
    /// and given the light it owns.
    /// </summary>
    static GameObject Baby(Level level, string name, float x, float y)
    {
        GameObject baby = Place(name, x, y, "Collectible", "Default", 0.5f);
        baby.AddComponent<Rigidbody2D>().gravityScale = 0;
        SD_Script_FollowTheJellyFish follow = baby.AddComponent<SD_Script_FollowTheJellyFish>();
        follow.JellyFish = level.jami;
        follow.followingSpeed = 6;
        follow.myLight = baby.AddComponent<Light>();
        baby.AddComponent<SD_Script_CollectibleMovement>();
        return baby;
    }

    /// <summary>
    /// Runs the given number of frames; zero or a negative count runs none. Fingers set by Pinch
    /// are cleared after the first frame, while fingers from any other source stay until released.
    /// </summary>
    public void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame(FrameTime);
            if (pinching)
                Input.touches.Clear();
            // Reset every frame so a pinch lasts exactly one frame.
            pinching = false;
        }
    }

    /// <summary>Two fingers for the next frame, their distance growing by distanceChange pixels.</summary>
    public void Pinch(float distanceChange)
    {
        Input.touches.Clear();
        // The fingers end 600 + distanceChange pixels apart, each having moved half the change
        // outward, so they started 600 apart: for 40 they sit at x = 80 and 720, having come from
        // 100 and 700.
        Input.touches.Add(new Touch { position = new Vector2(100 - distanceChange / 2, 300), deltaPosition = new Vector2(-distanceChange / 2, 0) });
        Input.touches.Add(new Touch { position = new Vector2(700 + distanceChange / 2, 300), deltaPosition = new Vector2(distanceChange / 2, 0) });
        pinching = true;
    }

    /// <summary>Presses the menu button that calls the public method of that name, as a Unity button would.</summary>
    public bool Click(string method)
    {
        // Any public parameterless instance method counts, inherited ones included; the first
        // script in this order that has it is called, and false means none has it.
        foreach (MonoBehaviour script in new MonoBehaviour[] { menu.GetComponent<SD_Script_StartButton>(), menu.GetComponent<SD_Script_LoadLevel>(),
            menu.GetComponent<SD_Script_WinScreen>(), menu.GetComponent<SD_Script_ShowInstructions>() })
        {
            MethodInfo button = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, System.Type.EmptyTypes);
            if (button != null)
            {
                button.Invoke(script, null);
                return true;
            }
        }
        return false;
    }
}
