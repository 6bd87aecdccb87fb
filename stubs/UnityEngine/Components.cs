// A stand-in for the Unity engine: camera, screen, input, light, animator, log, UI and scene loading.
// There is no renderer: what would be drawn is only kept in fields that the host can read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>The camera on the active object tagged "MainCamera".</summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>The screen is centred on the camera; z is the distance in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * MathF.Tan(fieldOfView * Mathf.PI / 360);
            float unitsPerPixel = halfHeight / (Screen.height / 2f);
            Vector3 cameraPosition = transform.position;
            return new Vector3(cameraPosition.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                cameraPosition.y + (position.y - Screen.height / 2f) * unitsPerPixel, cameraPosition.z + position.z);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>The host sets the mouse and the fingers; the scripts read them.</summary>
    public static class Input
    {
        public static bool leftMouseButtonHeld;
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;

        public static bool GetMouseButton(int button) => button == 0 && leftMouseButtonHeld;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Lets go of the mouse and all fingers.</summary>
        public static void Release()
        {
            leftMouseButtonHeld = false;
            touches.Clear();
        }
    }

    public class Light : Component
    {
        public Color color = Color.white;
        public float spotAngle = 30;
        public float intensity = 1;
    }

    public class Animator : Component
    {
        /// <summary>The state last played.</summary>
        public string state { get; private set; }
        public float speed = 1;

        public void Play(string stateName) => state = stateName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    namespace UI
    {
        public class Text : Component
        {
            public string text = "";
        }

        public class Image : Component
        {
            public float fillAmount = 1;
        }
    }

    namespace SceneManagement
    {
        /// <summary>No scene is built: the name last asked for is kept and logged.</summary>
        public static class SceneManager
        {
            public static string lastLoadedScene { get; internal set; }

            public static void LoadScene(string sceneName)
            {
                lastLoadedScene = sceneName;
                Console.WriteLine("Loading scene \"" + sceneName + "\"");
            }
        }
    }
}
