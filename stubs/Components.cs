/*
 * Stand-in for UnityEngine's built-in components and assets (not Unity itself; nothing is drawn or
 * heard): Camera, Canvas, Light, Material, Texture, Shader, Sprite, ParticleSystem, CanvasGroup,
 * RenderSettings, AudioSource (each play and stop is printed) and AudioClip, and
 * SceneManagement's asynchronous scene load.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy && cam.gameObject.InScene) return cam;
                return null;
            }
        }

        /// <summary>Plain projection: screen and world share coordinates.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Shader : Object { public bool isSupported = true; }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(string name) { this.name = name; }
        public void SetColor(string property, Color color) { colors[property] = color; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public void Play() { }
    }

    public class CanvasGroup : Component { public float alpha = 1f; }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.white;
    }

    public class AudioClip : Object { }

    /// <summary>No sound device here: each play and stop is printed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] play " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : ""));
        }
        public void Stop()
        {
            if (isPlaying) Debug.Log("[audio] stop " + (clip ? clip.name : "nothing"));
            isPlaying = false;
        }
        public void PlayOneShot(AudioClip effect) { Debug.Log("[audio] effect " + (effect ? effect.name : "nothing")); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What builds each scene; the host fills it, as scene files would.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();

        public static void LoadScene(int index)
        {
            Engine.ClearScene();
            Engine.loading = true;
            builders[index]();
            Engine.EndLoad();
        }

        /// <summary>Progress rises over frames to 0.9 and holds there until allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        internal static void Step()
        {
            foreach (var p in pending.ToArray())
            {
                var op = p.Value;
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.02f);
                else if (op.allowSceneActivation)
                {
                    pending.Remove(p);
                    op.progress = 1f;
                    LoadScene(p.Key);
                }
            }
        }
    }
}
