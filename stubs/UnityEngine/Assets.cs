// Stand-in for Unity's assets and renderers (Texture2D, Sprite, Shader, Material, AudioClip,
// Renderer, SpriteRenderer, LineRenderer, AudioSource, Canvas, Rigidbody): data holders only,
// nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Clamp;
    }

    public class Texture2D : Texture
    {
        readonly Color[] mPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            mPixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { mPixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class Shader : Object
    {
        /// <summary>The shaders a build of this game holds.</summary>
        static readonly string[] BUILT_IN = { "Standard", "Sprites/Default", "UI/Default" };
        static readonly Dictionary<string, int> sIds = new Dictionary<string, int>();

        public static Shader Find(string name) =>
            Array.IndexOf(BUILT_IN, name) >= 0 ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!sIds.TryGetValue(name, out int id)) sIds[name] = id = sIds.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> mFloats = new Dictionary<int, float>();

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            name = source.name;
        }

        public void SetFloat(int nameID, float value) { mFloats[nameID] = value; }
        public float GetFloat(int nameID) => mFloats.TryGetValue(nameID, out float v) ? v : 0f;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] Material mInstance;

        /// <summary>This renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (mInstance == null) mInstance = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
                return mInstance;
            }
            set { mInstance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[2];

        public int positionCount
        {
            get { return mPositions.Length; }
            set { Array.Resize(ref mPositions, value); }
        }

        public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag, which stays true until Stop even for a clip that does not loop,
        /// and PlayOneShot does nothing; in Unity isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Canvas : Behaviour { }

    public class CanvasRenderer
    {
        float mAlpha = 1f;
        public void SetAlpha(float alpha) { mAlpha = alpha; }
        public float GetAlpha() => mAlpha;
    }

    /// <summary>A 3D body: only the spin that ExampleWheelController gives it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        /// <summary>
        /// Mass and inertia are ignored, so Force acts like Acceleration and Impulse like
        /// VelocityChange; nothing here slows the spin or turns the transform, unlike Unity's
        /// physics with its angular drag.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Vector3 change = transform.rotation * torque;
            if (mode == ForceMode.Acceleration || mode == ForceMode.Force) change *= Time.fixedDeltaTime;
            angularVelocity += change;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }
}
