// Stands in for Unity's API for this project: animators, audio, renderers, materials and sprites.
// Nothing is drawn and no sound is played; the state the scripts set is kept and can be read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps bool, float and trigger parameters; a trigger reads true until it is reset. It plays
    /// no clips.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool b && b;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float f ? f : 0f;

        public void SetTrigger(string name) => parameters[name] = true;

        public void ResetTrigger(string name) => parameters[name] = false;
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps the clip, pitch and volume and whether it plays; it makes no sound.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool isEnabled = true;
        private Material ownMaterial;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// This renderer's own material instance.
        /// </summary>
        public Material material => ownMaterial ??= new Material();
    }

    public sealed class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero;
    }

    public sealed class Sprite : Object
    {
    }
}
