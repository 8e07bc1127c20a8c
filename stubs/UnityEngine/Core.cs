// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): a plain tree of objects and components. A destroyed object compares
// equal to null, as in Unity. Engine runs the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: adding a script adds no required component here, while Unity adds
        /// it.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int sNextId;
        internal readonly int mId = ++sNextId;
        internal bool mbDestroyed;
        string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mbDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && mbDestroyed);
        public override int GetHashCode() => mId;
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj) => Engine.Keep(obj);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, t => { t.position = position; t.rotation = rotation; });

    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mbActive = true;
        internal bool mbKeep;

        /// <summary>
        /// Any string can be set as a tag here; Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
            Engine.Register(this);
        }

        public Transform transform => (Transform)mComponents[0];
        public GameObject gameObject => this;
        public bool activeSelf => mbActive;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.mParent)
                    if (!t.gameObject.mbActive) return false;
                return true;
            }
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
        }

        public void SetActive(bool value)
        {
            if (mbActive == value) return;
            bool before = activeInHierarchy;
            mbActive = value;
            if (before != activeInHierarchy) Engine.HierarchyChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (!c.mbDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (!c.mbDestroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mbDestroyed) received |= Engine.Call(mb, methodName, null);
            if (!received) Debug.LogError(string.Format("SendMessage {0} has no receiver on {1}!", methodName, name));
        }

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name)
        {
            // Matches whole names only: a path with '/' finds nothing here, while Unity's Find
            // follows such a path through the hierarchy.
            foreach (GameObject go in Engine.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public bool CompareTag(string t) => mGameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        internal bool mbEnabled = true;

        public bool enabled
        {
            get { return mbEnabled; }
            set
            {
                if (mbEnabled == value) return;
                mbEnabled = value;
                if (this is MonoBehaviour mb && mGameObject.activeInHierarchy && mb.mbAwoken)
                {
                    if (value) Engine.Enable(mb);
                    else Engine.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mbAwoken;
        internal bool mbStarted;
        internal bool mbLive;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Transform parent { get { return mParent; } set { SetParent(value, true); } }

        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool before = gameObject.activeInHierarchy;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = newParent;
            if (newParent != null) newParent.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (before != gameObject.activeInHierarchy) Engine.HierarchyChanged(gameObject, !before);
        }

        /// <summary>
        /// Root objects always give 0 and SetSiblingIndex leaves them unchanged here, while Unity
        /// orders root objects too.
        /// </summary>
        public int GetSiblingIndex() => mParent == null ? 0 : mParent.mChildren.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Mathf.Clamp(index, 0, mParent.mChildren.Count), this);
        }

        public Transform Find(string childName)
        {
            // Only direct children with an exact name match; Unity's Transform.Find also follows a
            // path such as "a/b".
            foreach (Transform child in mChildren)
                if (child.name == childName) return child;
            return null;
        }
    }

    /// <summary>Every object here carries a RectTransform, as a UI object would.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
