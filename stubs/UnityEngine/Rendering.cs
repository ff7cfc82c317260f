// Stand-in for the Unity engine's camera, screen, renderers, placeholder assets, audio, particles
// and animator. Nothing is drawn or heard: each keeps the state its callers set and read. Not the
// real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// In this stub the screen size is a fixed 1280 by 720 that code may overwrite, while Unity
        /// reports the real window size through read-only properties.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public int cullingMask = -1;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.live.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// This stub always maps as an unrotated orthographic camera, whatever orthographic holds,
        /// while Unity uses the camera's real projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, p.z + position.z);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes of an orthographic camera, normals
        /// pointing inside.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // The near and far planes are fixed at 0.3 and 1000 in front of the camera and
            // rotation is ignored, while Unity takes the camera's own clip distances and
            // orientation.
            Vector3 p = camera.transform.position;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(new Vector3(1, 0, 0), -(p.x - w)), new Plane(new Vector3(-1, 0, 0), p.x + w),
                new Plane(new Vector3(0, 1, 0), -(p.y - h)), new Plane(new Vector3(0, -1, 0), p.y + h),
                new Plane(new Vector3(0, 0, 1), -(p.z + 0.3f)), new Plane(new Vector3(0, 0, -1), p.z + 1000f),
            };
        }
    }

    /// <summary>A named blank placeholder image.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A placeholder sound: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing aloud; it is playing while its clip (or a one-shot) lasts, in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake;
        bool playing, paused;
        float startedAt, pausedAt, oneShotEnd;

        float Now { get { return Time.realtimeSinceStartup; } }

        public bool isPlaying
        {
            get
            {
                if (paused) return false;
                return Now < oneShotEnd || playing && (loop || clip != null && Now - startedAt < clip.length);
            }
        }

        void OnEnable() { if (playOnAwake) Play(); }

        public void Play() { playing = true; paused = false; startedAt = Now; }
        public void Stop() { playing = false; paused = false; oneShotEnd = 0f; }

        public void Pause()
        {
            if (paused || !isPlaying) return;
            paused = true;
            pausedAt = Now;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Now - pausedAt;
            oneShotEnd += Now - pausedAt;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) oneShotEnd = Math.Max(oneShotEnd, Now + oneShot.length);
        }
    }

    /// <summary>Keeps its parameters; an animation event that the host attaches to a trigger is sent
    /// to the animator's object that many seconds after the trigger fires.</summary>
    public class Animator : Behaviour
    {
        public class AnimationEvent
        {
            public string trigger;
            public string method;
            public float delay;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(string trigger, string method, float delay)
        {
            events.Add(new AnimationEvent { trigger = trigger, method = method, delay = delay });
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (!enabled || !gameObject.activeInHierarchy) return;
            foreach (AnimationEvent e in events.Where(e => e.trigger == name))
                Engine.Schedule(e.delay, -1f, this, () => { if (gameObject.activeInHierarchy) gameObject.SendMessage(e.method); });
        }
    }

    public static class LayerMask
    {
        internal static readonly string[] names = new string[32];

        static LayerMask() { Reset(); }

        internal static void Reset()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        /// <summary>Names a user layer, as the project's settings do.</summary>
        public static void SetLayerName(int layer, string layerName) { names[layer] = layerName; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
