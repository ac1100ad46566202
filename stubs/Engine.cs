/*
 * Stand-in for the Unity engine's player loop (not Unity itself): it holds the scene's root
 * objects, runs the lifecycle in Unity's order (Awake and OnEnable on activation, Start once before
 * the first Update, Update every frame, Invoke, coroutines, tweens, Destroy at the end of the
 * frame) and copies objects for Instantiate. The host calls Frame once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool loading;
        public static bool QuitRequested { get; set; }

        class Invocation { public MonoBehaviour target; public string method; public float left; public float repeat; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wait; }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;

            var live = components.ToArray();
            foreach (var c in live)
                if (c is MonoBehaviour mb && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var c in live)
                if (c is MonoBehaviour mb && mb.started && Runs(mb))
                    Send(mb, "Update");

            foreach (var inv in invokes.ToArray())
            {
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                inv.left -= Time.deltaTime;
                if (inv.left > 0) continue;
                if (inv.repeat > 0) inv.left += inv.repeat; else invokes.Remove(inv);
                Send(inv.target, inv.method);
            }

            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                r.wait -= Time.deltaTime;
                if (r.wait <= 0) Advance(r);
            }

            DG.Tweening.DOTween.Step(Time.deltaTime, dt);

            var actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var a in actions) a();

            UnityEngine.SceneManagement.SceneManager.Step();

            for (int i = destroyQueue.Count - 1; i >= 0; i--)
            {
                var entry = destroyQueue[i];
                float left = entry.Key - Time.deltaTime;
                if (left > 0) { destroyQueue[i] = new KeyValuePair<float, Object>(left, entry.Value); continue; }
                destroyQueue.RemoveAt(i);
                DestroyNow(entry.Value);
            }
            Input.EndFrame();
        }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>The app leaves (true) or comes back (false): OnApplicationPause to active scripts.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && Runs(mb)) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Queues an action for the start of the next frame's late phase.</summary>
        public static void OnNextFrame(Action action) { nextFrame.Add(action); }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        internal static void Send(Component target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method, args.Length);
            // A missing method is skipped silently, which for an Invoke target differs from Unity,
            // where Invoke logs an error. A message method that returns IEnumerator, such as a
            // coroutine Start, only returns an enumerator that is thrown away, so its body never
            // runs, whereas Unity starts it as a coroutine.
            if (m != null) m.Invoke(target, args);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (!loading && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
        }

        /// <summary>Awake and OnEnable (or OnDisable) down the active part of a tree.</summary>
        internal static void Activation(GameObject go, bool active)
        {
            if (loading || !go.InScene) return;
            foreach (var c in go.components.ToArray())
            {
                if (active) Wake(c);
                else if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activation(child.gameObject, active);
        }

        /// <summary>Ends a scene load: every active object wakes, depth first in creation order.</summary>
        internal static void EndLoad()
        {
            loading = false;
            foreach (var root in roots.ToArray())
                if (root.activeSelf && root.InScene) Activation(root, true);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, left = delay, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            // Only WaitForSeconds delays a routine. Any other yielded value, including a nested
            // IEnumerator or a Coroutine, resumes it on the next frame, whereas Unity runs a
            // yielded enumerator or coroutine to its end before resuming.
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            destroyQueue.Add(new KeyValuePair<float, Object>(delay, obj));
        }

        static void DestroyNow(Object obj)
        {
            // No OnDestroy message is sent for a destroyed object or component, here or through
            // ClearScene, whereas Unity calls OnDestroy on each awoken MonoBehaviour it destroys.
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activation(go, false);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                c.gameObject.components.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; components.Remove(c); }
            invokes.RemoveAll(i => i.target.destroyed);
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Destroys every scene object.</summary>
        internal static void ClearScene()
        {
            foreach (var root in roots.ToArray()) DestroyNow(root);
            invokes.Clear();
            routines.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            DG.Tweening.DOTween.KillAll();
        }

        /// <summary>Instantiate: a deep copy whose references into the original point at the copies.</summary>
        internal static Object Clone(Object original, Action<GameObject> beforeWake = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.asset = false;
            roots.Add(copy);
            beforeWake?.Invoke(copy);
            if (copy.activeSelf && copy.InScene) Activation(copy, true);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType(), true);
            go.activeSelfValue = source.activeSelf;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) nl.Add(Remap(item, map));
                    return nl;
                case Events.UnityEvent e: return e.Copy(map);
                // Strings, structs and plain class instances pass through unchanged, so a field
                // holding a [Serializable] class object is shared by the original and the copy,
                // whereas Unity's Instantiate gives the copy its own deserialized object.
                default: return value;
            }
        }
    }
}
