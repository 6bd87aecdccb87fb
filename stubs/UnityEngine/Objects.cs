// A stand-in for the Unity engine: objects, components, transforms, time and the frame that the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(GameObject gameObject) => Engine.destroyed.Add(gameObject);
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Send(behaviour, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<Component> Components => components;

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();

        /// <summary>Calls the method of that name on every behaviour of this object, private ones included.</summary>
        internal void SendMessage(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, message, argument);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        Vector3 angles;

        public Vector3 position { get; set; }

        /// <summary>The same as position: nothing is parented.</summary>
        public Vector3 localPosition { get => position; set => position = value; }

        /// <summary>Each angle is kept in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public void Rotate(float x, float y, float z) => eulerAngles = angles + new Vector3(x, y, z);

        /// <summary>Moves along the local axes: the rotation turns the step about z, then x, then y.</summary>
        public void Translate(Vector3 translation)
        {
            float z = angles.z * Mathf.PI / 180, x = angles.x * Mathf.PI / 180, y = angles.y * Mathf.PI / 180;
            Vector3 v = translation;
            v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
            v = new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, -v.x * MathF.Sin(y) + v.z * MathF.Cos(y));
            position += v;
        }

        static float Wrap(float angle)
        {
            float wrapped = angle - 360f * MathF.Floor(angle / 360f);
            return wrapped >= 360f ? 0f : wrapped;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Unity's part: holds the scene and runs its frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

        /// <summary>Empties the scene and sets time, input and physics back, as when a new scene loads.</summary>
        public static void Clear()
        {
            scene.Clear();
            destroyed.Clear();
            Time.time = 0;
            Input.Release();
            Physics2D.Clear();
            SceneManagement.SceneManager.lastLoadedScene = null;
        }

        /// <summary>
        /// One frame: Start for behaviours new to it, Update for all of them, physics and contacts,
        /// then destroyed objects go.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            List<MonoBehaviour> behaviours = ActiveObjects().SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
                Send(behaviour, "Update");

            Physics2D.Step(deltaTime);

            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
        }

        public static IEnumerable<GameObject> ActiveObjects() => scene.Where(o => o.activeSelf).ToList();

        internal static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }
    }
}
