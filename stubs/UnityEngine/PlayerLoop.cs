// Stand-in for the Unity engine, which these machines lack: the player loop, physics, input, time and
// random numbers that the scripts of src/ use. The host (the example, or a test) calls Step once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const float Epsilon = 0.001f;
        /// <summary>The objects of the level in play, for the host to read.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<(float due, Object target)> destroys = new List<(float, Object)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// One fixed step and one frame: Start, FixedUpdate, physics, Update, the Invokes and then the
        /// Destroys that fall due, and a level load. Objects created during the step play from the next.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            Input.BeginStep();
            List<GameObject> live = objects.ToList();
            List<MonoBehaviour> behaviours = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            behaviours.ForEach(b => Send(b, "FixedUpdate", enabledOnly: true));
            Simulate(live);
            behaviours.ForEach(b => Send(b, "Update", enabledOnly: true));
            foreach (var call in invokes.Where(c => c.due <= Time.time + Epsilon).OrderBy(c => c.due).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                {
                    Send(call.target, call.method);
                }
            }
            foreach (var doomed in destroys.Where(d => d.due <= Time.time + Epsilon).ToList())
            {
                destroys.Remove(doomed);
                Remove(doomed.target);
            }
            SceneManager.LoadPending();
        }

        /// <summary>Destroys every object of the level.</summary>
        internal static void Clear()
        {
            objects.ToList().ForEach(Remove);
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
        }

        private static void Remove(Object target)
        {
            target.destroyed = true;
            if (target is GameObject gone)
            {
                objects.Remove(gone);
                gone.components.ForEach(c => c.destroyed = true);
            }
            else
            {
                (target as Component).gameObject.components.Remove(target as Component);
            }
        }

        /// <summary>Calls a message by name, private ones included; an exception is logged, as the engine does.</summary>
        private static void Send(MonoBehaviour behaviour, string message, object argument = null, bool enabledOnly = false)
        {
            if (enabledOnly && !behaviour.enabled)
            {
                return;
            }
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Moves each Rigidbody by its velocity (gravity added while useGravity), then sends the enter and
        /// exit messages of the boxes that start or cease to overlap, where one of the two has a Rigidbody.
        /// </summary>
        private static void Simulate(List<GameObject> live)
        {
            foreach (Rigidbody body in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                if (body.useGravity)
                {
                    body.velocity = body.velocity + Physics.gravity * Time.fixedDeltaTime;
                }
                body.transform.Translate(body.velocity * Time.fixedDeltaTime);
            }
            List<BoxCollider> boxes = live.SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Tell(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                        }
                    }
                }
            }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, b, "OnTriggerExit");
                }
            }
            touching = now;
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object argument = message == "OnCollisionEnter" ? new Collision(other.gameObject) : other;
                self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, argument));
            }
        }
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public const float deltaTime = fixedDeltaTime;
        public static int frameCount;

        public static float time => frameCount * fixedDeltaTime;
    }

    /// <summary>Mouse button 0 and the mouse position, which the host sets before a step.</summary>
    public static class Input
    {
        public static bool held;
        public static Vector3 mousePosition;
        private static bool wasHeld, released;

        internal static void BeginStep()
        {
            released = wasHeld && !held;
            wasHeld = held;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }
    }

    /// <summary>The screen's size in pixels, which the host sets.</summary>
    public static class Screen
    {
        public static int width = 1000, height = 2000;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size, centred on its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 gap = transform.position - other.transform.position;
            return Math.Abs(gap.x) * 2 < size.x + other.size.x && Math.Abs(gap.y) * 2 < size.y + other.size.y && Math.Abs(gap.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
