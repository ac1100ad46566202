/*
 * Stand-in for UnityEngine's object model (not Unity itself): Object with Unity's null test,
 * GameObject with its components, names, activity, Find and SendMessage, Component, Behaviour,
 * MonoBehaviour (Invoke, coroutines) and Transform / RectTransform with a plain hierarchy, and
 * RectTransformUtility's screen-to-rectangle conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
        }
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool asset;
        string objectName;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform), false) { }
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), false)
        {
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool detached)
        {
            objectName = name;
            Attach((Component)Activator.CreateInstance(transformType, true));
            if (!detached) Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public override string name { get { return objectName; } set { objectName = value; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        /// <summary>Part of the scene (not a prefab asset, not destroyed).</summary>
        internal bool InScene
        {
            get
            {
                var t = transform;
                while (t.parentTransform != null) t = t.parentTransform;
                return !t.gameObject.asset && !destroyed;
            }
        }

        /// <summary>Marks a root object as a prefab: it stays out of the scene's lifecycle.</summary>
        public void MakePrefab()
        {
            asset = true;
            Engine.roots.Remove(this);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool parentActive = transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy;
            activeSelfValue = value;
            if (parentActive) Engine.Activation(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // RequireComponent attributes are not honoured, so components a type requires are not
            // added alongside it, as Unity would add them.
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (!c.destroyed && c is T t) found.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, found, includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // Every component gets the message, with no check that the object is active and no
            // error when nothing receives it. Unity sends nothing to an inactive object and, by
            // default, logs an error when no receiver is found.
            foreach (var c in components.ToArray())
            {
                var m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            }
        }

        /// <summary>An active scene object by name, or by a path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.roots)
                    if (root.name == parts[0] && root.activeInHierarchy && !root.destroyed)
                    {
                        var t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var root in Engine.roots.ToArray())
            {
                var found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (var child in go.transform.children)
            {
                var found = FindIn(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && !Engine.loading && go.InScene && go.activeInHierarchy)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invoke(this, methodName, time, repeatRate);
        }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            // The world position is the parent's position plus localPosition, leaving out the
            // parent's rotation and scale, whereas Unity maps localPosition through the parent's
            // full transform.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        /// <summary>
        /// World rotation and eulerAngles read and write localRotation directly, so any parent's
        /// rotation is ignored, unlike Unity, where both are world values that combine every
        /// parent's rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
            // Only the world position is kept across the reparent, whereas Unity also keeps world
            // rotation and scale by adjusting the local values.
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Engine.Activation(gameObject, isActive);
        }

        /// <summary>A child by name, or a path "a/b" below this one; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;

        public Vector2 anchoredPosition
        {
            // anchoredPosition is just localPosition's x and y, ignoring anchors and pivot,
            // whereas Unity measures it from the anchor reference point.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point in the rectangle's own space. With no camera (an overlay canvas)
        /// screen and world agree; else the camera's projection gives the world point.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            // The rectangle's rotation, scale and pivot are ignored and the result is always true,
            // where Unity returns false when the screen ray misses the rectangle's plane.
            localPoint = world - rect.position;
            return true;
        }
    }
}
