// Stand-in for the game engine's built-in components and assets (cameras, colliders, renderers,
// materials, textures, audio, animation, particles): there is no renderer, mixer or physics here,
// so these hold the state the game's scripts set and read; sounds are printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float depth;
        public float orthographicSize = 1;
        public bool orthographic = true;
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; public Vector3 center; }
    public class MeshCollider : Collider { }

    public class Renderer : Behaviour
    {
        Material instance;
        public Material sharedMaterial;
        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null)); }
            set { instance = value; }
        }
        /// <summary>The renderer's own materials (one here).</summary>
        public Material[] materials { get { return new[] { material }; } }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { offsets.TryGetValue(propertyName, out Vector2 v); return v; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("sound " + (clip != null ? clip.name : name)); }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("sound " + (clip != null ? clip.name : "(none)")); }
    }

    public class AnimationClip : Object { }
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = clip != null; return isPlaying; }
        public void Stop() { isPlaying = false; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    /// <summary>A particle system lives for its duration from its creation (for ever when looping).</summary>
    public class ParticleSystem : Component
    {
        readonly float born = Time.time;
        public float duration = 1;
        public bool loop;
        public bool IsAlive(bool withChildren)
        {
            bool alive = loop || Time.time - born < duration;
            if (!alive && withChildren)
                alive = gameObject.GetComponentsInChildren<ParticleSystem>(true).Any(p => p != this && p.IsAlive(false));
            return alive;
        }
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float energy, startEnergy;
        public Color color;
    }

    /// <summary>Emitted particles live for maxEnergy seconds; reading particles gives a copy.</summary>
    public class ParticleEmitter : Component
    {
        List<Particle> live = new List<Particle>();
        float lastAged;
        public bool emit;
        public float minEnergy = 1, maxEnergy = 1;

        public void Emit(int count)
        {
            Age();
            for (int i = 0; i < count; i++)
                live.Add(new Particle { position = transform.position, energy = maxEnergy, startEnergy = maxEnergy, color = Color.white });
        }
        public int particleCount { get { Age(); return live.Count; } }
        public Particle[] particles
        {
            get { Age(); return live.ToArray(); }
            set { live = value.ToList(); }
        }
        void Age()
        {
            float dt = Time.time - lastAged;
            lastAged = Time.time;
            for (int i = 0; i < live.Count; i++)
            {
                Particle p = live[i];
                p.energy -= dt;
                p.position += p.velocity * dt;
                live[i] = p;
            }
            live.RemoveAll(p => p.energy <= 0);
        }
        public void ClearParticles() { live.Clear(); }
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
        public bool autodestruct;
    }
}
