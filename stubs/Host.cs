// Plain stand-in for the Unity engine's player loop (not the engine), and the host's side that
// example/ and the tests use in the engine's place: scenes in build order, frames, typed input and
// a list of what the last frame showed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
            public int frame;
            public bool endOfFrame;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double at)> doomed = new List<(Object, double)>();
        static readonly List<string> drawn = new List<string>();
        static double now;
        static int frame;
        static bool clickTaken;
        internal static int? level;

        /// <summary>The scene builders in build order; Application.LoadLevel(n) runs the n-th.</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        /// <summary>Set once Application.Quit is called.</summary>
        public static bool Quit;

        /// <summary>Clears the scene and builds scene n of Scenes.</summary>
        public static void Load(int n)
        {
            foreach (GameObject g in roots.ToList()) Destroyed(g);
            level = null;
            Console.WriteLine("level: " + n);
            Scenes[n]();
        }

        /// <summary>Keeps a built object out of the scene, as a prefab that scripts instantiate.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            roots.Remove(prefab);
            prefab.prefab = true;
            return prefab;
        }

        public static void Run(float seconds)
        {
            // Unlike the engine's real-time loop, seconds become whole 0.02 s frames: 1 s runs 50
            // frames, and a wait under 0.01 s runs none.
            for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame();
        }

        public static void Key(KeyCode key, bool down)
        {
            (down ? Input.down : Input.up).Add(key);
            Frame();
        }

        public static void Axis(string name, float value)
        {
            Input.axes[name] = value;
            Frame();
        }

        /// <summary>Moves the mouse to GUI point (x, y), origin top-left; presses or releases the button if one is given.</summary>
        public static void Mouse(float x, float y, bool? button = null)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0);
            Input.mouseDown = button == true;
            Input.mouseUp = button == false;
            Frame();
        }

        public static void Click(float x, float y)
        {
            Mouse(x, y, true);
            Mouse(x, y, false);
        }

        /// <summary>What the last frame showed: GUI controls, GUI texts, and objects with a renderer, collider or sound.</summary>
        public static string Show()
        {
            var list = new StringBuilder();
            foreach (string d in drawn) list.AppendLine(d);
            foreach (GUIText t in Active<GUIText>()) list.AppendLine($"text {t.name}: {t.text.Replace("\n", " / ")}");
            Camera camera = Camera.main;
            foreach (GameObject g in Objects())
            {
                Collider c = g.GetComponent<Collider>();
                if (!g.renderer && !c && !g.audio) continue;
                list.Append($"object {g.name} at {g.transform.localPosition} turned {g.transform.localEulerAngles}");
                Vector3 p = c && camera ? camera.WorldToScreenPoint(c.transform.TransformPoint(c.center)) : default;
                if (p.z > 0) list.Append(FormattableString.Invariant($" point ({p.x:0}, {Screen.height - p.y:0})"));
                list.AppendLine(g.audio && !g.audio.enabled ? " sound off" : "");
            }
            return list.ToString();
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, Invokes, coroutines, OnGUI, end of frame.</summary>
        public static void Frame()
        {
            for (List<MonoBehaviour> fresh; (fresh = Scripts().Where(s => !s.started).ToList()).Count > 0;)
                foreach (MonoBehaviour s in fresh)
                {
                    s.started = true;
                    Call(s, "Start");
                }
            // FixedUpdate runs exactly once a frame here, where the engine runs it zero or more
            // times per frame on its own fixed timestep.
            foreach (MonoBehaviour s in Scripts()) Call(s, "FixedUpdate");
            // Bodies move only by their velocity, with no gravity, drag or collision response as
            // in Unity; touching only sends OnCollisionEnter when boxes start to overlap.
            foreach (Rigidbody body in Active<Rigidbody>()) Move(body);
            foreach (MonoBehaviour s in Scripts()) Call(s, "Update");
            foreach (var due in invokes.Where(i => now >= i.at - 1e-6).ToList())
            {
                invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method);
            }
            foreach (Routine r in routines.Where(r => !r.endOfFrame && r.frame < frame && now >= r.at - 1e-6).ToList()) Step(r);
            drawn.Clear();
            clickTaken = false;
            // OnGUI is called once a frame, whereas the engine calls it once per GUI event, at
            // least once for layout and once for repaint.
            foreach (MonoBehaviour s in Scripts()) Call(s, "OnGUI");
            foreach (Routine r in routines.Where(r => r.endOfFrame).ToList()) Step(r);
            foreach (var due in doomed.Where(d => now >= d.at - 1e-6).ToList())
            {
                doomed.Remove(due);
                Destroyed(due.target);
            }
            if (level is int n)
            {
                level = null;
                Load(n);
            }
            Input.down.Clear();
            Input.up.Clear();
            Input.mouseDown = Input.mouseUp = false;
            now += Time.deltaTime;
            frame++;
        }

        internal static IEnumerable<GameObject> Objects() => roots.ToList().Where(g => g.activeSelf).SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().Where(c => c.gameObject.activeSelf).SelectMany(c => Tree(c.gameObject)));

        internal static List<T> Active<T>() => Objects().SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts() => Active<MonoBehaviour>().Where(s => s.enabled).ToList();

        static void Call(MonoBehaviour script, string method)
        {
            MethodInfo m = script.GetType().GetMethod(method, Methods);
            if (m != null) Call(script, m, null);
        }

        // A script's exception is printed and the frame goes on, as the engine logs it.
        static void Call(MonoBehaviour script, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(script, routine);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name} in {script.GetType().Name}.{method.Name}: {e.InnerException.Message}");
            }
        }

        /// <summary>Calls the method on every script of the object, and of its active children when broadcast.</summary>
        internal static void Send(GameObject target, string method, object value, bool broadcast)
        {
            foreach (MonoBehaviour s in target.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = s.GetType().GetMethod(method, Methods);
                if (m == null) continue;
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && !parameters[0].ParameterType.IsInstanceOfType(value))
                    Console.WriteLine($"Failed to call function {method} of class {s.GetType().Name}: a {value?.GetType().Name} does not fit its {parameters[0].ParameterType.Name} parameter");
                else Call(s, m, new[] { value });
            }
            if (broadcast)
                foreach (Transform child in target.transform.children.ToList())
                    if (child.gameObject.activeSelf) Send(child.gameObject, method, value, true);
        }

        static void Move(Rigidbody body)
        {
            body.transform.position += body.velocity * Time.deltaTime;
            Collider mine = body.GetComponent<Collider>();
            if (!mine) return;
            foreach (Collider other in Active<Collider>().Where(c => c != mine))
                if (!mine.Overlaps(other)) body.touching.Remove(other);
                else if (body.touching.Add(other))
                {
                    // The Collision handed over carries only the other object, without Unity's
                    // contact points or relative velocity.
                    Send(body.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject }, false);
                    Send(other.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject }, false);
                }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        static void Step(Routine r)
        {
            try
            {
                if (!r.owner || !r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Console.WriteLine($"{e.GetType().Name} in {r.owner.GetType().Name} coroutine: {e.Message}");
                return;
            }
            r.frame = frame;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.at = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, now + time));

        internal static void Destroy(Object target, float delay) => doomed.Add((target, now + delay));

        static void Destroyed(Object target)
        {
            target.destroyed = true;
            if (!(target is GameObject g)) return;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) Destroyed(child.gameObject);
            if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
            roots.Remove(g);
        }

        internal static bool Draw(string kind, string label, Rect position, bool control)
        {
            drawn.Add($"{kind} \"{label}\" {position}");
            Vector3 m = Input.mousePosition;
            if (!control || !Input.mouseUp || clickTaken || !position.Contains(m.x, Screen.height - m.y)) return false;
            return clickTaken = true;
        }
    }
}
