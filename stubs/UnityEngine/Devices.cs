// Stand-in for the Unity engine: rendering and audio parts as devices that hold what the scripts set
// (Camera, Renderer, Material, Mesh, MeshFilter, AudioClip, AudioSource); nothing is drawn or played.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class Renderer : Component
    {
        Material current;

        // Like Unity, the first read gives this renderer its own copy of a shared material.
        public Material material
        {
            get
            {
                if (current == null) current = new Material();
                else if (current.owner != this) current = new Material(current);
                current.owner = this;
                return current;
            }
            set { current = value; }
        }
    }

    public class Material : Object
    {
        internal Renderer owner;

        public Material()
        {
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class AudioClip : Object
    {
        float clipLength;

        // For hosts: a blank clip of the given length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float playStart, level = 1f;

        // Kept between 0 and 1, as the engine does.
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }

        // A clip that does not loop stops after its length of game time.
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0f && Time.time - playStart >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }
}
