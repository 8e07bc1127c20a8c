// Stand-in for Unity's player loop: the host calls Engine.Step for each frame (a fixed step of
// Time.deltaTime). A frame runs Start, FixedUpdate, the 2D physics, Update, coroutines, Invoke
// calls and tweens, then the destroys and scene loads that fell due. Scenes are builders that the
// host registers by name; a load destroys every root object not kept with DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's coroutine types and player loop. Engine keeps every object, script,
    /// routine, Invoke call and timed destroy in static lists that Reset clears and Step walks in a
    /// fixed order. It finds script messages by reflection, caches what it finds, and times
    /// everything against a clock that grows by STEP each frame.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal int mReadyFrame;
        internal float mResumeAt;
        internal Coroutine mWaitFor;
        internal bool mbDone;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string mScene;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Engine
    {
        /// <summary>Seconds per frame, for Time.deltaTime and Time.fixedDeltaTime.</summary>
        public const float STEP = 0.02f;

        class InvokeEntry
        {
            public MonoBehaviour mb;
            public string method;
            public float at;
            public float repeat;
        }

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sRoutines = new List<Coroutine>();
        static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> sPending;
        static string sPendingScene;
        static AsyncOperation sAsync;

        public static int frameCount { get; private set; }
        public static bool quit { get; internal set; }
        /// <summary>The scene loaded last.</summary>
        public static string sceneName { get; private set; }
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static int errorCount { get; internal set; }

        // ---------------------------------------------------------------- host side

        public static void RegisterScene(string name, Action builder) { sScenes[name] = builder; }

        /// <summary>Ends every object, routine and tween, and starts time again from zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray())
                if (!go.mbDestroyed && go.transform.mParent == null) DestroyNow(go);
            sObjects.Clear();
            sBehaviours.Clear();
            sRoutines.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            sPendingScene = null;
            sAsync = null;
            sceneName = null;
            frameCount = 0;
            Time.time = 0f;
            quit = false;
            errorCount = 0;
            Input.Reset();
            Physics2D.Reset();
            LeanTween.Reset();
            Social.Active = new SocialPlatforms.Local();
        }

        public static void Step()
        {
            frameCount++;
            Time.time = frameCount * STEP;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (mb.mbLive && !mb.mbStarted && !mb.mbDestroyed)
                {
                    mb.mbStarted = true;
                    Call(mb, "Start", null);
                }
            }
            // FixedUpdate and the physics step run exactly once per frame here. Unity runs them
            // zero or more times per frame to keep up with fixed time.
            Send("FixedUpdate");
            Physics2D.Step(STEP);
            Send("Update");
            RunCoroutines();
            RunInvokes();
            LeanTween.Update(STEP);
            Send("LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / STEP);
            for (int i = 0; i < frames && !quit; i++) Step();
        }

        /// <summary>Live objects, in the order they were made.</summary>
        public static List<GameObject> Objects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in sObjects)
                if (!go.mbDestroyed) list.Add(go);
            return list;
        }

        // ---------------------------------------------------------------- messages

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (mb.mbLive && mb.mbStarted && !mb.mbDestroyed) Call(mb, message, null);
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            var key = (type, name, count);
            if (sMethods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == count)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            sMethods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, private ones too; false when it has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args == null ? 0 : args.Length);
            if (m == null && args != null)
            {
                m = Find(mb.GetType(), name, 0);
                args = null;
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Register(GameObject go) { sObjects.Add(go); }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            sBehaviours.Add(mb);
            if (sPending != null) sPending.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Activate(new List<MonoBehaviour> { mb });
        }

        /// <summary>Awake for all of them first, then OnEnable.</summary>
        static void Activate(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.mbDestroyed && !mb.mbAwoken && mb.gameObject.activeInHierarchy)
                {
                    mb.mbAwoken = true;
                    Call(mb, "Awake", null);
                }
            }
            foreach (MonoBehaviour mb in list)
                if (!mb.mbDestroyed && mb.mbAwoken && mb.mbEnabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.mbLive) return;
            mb.mbLive = true;
            Call(mb, "OnEnable", null);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.mbLive) return;
            mb.mbLive = false;
            Call(mb, "OnDisable", null);
        }

        static void Subtree(Transform t, List<MonoBehaviour> list, bool root)
        {
            if (!root && !t.gameObject.mbActive) return;
            foreach (Component c in t.gameObject.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mbDestroyed) list.Add(mb);
            foreach (Transform child in t.mChildren.ToArray()) Subtree(child, list, false);
        }

        internal static void HierarchyChanged(GameObject go, bool nowActive)
        {
            if (sPending != null) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Subtree(go.transform, list, true);
            if (nowActive)
            {
                Activate(list);
                return;
            }
            foreach (MonoBehaviour mb in list)
            {
                Disable(mb);
                StopCoroutines(mb);
            }
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine c = new Coroutine { mOwner = mb, mRoutine = routine };
            Advance(c);
            if (!c.mbDone) sRoutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.mRoutine.MoveNext())
                {
                    c.mbDone = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.mbDone = true;
                Debug.LogException(e);
                return;
            }
            object y = c.mRoutine.Current;
            c.mReadyFrame = frameCount + 1;
            c.mResumeAt = y is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
            c.mWaitFor = y as Coroutine;
            if (y is IEnumerator nested) c.mWaitFor = StartCoroutine(c.mOwner, nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in sRoutines.ToArray())
            {
                if (!c.mbDone && (c.mOwner.mbDestroyed || !c.mOwner.gameObject.activeInHierarchy)) c.mbDone = true;
                if (c.mbDone) continue;
                bool ready = frameCount >= c.mReadyFrame && Time.time + 1e-4f >= c.mResumeAt
                    && (c.mWaitFor == null || c.mWaitFor.mbDone);
                if (ready) Advance(c);
            }
            sRoutines.RemoveAll(c => c.mbDone);
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null) c.mbDone = true;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in sRoutines)
                if (c.mOwner == mb) c.mbDone = true;
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            sInvokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            sInvokes.RemoveAll(e => e.mb == (Object)mb && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in sInvokes.ToArray())
            {
                if (e.mb.mbDestroyed)
                {
                    sInvokes.Remove(e);
                    continue;
                }
                if (Time.time + 1e-4f < e.at || !sInvokes.Contains(e)) continue;
                if (e.repeat < 0f) sInvokes.Remove(e);
                else e.at += Math.Max(e.repeat, STEP);
                Call(e.mb, e.method, null);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                Subtree(go.transform, list, true);
                foreach (MonoBehaviour mb in list) Disable(mb);
                List<GameObject> tree = new List<GameObject>();
                Collect(go.transform, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.mComponents)
                    {
                        if (c is MonoBehaviour mb && mb.mbAwoken && !mb.mbDestroyed) Call(mb, "OnDestroy", null);
                        c.mbDestroyed = true;
                    }
                    g.mbDestroyed = true;
                }
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.mbAwoken) Call(mb, "OnDestroy", null);
                }
                c.mbDestroyed = true;
                c.gameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mbDestroyed = true;
            }
        }

        static void Collect(Transform t, List<GameObject> tree)
        {
            tree.Add(t.gameObject);
            foreach (Transform child in t.mChildren) Collect(child, tree);
        }

        internal static void Keep(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.mParent == null) go.mbKeep = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in sDestroys.ToArray())
            {
                if (Time.time + 1e-4f < d.Value) continue;
                sDestroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (sAsync != null)
            {
                // A pending async load gains 0.3 progress per frame up to 0.9, whatever the scene
                // holds, so it goes 0.3, 0.6 and 0.9 over three frames. The load then happens on
                // the first later frame when allowSceneActivation is true. In Unity, progress
                // follows the real loading work before it holds at 0.9.
                if (sAsync.progress < 0.9f) sAsync.progress = Math.Min(0.9f, sAsync.progress + 0.3f);
                else if (sAsync.allowSceneActivation)
                {
                    AsyncOperation op = sAsync;
                    sAsync = null;
                    LoadNow(op.mScene);
                    op.progress = 1f;
                }
            }
            if (sPendingScene != null)
            {
                string name = sPendingScene;
                sPendingScene = null;
                LoadNow(name);
            }
            sObjects.RemoveAll(g => g.mbDestroyed);
            sBehaviours.RemoveAll(b => b.mbDestroyed);
        }

        // ---------------------------------------------------------------- scenes

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (op == null)
            {
                sPendingScene = name;
                return;
            }
            op.mScene = name;
            sAsync = op;
        }

        static void LoadNow(string name)
        {
            if (!sScenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded", name));
                return;
            }
            foreach (GameObject go in sObjects.ToArray())
                if (!go.mbDestroyed && !go.mbKeep && go.transform.mParent == null) DestroyNow(go);
            sceneName = name;
            Console.WriteLine("scene: " + name);
            List<MonoBehaviour> pending = sPending = new List<MonoBehaviour>();
            try
            {
                builder();
            }
            finally
            {
                sPending = null;
            }
            Activate(pending);
        }

        // ---------------------------------------------------------------- instantiate

        static GameObject OwnerOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        internal static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject src = OwnerOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<MonoBehaviour> outer = sPending;
            List<MonoBehaviour> pending = sPending = new List<MonoBehaviour>();
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (place != null) place(copy.transform);
            }
            finally
            {
                sPending = outer;
            }
            if (outer != null) outer.AddRange(pending);
            else Activate(pending);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.mbActive = src.mbActive;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            ((RectTransform)dst.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mbDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                dst.Attach(n);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in src.transform.mChildren)
                CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        /// <summary>
        /// Copies what Unity would serialize: a script's public and [SerializeField] fields, and the
        /// state of the engine's own components; references inside the copy point at the copy.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    // A field whose type is a plain [Serializable] class is skipped here unless
                    // that class implements IRemap, so the copy keeps whatever its constructor
                    // set. Unity's Instantiate copies such fields by value.
                    if (!Serialized(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray
            || typeof(IRemap).IsAssignableFrom(type)
            || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is IRemap r) return r.Remap(map);
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    internal interface IRemap
    {
        object Remap(Dictionary<Object, Object> map);
    }
}
