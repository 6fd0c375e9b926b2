// Stand-in for the game engine's built-in components and assets (cameras, colliders, renderers,
// materials, textures, audio, animation, particles): there is no renderer, mixer or physics here,
// so these hold the state the game's scripts set and read; sounds are printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Renderer : Behaviour
    {
        Material instance;
        /// <summary>The renderer's own material, made on first use.</summary>
        public Material material
        {
            // A renderer with no material gets a new material with a null shader here, while
            // Unity's getter copies the renderer's shared material.
            get { return instance ?? (instance = new Material((Shader)null)); }
            set { instance = value; }
        }
        /// <summary>The renderer's own materials (one here).</summary>
        public Material[] materials { get { return new[] { material }; } }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, so the result is never null, while Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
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
        public void Play() { Debug.Log("sound " + name); }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("sound " + (clip != null ? clip.name : "(none)")); }
    }

    public class AnimationClip : Object { }
    public class Animation : Behaviour { }

    public struct LayerMask { }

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
        public float energy;
    }

    /// <summary>Emitted particles live for maxEnergy seconds; reading particles gives a copy.</summary>
    public class ParticleEmitter : Component
    {
        List<Particle> live = new List<Particle>();
        float lastAged;
        /// <summary>
        /// Nothing reads this flag here, so an emitter never emits by itself; in Unity a legacy
        /// emitter with emit set emits particles every frame.
        /// </summary>
        public bool emit;
        public float maxEnergy = 1;

        public void Emit(int count)
        {
            Age();
            for (int i = 0; i < count; i++)
                live.Add(new Particle { position = transform.position, energy = maxEnergy });
        }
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
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
    }
}
