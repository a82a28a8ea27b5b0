// A stand-in for the Unity engine (not the engine): the frame loop, contacts, time, input, log and
// quitting, only as far as the game scripts and the example use them. The host builds the scene,
// sets the held keys and calls Engine.RunFrame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        public static bool running { get; internal set; } = true;

        // Empties the scene, for a new game in the same process.
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.wheel = 0;
            running = true;
        }

        public static void RunFrame()
        {
            if (!running) return;
            foreach (var c in Active())
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            Each("FixedUpdate");
            foreach (var body in Active().OfType<Rigidbody>()) body.Step();
            Contacts();
            Each("Update");
            Each("LateUpdate");
            foreach (var o in destroyed) Remove(o);
            destroyed.Clear();
        }

        static List<Component> Active() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        static void Each(string message)
        {
            foreach (var c in Active())
                if (c.started && c.gameObject.activeInHierarchy) Send(c, message);
        }

        static void Send(Component c, string message, params object[] args) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

        // Each pair of active colliders that begins to overlap meets once, until they part.
        static void Contacts()
        {
            var colliders = Active().OfType<Collider>().ToList();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        // Enter messages go to any overlapping pair with no Rigidbody needed on
                        // either side, unlike Unity, which needs one on at least one of them;
                        // nothing pushes the two apart either.
                        Meet(a, b, a.isTrigger || b.isTrigger);
                        Meet(b, a, a.isTrigger || b.isTrigger);
                    }
                }
        }

        static void Meet(Collider self, Collider other, bool trigger)
        {
            foreach (var c in self.gameObject.components.ToList())
                if (trigger) Send(c, "OnTriggerEnter", other);
                else Send(c, "OnCollisionEnter", new Collision(other.gameObject));
        }

        static void Remove(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
            o.transform.parent = null;
            objects.Remove(o);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 s here, in Update as in FixedUpdate; in Unity, Update sees the
        /// measured frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { W, A, S, D, Space, Z, Mouse0 }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static float wheel;
        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, with none of the ramping Unity's Input Manager applies
        /// from the axis sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axis) => axis switch
        {
            "Vertical" => Held(KeyCode.W) - Held(KeyCode.S),
            "Horizontal" => Held(KeyCode.D) - Held(KeyCode.A),
            "Mouse ScrollWheel" => wheel,
            _ => throw new ArgumentException("no axis " + axis),
        };

        static float Held(KeyCode key) => GetKey(key) ? 1 : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.running = false;
    }
}
