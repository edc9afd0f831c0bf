// A stand-in for the Unity engine's frame, not the engine itself: the scene, and the calls that Unity
// makes to the scripts each frame. Whoever runs the game (the start, the tests) steps the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void NewScene()
        {
            objects.Clear();
            started.Clear();
            touching.Clear();
        }

        /// <summary>One frame: Start where not yet started, FixedUpdate, contacts, then Update.</summary>
        public static void Step(params KeyCode[] keys)
        {
            Input.down = new HashSet<KeyCode>(keys);
            foreach (MonoBehaviour script in Scripts(objects))
                if (started.Add(script))
                    Send(script, "Start");
            foreach (MonoBehaviour script in Scripts(objects))
                Send(script, "FixedUpdate");
            Contacts();
            foreach (MonoBehaviour script in Scripts(objects).Where(started.Contains))
                Send(script, "Update");
        }

        internal static List<GameObject> Children(GameObject parent) => objects.Where(o => o.transform.parent == parent.transform).ToList();

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> owners) => owners.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Sends OnCollisionEnter, or OnTriggerEnter where either is a trigger, once when two boxes come to overlap.</summary>
        static void Contacts()
        {
            List<Collider> colliders = objects.SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerEnter", b);
                        Message(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Message(a, "OnCollisionEnter", new Collision(b));
                        Message(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 apart = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
            return Math.Abs(apart.x) < reach.x && Math.Abs(apart.y) < reach.y && Math.Abs(apart.z) < reach.z;
        }

        static void Message(Collider receiver, string method, object argument)
        {
            foreach (MonoBehaviour script in Scripts(new[] { receiver.gameObject }))
                Send(script, method, argument);
        }

        /// <summary>Unity calls these by name, private ones included.</summary>
        static void Send(MonoBehaviour script, string method, params object[] arguments) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
    }
}
