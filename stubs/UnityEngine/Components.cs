// Stand-in for Unity's physics, animation, audio and rendering types (data only: nothing is simulated or drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        // As Unity does for a non-kinematic body, the move is at once.
        public void MovePosition(Vector3 position) { transform.position = position; }

        internal void Step()
        {
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();


        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            layers[layer < 0 ? 0 : layer] = new AnimatorStateInfo { state = stateName, normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layers.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : new AnimatorStateInfo();
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        // Every clip this source started, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            played.Add(clip);
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Font : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
    }

    public sealed class MaterialPropertyBlock
    {
        public readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        // The last block set, copied as Unity copies it.
        [NonSerialized] public MaterialPropertyBlock propertyBlock;

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            propertyBlock = new MaterialPropertyBlock();
            foreach (KeyValuePair<int, Color> c in properties.colors)
                propertyBlock.colors[c.Key] = c.Value;
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(system.startColor); }
                set { system.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.FindAll<Camera>())
                    if (c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }
}
