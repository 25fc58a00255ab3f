// Stand-in for Unity's engine (see README.md): the host side that Unity's player does, to ../shared/ENGINE.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public long frame;
        }

        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool QuitRequested;
        public static List<string> OpenedUrls = new List<string>();

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<Behaviour> awakeQueue = new List<Behaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static double clock, realClock;
        internal static long frameCount;
        internal static bool endOfFrameDone;
        internal static string sceneToLoad;
        static string prefsFile;

        /// <summary>Where PlayerPrefs.Save writes; setting it reads back the keys saved there.</summary>
        public static string PrefsFile
        {
            get { return prefsFile; }
            set { prefsFile = value; PlayerPrefs.Load(value); }
        }

        public static void Prefab(GameObject go)
        {
            go.transform.SetParent(null);
            go.isPrefab = true;
            awakeQueue.RemoveAll(b => b.transform.root.gameObject == go);
        }

        public static void Persist(UnityEvent unityEvent, UnityAction action) { unityEvent.persistent.Add(action); }

        public static void Press(string name) { pressed.Add(name); }

        public static void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (go.activeInHierarchy && button != null && button.enabled && button.interactable) button.onClick.Invoke();
        }

        public static void BeginDrag(GameObject go, Vector2 point) { Send<IBeginDragHandler>(go, point, (h, e) => h.OnBeginDrag(e)); }
        public static void DragTo(GameObject go, Vector2 point) { Send<IDragHandler>(go, point, (h, e) => h.OnDrag(e)); }
        public static void EndDrag(GameObject go, Vector2 point) { Send<IEndDragHandler>(go, point, (h, e) => h.OnEndDrag(e)); }

        /// <summary>
        /// The event goes straight to this object's handlers with no raycast from the pointer,
        /// which Unity's EventSystem uses to pick the target.
        /// </summary>
        static void Send<T>(GameObject go, Vector2 point, Action<T, PointerEventData> send)
        {
            Collider2D collider = go.GetComponent<Collider2D>();
            if (!go.activeInHierarchy || (collider != null && !collider.enabled)) return;
            foreach (T handler in go.components.OfType<T>().ToList()) send(handler, new PointerEventData { position = point });
        }

        public static void Pause(bool paused)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b.awoken && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused);
        }

        public static List<UIVertex> PopulateMesh(Graphic graphic)
        {
            var helper = new VertexHelper();
            graphic.OnPopulateMesh(helper);
            return helper.vertices;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60 - 1e-6); i > 0; i--) Frame();
        }

        /// <summary>
        /// Each frame runs, in order: awakes, Start, Update, coroutines and Invoke calls,
        /// end-of-frame coroutines, a pending scene load and the deferred destroys. There is no
        /// FixedUpdate or LateUpdate pass, both of which Unity's player runs.
        /// </summary>
        public static void Frame(float dt = 1f / 60)
        {
            frameCount++;
            clock += dt * Time.timeScale;
            realClock += dt;
            Time.deltaTime = dt * Time.timeScale;
            endOfFrameDone = false;
            down = pressed;
            pressed = new HashSet<string>();

            FlushAwakes();
            RunStarts();
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (c.endOfFrame < 0 && c.resumeFrame <= frameCount && c.resumeAt <= clock + 1e-6) Step(c);
            foreach (PendingInvoke i in invokes.ToList())
            {
                if (i.frame >= frameCount || i.due > clock + 1e-6 || !invokes.Remove(i)) continue;
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
            endOfFrameDone = true;
            foreach (Coroutine c in coroutines.ToList())
                if (c.endOfFrame >= 0 && c.endOfFrame <= frameCount) Step(c);
            down = new HashSet<string>();
            if (sceneToLoad != null) LoadNow();
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            awakeQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pressed.Clear();
            down.Clear();
            Scenes.Clear();
            OpenedUrls.Clear();
            SceneManager.Clear();
            PlayerPrefs.DeleteAll();
            prefsFile = null;
            clock = realClock = 0;
            frameCount = 0;
            sceneToLoad = null;
            QuitRequested = false;
            Application.loadedLevelName = "";
            Time.timeScale = 1;
            Time.deltaTime = 0;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.Where(r => !r.isPrefab && !r.destroyed).SelectMany(r => Walk(r.transform)).Select(t => t.gameObject);
        }

        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            foreach (Transform child in t.children.ToList())
                foreach (Transform d in Walk(child)) yield return d;
        }

        internal static void Register(Behaviour b)
        {
            behaviours.Add(b);
            awakeQueue.Add(b);
        }

        static void FlushAwakes()
        {
            List<Behaviour> queue = awakeQueue.ToList();
            awakeQueue.Clear();
            foreach (Behaviour b in queue)
            {
                if (b.destroyed) continue;
                if (b.transform.root.gameObject.isPrefab) continue;
                if (b.gameObject.activeInHierarchy) Wake(b);
                else b.awaitingActivation = true;
            }
        }

        static void Wake(Behaviour b)
        {
            b.awoken = true;
            b.awaitingActivation = false;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (Behaviour b in behaviours.ToList())
                {
                    if (!b.awoken || b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = again = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine, null);
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (nowActive && b.awaitingActivation) Wake(b);
                else if (b.awoken && b.enabled) Call(b, nowActive ? "OnEnable" : "OnDisable");
                if (!nowActive) coroutines.RemoveAll(c => c.owner == b);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed here destroys its whole GameObject, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is Component component && !(obj is Transform))
            {
                Forget(component);
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            List<Transform> tree = Walk(go.transform).ToList();
            foreach (Transform t in tree)
                foreach (Component c in t.gameObject.components) Forget(c);
            foreach (Transform t in tree) t.gameObject.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        /// <summary>
        /// Only OnDisable is called here; Unity also sends OnDestroy to a destroyed behaviour that
        /// has been awoken.
        /// </summary>
        static void Forget(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                behaviours.Remove(b);
                coroutines.RemoveAll(r => r.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        static void LoadNow()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in roots.ToList())
                if (!go.kept && !go.isPrefab) DestroyNow(go);
            Application.loadedLevelName = name;
            if (Scenes.TryGetValue(name, out Action build)) build();
            else Debug.Log("No scene is registered as " + name + ": an empty scene is loaded");
            FlushAwakes();
            SceneManager.Loaded(name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!coroutines.Contains(c)) return;
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.resumeFrame = frameCount + 1;
            c.resumeAt = 0;
            c.endOfFrame = -1;
            // Any other yielded value resumes on the next frame, including null, a Coroutine,
            // WaitForFixedUpdate or an AsyncOperation. Unity instead waits for a yielded Coroutine
            // to finish and for WaitForFixedUpdate's physics step.
            if (c.routine.Current is WaitForSeconds wait) c.resumeAt = clock + wait.seconds;
            else if (c.routine.Current is WaitForEndOfFrame) c.endOfFrame = endOfFrameDone ? frameCount + 1 : frameCount;
        }

        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static object Call(Behaviour b, string name, params object[] args)
        {
            MethodInfo method = FindMethod(b.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                // The called method's exception is rethrown with its own stack trace, so one
                // failing Update stops the rest of the frame; Unity logs such an exception and
                // goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            var copies = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, map, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (var (from, to) in copies) CopyFields(from, to, map);
            foreach (var (from, to) in copies)
                if (to is Behaviour b) behaviours.Add(b);
            foreach (var (from, to) in copies)
            {
                if (!(to is Behaviour b) || b.destroyed) continue;
                if (b.gameObject.activeInHierarchy) Wake(b);
                else b.awaitingActivation = true;
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component to = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType()));
                map[c] = to;
                copies.Add((c, to));
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Fills the serialized fields left null as a scene file would: events, lists, arrays, strings and plain classes.</summary>
        internal static void SetSerializedDefaults(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(target, "");
                    else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsClass && !f.FieldType.IsAbstract && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(f.FieldType);
                        if (!(value is IList) && !(value is UnityEventBase)) SetSerializedDefaults(value);
                        f.SetValue(target, value);
                    }
                }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type)
                || type.Assembly == typeof(Object).Assembly || (type.IsSerializable && !type.IsGenericType);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case UnityEventBase e: return e.CopyFor(map);
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
                    if (value.GetType().Assembly == typeof(Object).Assembly && value.GetType().IsValueType) return value;
                    object copy = Activator.CreateInstance(value.GetType());
                    CopyFields(value, copy, map);
                    return copy;
            }
        }
    }
}
