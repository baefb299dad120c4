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

        /// <summary>
        /// Moves only by velocity each fixed step, with no gravity or collision, unlike Unity,
        /// which pulls a non-kinematic body down by default.
        /// </summary>
        internal void Step()
        {
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class SphereCollider : Collider { }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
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


        /// <summary>
        /// normalizedTime stays where Play put it, unlike Unity, where it advances as the state
        /// plays.
        /// </summary>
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

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never turns false again, unlike Unity, where it ends with the clip.
        /// </summary>
        public void Play() { isPlaying = true; }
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
        public void SetColor(int nameID, Color value) { }
    }

    public class Renderer : Component
    {
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public MainModule main { get { return new MainModule(); } }

        public void Play() { }

        public struct MainModule
        {
            public MinMaxGradient startColor { set { } }
        }

        public struct MinMaxGradient
        {
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(); }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.FindAll<Camera>())
                    if (c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }
}
