// A stand-in for the Unity engine, which can't be had here: the part of its player that runs the scripts
// (the scene, the frame step, the level loads, time, input and physics triggers), with only the members
// that the game's scripts call and those that a host needs to run them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The levels in build order, each with the host's builder of its objects.
        public static List<KeyValuePair<string, Action>> Levels = new List<KeyValuePair<string, Action>>();

        // The behaviours of the loaded level, in the order they were made.
        public static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        internal static List<SphereCollider> Colliders = new List<SphereCollider>();

        static HashSet<(SphereCollider, SphereCollider)> Touching = new HashSet<(SphereCollider, SphereCollider)>();

        internal static int NextLevel = -1;

        internal static void Add(Component component)
        {
            if (component is MonoBehaviour) Behaviours.Add((MonoBehaviour)component);
            if (component is SphereCollider) Colliders.Add((SphereCollider)component);
        }

        // The scene's objects go and the level's builder makes its own.
        public static void LoadLevel(int index)
        {
            Behaviours.Clear();
            Colliders.Clear();
            Touching.Clear();
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            Levels[index].Value();
        }

        public static void Frame(float deltaTime, ICollection<KeyCode> keys, float mouseX)
        {
            Time.deltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            Input.Hold(keys, mouseX);

            for (int i = 0; i < Behaviours.Count; i++)
            {
                if (!Behaviours[i].started)
                {
                    Behaviours[i].started = true;
                    Send(Behaviours[i], "Start");
                }
            }

            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.gameObject.activeSelf) Send(behaviour, "Update");
            }

            for (int i = 0; i < Colliders.Count; i++)
            {
                for (int j = i + 1; j < Colliders.Count; j++)
                {
                    SphereCollider a = Colliders[i], b = Colliders[j];

                    if (!(a.isTrigger || b.isTrigger) || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        Touching.Remove((a, b));
                    }
                    else if (Touching.Add((a, b)))
                    {
                        TriggerEnter(a, b);
                        TriggerEnter(b, a);
                    }
                }
            }

            if (NextLevel >= 0)
            {
                int level = NextLevel;
                NextLevel = -1;
                LoadLevel(level);
            }
        }

        static void TriggerEnter(SphereCollider collider, SphereCollider other)
        {
            foreach (Component component in collider.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour) Send((MonoBehaviour)component, "OnTriggerEnter", other);
            }
        }

        // Calls a script's message by its name; what it throws is printed and the frame goes on, as in Unity.
        public static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            try
            {
                if (method != null) method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Console.Error.WriteLine(exception.InnerException);
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // Takes effect at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.NextLevel = index;
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(Engine.Levels.FindIndex(level => level.Key == name));
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; }
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        P,
        Q,
        E,
        Space
    }

    public static class Input
    {
        static HashSet<KeyCode> Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> HeldLastFrame = new HashSet<KeyCode>();
        static float MouseX;

        internal static void Hold(ICollection<KeyCode> keys, float mouseX)
        {
            HeldLastFrame = Held;
            Held = new HashSet<KeyCode>(keys);
            MouseX = mouseX;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Held.Contains(key) && !HeldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !Held.Contains(key) && HeldLastFrame.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? MouseX : 0;
        }
    }

    // Stands in for the editor's Scene view: each shape is written as one line of text.
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine("line " + color + " " + from + " " + to);
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Console.WriteLine("sphere " + color + " " + center + " " + radius.ToString(CultureInfo.InvariantCulture));
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine("wire sphere " + color + " " + center + " " + radius.ToString(CultureInfo.InvariantCulture));
        }
    }

    public static class Physics
    {
        // The nearest hit of the ray on the scene's sphere colliders, ahead of its origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;

            foreach (SphereCollider collider in Engine.Colliders)
            {
                Vector3 toCenter = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float inside = (collider.radius * collider.radius) - (Vector3.Dot(toCenter, toCenter) - (along * along));
                float distance = along - (float)Math.Sqrt(inside);

                if (inside >= 0 && distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = ray.origin + (ray.direction * distance);
                }
            }

            return nearest != float.MaxValue;
        }
    }
}
