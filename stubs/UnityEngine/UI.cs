// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.Events): Text, Image, Slider and Toggle
// as data holders; a Slider or Toggle whose value changes calls its listeners, and the listeners
// set on a prefab follow it into its copies, as inspector wiring does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0> : IRemap
    {
        readonly List<KeyValuePair<Object, string>> mPersistent = new List<KeyValuePair<Object, string>>();

        /// <summary>A call to a script's method by name, as the inspector sets one up.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            mPersistent.Add(new KeyValuePair<Object, string>(target, methodName));
        }

        public void Invoke(T0 arg)
        {
            foreach (KeyValuePair<Object, string> call in mPersistent)
                if (call.Key is MonoBehaviour mb && mb) Engine.Call(mb, call.Value, null);
        }

        object IRemap.Remap(Dictionary<Object, Object> map)
        {
            UnityEvent<T0> copy = new UnityEvent<T0>();
            foreach (KeyValuePair<Object, string> call in mPersistent)
                copy.mPersistent.Add(new KeyValuePair<Object, string>((Object)Engine.Remap(call.Key, map), call.Value));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        [NonSerialized] Material mMaterial;
        [NonSerialized] CanvasRenderer mCanvasRenderer;

        public Material material
        {
            get { return mMaterial ?? (mMaterial = new Material(Shader.Find("UI/Default"))); }
            set { mMaterial = value; }
        }

        public CanvasRenderer canvasRenderer => mCanvasRenderer ?? (mCanvasRenderer = new CanvasRenderer());

        /// <summary>No frames are drawn, so the alpha is at its target at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        [SerializeField] float mValue;

        public float value
        {
            get { return mValue; }
            set
            {
                float v = Mathf.Clamp(value, 0f, 1f);
                if (v == mValue) return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        [SerializeField] bool mbOn = true;

        public bool isOn
        {
            get { return mbOn; }
            set
            {
                if (value == mbOn) return;
                mbOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
