// Stand-in for the Unity engine (not Unity itself): objects, the scene hierarchy and the lifecycle
// of behaviours, with only what the project's scripts, its example and its tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        public string name;

        public Object()
        {
            live.Add(this);
        }

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object's whole GameObject; references inside the copy point at the copy's own objects.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.Clone(map);
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (var field in SerializedFields(pair.Key.GetType()))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            copy.transform.SetParent(parent);
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out var copy) ? copy : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
                        yield return field;
        }

        /// <summary>
        /// Unity waits for the end of the frame; the stand-in destroys at once.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(null);
                foreach (var child in gameObject.transform.children.ToList())
                    DestroyImmediate(child.gameObject);
                foreach (var component in gameObject.components.ToList())
                    DestroyImmediate(component);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
            live.Remove(obj);
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.live.OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Creates the instance without sending Awake or OnEnable, unlike Unity, which sends both
        /// to a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Attach(transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Refresh();
            foreach (var child in transform.children.ToList())
                child.gameObject.Refresh();
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds required components first and fills empty engine-serialized fields, as Unity's serializer does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.required) == null)
                    AddComponent(require.required);
            var component = (Component)Activator.CreateInstance(type);
            foreach (var field in SerializedFields(type).Where(f => f.GetValue(component) == null))
            {
                var fieldType = field.FieldType;
                if (fieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                else if (fieldType == typeof(Gradient) || fieldType == typeof(AnimationCurve) || typeof(Events.UnityEvent).IsAssignableFrom(fieldType)
                    || fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(component, Activator.CreateInstance(fieldType));
            }
            Attach(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        internal IEnumerable<T> InChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.InChildren<T>()));

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity's Instantiate, which appends
            // "(Clone)".
            var copy = new GameObject(name) { activeSelf = activeSelf };
            DestroyImmediate(copy.transform);
            map[this] = copy;
            foreach (var component in components)
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(componentCopy);
                map[component] = componentCopy;
            }
            copy.transform = (Transform)map[transform];
            foreach (var child in transform.children)
                child.gameObject.Clone(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.InChildren<T>().Where(c => includeInactive || (c as Component).gameObject.activeInHierarchy).ToArray();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            gameObject.Refresh();
        }

        public void SetAsLastSibling()
        {
            // With no parent this does nothing, unlike Unity, which moves a root object to the end
            // of the scene's root list.
            parent?.children.Remove(this);
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Gets Awake, OnEnable, OnDisable and Update in play mode, and runs coroutines after the frame's updates.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        readonly List<Routine> routines = new List<Routine>();
        bool awoken;
        internal bool running;

        internal void Refresh()
        {
            bool active = !destroyed && gameObject.activeInHierarchy && Application.isPlaying;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
                Refresh();
                return;
            }
            if ((active && enabled) == running)
                return;
            running = !running;
            if (!running && !gameObject.activeInHierarchy)
                routines.Clear();
            Send(running ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var started = new Routine { body = routine };
            routines.Add(started);
            Resume(started);
        }

        public void StopAllCoroutines() => routines.Clear();

        void Resume(Routine routine)
        {
            try
            {
                if (routine.body.MoveNext())
                {
                    routine.frame = Time.frameCount;
                    // Only WaitForSeconds delays past the next frame; any other yielded value,
                    // such as a UnityWebRequestAsyncOperation, resumes one frame later, unlike
                    // Unity, which waits for a yielded async operation to finish.
                    routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            routines.Remove(routine);
        }

        internal void RunCoroutines()
        {
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && Time.frameCount > routine.frame && Time.time >= routine.resumeAt && gameObject.activeInHierarchy)
                    Resume(routine);
        }
    }
}
