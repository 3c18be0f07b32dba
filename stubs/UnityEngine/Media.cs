// Plain stand-in for the Unity engine: sound, sprites, animation, UI, scenes and the event system.
// Nothing is played or drawn; each keeps its state for the host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastOneShot;
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = clip != null;
        public void Play(ulong delay) => Play();
        public void Pause() => isPlaying = false;
        public void UnPause() => Play();
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public Image image;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>Set by the host on a click.</summary>
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Registered by the host: what builds each scene's objects.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;
        static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>Removes the scene's objects, prefabs aside, and builds the named scene now.</summary>
        public static void Load(string sceneName)
        {
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.isPrefab).ToList())
                Engine.Remove(go);
            Engine.destroys.Clear();
            Engine.invokes.Clear();
            pending = null;
            active = sceneName;
            scenes[sceneName]();
        }
    }
}
