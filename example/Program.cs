/*
 * Reads commands from standard input until it ends, turning each line into changes to the input
 * state or calls on the level. Mouse and touch set input that stays until an up command; a pinch
 * lasts one frame; wait runs frames and then prints Jami, the HUD, the camera and the other
 * objects. A line that matches no command with the right count of numbers prints the usage text.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Plays the level from typed commands, one a line, and prints its state after each wait.</summary>
public static class Program
{
    const string Usage = "usage: mouse X Y | touch X Y | pinch D | up | wait N | click NAME";

    public static void Main()
    {
        // Invariant culture so numbers parse and print with a dot as decimal point whatever the
        // machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Level level = Level.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A word that is not a number becomes NaN, which makes numbersGiven false, so "mouse
            // 10 abc" is rejected; numbersGiven also needs at least one number.
            float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
            bool numbersGiven = numbers.Length > 0 && !numbers.Any(float.IsNaN);
            string command = words.Length > 0 ? words[0] : "";

            if (command == "mouse" && numbersGiven && numbers.Length == 2)
            {
                // The button stays held, at this position, until an up command.
                Input.leftMouseButtonHeld = true;
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
            }
            else if (command == "touch" && numbersGiven && numbers.Length == 2)
            {
                // Replaces all fingers with this one; unlike a pinch, it stays across frames until
                // up.
                Input.touches.Clear();
                Input.touches.Add(new Touch { position = new Vector2(numbers[0], numbers[1]) });
            }
            else if (command == "pinch" && numbersGiven && numbers.Length == 1)
                level.Pinch(numbers[0]);
            else if (command == "up" && words.Length == 1)
                Input.Release();
            else if (command == "wait" && numbersGiven && numbers.Length == 1 && numbers[0] >= 0 && numbers[0] % 1 == 0)
            {
                level.Run((int)numbers[0]);
                Print(level);
            }
            else if (!(command == "click" && words.Length == 2 && level.Click(words[1])))
                Console.WriteLine(Usage);
        }
    }

    static void Print(Level level)
    {
        Transform jami = level.jami.transform;
        Light light = level.jami.GetComponent<Light>();
        Camera camera = level.mainCamera.GetComponent<Camera>();
        // Names of the baby icons that are active, in yellow, green, blue order.
        string icons = string.Join(" ", new[] { level.yellowIcon, level.greenIcon, level.blueIcon }.Where(i => i.activeSelf).Select(i => i.name));
        Console.WriteLine($"time {Time.time:F2}s, paused {SD_Script_GameManager.Instance.GameIsPaused}, scene {SceneManager.lastLoadedScene ?? "-"}");
        Console.WriteLine($"Jami {jami.position} rotation {jami.eulerAngles.z:F1}, health {level.jami.GetComponent<SD_Script_CollisionManager>().health}, " +
            $"animator {level.jami.GetComponent<Animator>().state ?? "-"}, light {light.color} angle {light.spotAngle:F1} intensity {light.intensity:F1}");
        Console.WriteLine($"HUD \"{level.healthText.text}\" \"{level.scoreText.text}\", health bar {level.healthBar.GetComponent<UnityEngine.UI.Image>().fillAmount:F2}, " +
            $"icons [{icons}], debug \"{level.debugText.text.Replace("\n", " | ")}\"");
        Console.WriteLine($"camera {level.mainCamera.transform.position} size {camera.orthographicSize:F1}");
        // Lists active objects with a collider except Jami, plus the background shark and
        // instruction canvas, which have none; inactive ones are left out, so the canvas shows
        // only after something activates it.
        foreach (GameObject shown in Engine.ActiveObjects().Where(o => o.GetComponent<Collider2D>() != null && o != level.jami
            || o == level.backgroundShark || o == level.instructionCanvas))
        {
            SD_Script_FollowTheJellyFish baby = shown.GetComponent<SD_Script_FollowTheJellyFish>();
            // For babies the line also says whether Jami's record lists it among those following
            // now.
            Console.WriteLine($"  {shown.name} {shown.transform.position} rotation {shown.transform.eulerAngles}" +
                (baby == null ? "" : ", follows " + level.jami.GetComponent<SD_Script_KeepRecordOfBabies>().babiesFollowingRightNow.Contains(shown)));
        }
    }
}
