// Stand-in for Unity's MonoBehaviour (coroutines, Invoke), yield instructions and the Animator, AudioSource, Camera and SpriteRenderer components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool enabledCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, methodName);

        public void Invoke(string methodName, float time) => EngineHost.AddTimer(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddTimer(this, methodName, time, repeatRate);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double waitUntil;
        internal object waitFor;
        internal int steppedFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// A pending scene load; it completes at the end of a later frame once allowSceneActivation is true.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int frame;
        internal bool done;

        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>
    /// Keeps its parameters; a trigger bound by the host calls a method on the animator's object.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        internal List<KeyValuePair<int, string>> bindings = new List<KeyValuePair<int, string>>();

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        /// <summary>
        /// In Unity, a trigger only sets a parameter for the controller's transitions to consume.
        /// This stub instead calls, at once, every method bound to the id on each component of the
        /// object that has a method of that name. The trigger is never cleared.
        /// </summary>
        public void SetTrigger(int id)
        {
            _triggers.Add(id);
            foreach (var binding in bindings.Where(b => b.Key == id).ToList())
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    if (EngineHost.FindMethod(component.GetType(), binding.Value) != null)
                    {
                        EngineHost.Call(component, binding.Value);
                    }
                }
            }
        }

        public void SetFloat(int id, float value) => _floats[id] = value;
        public void SetBool(int id, bool value) => _bools[id] = value;
        public float GetFloat(int id) => _floats.TryGetValue(id, out float value) ? value : 0f;
        public bool GetBool(int id) => _bools.TryGetValue(id, out bool value) && value;

        /// <summary>Whether SetTrigger(id) has been called on this animator.</summary>
        public bool WasTriggered(int id) => _triggers.Contains(id);
    }

    /// <summary>
    /// Plays nothing; keeps its settings and whether a clip is playing by the clip's length.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private double _end;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying => _playing && (loop && clip != null || Time.now < _end);

        public void Play()
        {
            _playing = clip != null;
            _end = Time.now + (clip != null ? clip.length : 0f);
        }

        public void Stop() => _playing = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                _playing = true;
                _end = Math.Max(_end, Time.now + clip.length);
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first running camera whose object is tagged MainCamera.</summary>
        public static Camera main
        {
            get { return EngineHost.LiveObjects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// Unlike Unity's version, this ignores the camera's rotation and projection mode and
        /// always maps as an unrotated orthographic camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            float half = Screen.height / 2f;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) / half * orthographicSize,
                camera.y + (position.y - half) / half * orthographicSize, camera.z + position.z);
        }
    }

    public class Renderer : Component
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
