// Stand-in for the Unity engine's player loop: not Unity. The host side (scene builders, prefabs, the save
// file, the frame step) that the console host in host/ drives, and what the player does each frame:
// Awake/Start/Update, Invoke, coroutines, deferred Destroy, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static string activeScene = "";
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;
        private static bool building;

        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string SaveFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.Open(value); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
        }

        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(r => r.transform.Subtree()).Select(t => t.gameObject).Where(g => !g.destroyed);
        }

        public static void Step(float seconds)
        {
            frame++;
            time += seconds;
            deltaTime = seconds;
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.started && !b.destroyed))
            {
                Call(behaviour, "Update");
            }
            RunInvokes();
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (frame >= coroutine.resumeFrame && time >= coroutine.resumeAt - 1e-4
                    && (coroutine.waitFor == null || coroutine.waitFor.done))
                {
                    Resume(coroutine);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                list.ForEach(DestroyNow);
            }
            if (pendingScene != null)
            {
                LoadNow();
            }
        }

        // A relaunch in the same process: every object goes at once, and with it what was pending.
        public static void Reset()
        {
            roots.ToList().ForEach(DestroyNow);
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingScene = null;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void Wake(GameObject gobj)
        {
            if (building || !gobj.activeInHierarchy)
            {
                return;
            }
            foreach (Transform t in gobj.transform.Subtree().ToList())
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeatRate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, repeatRate = repeatRate });
        }

        internal static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    coroutines.Remove(coroutine);
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                Debug.LogError(e);
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeAt = time + (current is WaitForSeconds wait ? wait.seconds : 0);
            coroutine.waitFor = current is IEnumerator nested ? coroutine.owner.StartCoroutine(nested) : current as Coroutine;
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            building = wasBuilding;
            Wake(copy);
            return (Object)map[original];
        }

        internal static void Call(Object target, string methodName)
        {
            for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        private static void RunInvokes()
        {
            Invocation next;
            while ((next = invokes.Where(i => i.due <= time + 1e-4).OrderBy(i => i.due).FirstOrDefault()) != null)
            {
                if (next.repeatRate > 0)
                {
                    next.due += next.repeatRate;
                }
                else
                {
                    invokes.Remove(next);
                }
                if (next.target.destroyed)
                {
                    invokes.Remove(next);
                    continue;
                }
                Call(next.target, next.method);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            Component component = obj as Component;
            if (component != null && !(component is Transform))
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gobj = component != null ? component.gameObject : (GameObject)obj;
            List<GameObject> subtree = gobj.transform.Subtree().Select(t => t.gameObject).ToList();
            foreach (MonoBehaviour behaviour in subtree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                Call(behaviour, "OnDestroy");
            }
            subtree.SelectMany(g => g.components).OfType<AudioSource>().ToList().ForEach(a => a.Stop());
            if (gobj.transform.parent != null)
            {
                gobj.transform.parent.children.Remove(gobj.transform);
            }
            roots.Remove(gobj);
            foreach (GameObject g in subtree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToList().Where(r => !r.kept))
            {
                DestroyNow(root);
            }
            activeScene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            roots.ToList().ForEach(Wake);
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.transform.SetParent(parent, false);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Only the reference is copied for serialized values that are neither Unity objects nor
        /// arrays. A List or plain-class field is therefore shared by original and clone, unlike
        /// Unity, where Instantiate gives the clone its own copy of serialized data.
        /// </summary>
        private static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType) && !typeof(IDictionary).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(copy, MapValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is Events.UnityEvent unityEvent)
            {
                return unityEvent.CloneFor(target => map.TryGetValue(target, out mapped) ? mapped : target);
            }
            return value;
        }

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeatRate;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal bool done;
    }
}
