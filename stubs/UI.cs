/*
 * Stand-in for UnityEngine.UI, UnityEngine.Events and TextMeshPro (not the real packages; nothing
 * is drawn): Graphic with its colour, Text, Image, Button with an onClick that holds the scene's
 * persistent calls (target, method, optional argument), and TMPro.TextMeshPro.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        class Call { public Object target; public string method; public object argument; }

        readonly List<Call> calls = new List<Call>();

        /// <summary>A call as the scene file holds it: target, method name and an optional
        /// string, int or bool argument.</summary>
        public void AddPersistent(Object target, string method, object argument = null)
        {
            calls.Add(new Call { target = target, method = method, argument = argument });
        }

        public void Invoke()
        {
            foreach (var c in calls.ToArray())
            {
                if (!c.target) continue;
                int count = c.argument == null ? 0 : 1;
                var m = Engine.FindMethod(c.target.GetType(), c.method, count);
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.method);
                m.Invoke(c.target, count == 0 ? new object[0] : new[] { c.argument });
            }
        }

        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in calls)
                copy.calls.Add(new Call { target = (Object)Engine.Remap(c.target, map), method = c.method, argument = c.argument });
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.UI.Graphic
    {
        public string text = string.Empty;
    }
}
