// Stand-in of the Unity engine: the player loop that the host drives, one step at a time (one fixed
// step and one frame), with the scenes it registers and the contacts it reports. Not part of the
// engine's script API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A touch between two objects, reported by the host; the engine sends its messages.</summary>
    public class Contact
    {
        public GameObject A, B;
        public bool Trigger, Once, Ending;
        internal bool started;
    }

    public static class Engine
    {
        /// <summary>Each builds the objects of the scene of its index.</summary>
        public static readonly List<Action> Scenes = new List<Action>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly List<Contact> Contacts = new List<Contact>();
        public static readonly List<string> Drawn = new List<string>();
        public static string Typed = "";
        public static bool Quitting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static int level, pendingLevel = -1;
        internal static float time;

        /// <summary>Starts afresh with the scene of that index.</summary>
        public static void Start(int scene)
        {
            objects.Clear();
            destroying.Clear();
            Keys.Clear();
            Drawn.Clear();
            Typed = "";
            Quitting = false;
            time = 0;
            pendingLevel = -1;
            Random.generator = new System.Random(1);
            Screen.showCursor = true;
            Load(scene);
        }

        /// <summary>Keeps an object out of the scene, to be instantiated.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
        }

        public static void Touch(GameObject a, GameObject b, bool trigger, bool once = false)
        {
            if (!Contacts.Any(c => c.A == a && c.B == b && c.Trigger == trigger && !c.Ending))
                Contacts.Add(new Contact { A = a, B = b, Trigger = trigger, Once = once });
        }

        public static void Step()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Scripts().Where(s => !s.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour s in fresh)
                {
                    s.started = true;
                    Send(s, "Start");
                }
            }
            Call("FixedUpdate");
            Physics();
            Call("Update");
            Drawn.Clear();
            Call("OnGUI");

            foreach (Object o in destroying)
            {
                if (o is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    g.Kill();
                }
                o.destroyed = true;
            }
            destroying.Clear();
            objects.RemoveAll(g => g.destroyed);
            time += Time.fixedDeltaTime;

            if (pendingLevel >= 0)
            {
                int next = pendingLevel;
                pendingLevel = -1;
                Load(next);
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
        static void Load(int scene)
        {
            foreach (GameObject g in objects.Where(g => !g.Kept)) g.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            Contacts.Clear();
            level = scene;
            Scenes[scene]();
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();

        static void Call(string message)
        {
            foreach (MonoBehaviour s in Scripts())
            {
                if (s.enabled) Send(s, message);
            }
        }

        /// <summary>Calls the script's method of that name, private or not, as the engine does.</summary>
        static void Send(Component script, string message, object argument = null)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Gravity and constant forces act on velocity, velocity on position; a body resting
        /// on something is held there until it is pushed upward, which ends the contact; a hit holds nothing.</summary>
        static void Physics()
        {
            foreach (Rigidbody body in objects.Select(g => g.GetComponent<Rigidbody>()).Where(b => !(b is null)).ToList())
            {
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
                ConstantForce constant = body.constantForce;
                if (constant && constant.enabled) body.velocity += constant.force / body.mass * Time.fixedDeltaTime;

                List<Contact> resting = Contacts.Where(c => !c.Trigger && !c.Once && !c.Ending && (c.A.transform.Within(body.transform) || c.B.transform.Within(body.transform))).ToList();
                if (resting.Count > 0)
                {
                    if (body.velocity.y > 0 && resting.All(c => c.started)) resting.ForEach(c => c.Ending = true);
                    else body.velocity = Vector3.zero;
                }
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }

            foreach (Contact c in Contacts.ToList())
            {
                string phase = c.Ending ? "Exit" : c.started ? "Stay" : "Enter";
                if (!c.Trigger || phase != "Stay")
                {
                    Message(c.A, c.B, c.Trigger, phase);
                    Message(c.B, c.A, c.Trigger, phase);
                }
                if (c.Ending) Contacts.Remove(c);
                c.started = true;
                c.Ending |= c.Once;
            }
        }

        static void Message(GameObject to, GameObject other, bool trigger, string phase)
        {
            object argument = trigger ? new Collider { gameObject = other } : new Collision { gameObject = other };
            foreach (MonoBehaviour s in to.GetComponents<MonoBehaviour>())
                Send(s, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
        }
    }
}
