// Stand-in for Unity (UnityEngine): not the engine, only the members that the project's scripts call.
// Objects, components and the MonoBehaviour messages that Time.Step drives a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Destroys at once, sending OnDestroy and unhooking the object before returning. Unity
            // delays the destruction until after the current Update loop.
            if (!IsNull(obj)) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() => destroyed = true;

        // Clones the component's GameObject with a copy of each component, and returns the clone's component.
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // Only a component can be cloned here, and only its own GameObject without any
            // children. Unity also clones a GameObject given directly, and the whole hierarchy
            // below it.
            var source = ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)");
            clone.SetActive(false);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.SetParent(parent, worldPositionStays);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                // Field values are copied as they are, so a field that points at the original's
                // own component still points at the original. Unity remaps such references to the
                // clone.
                for (var t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, field.GetValue(component));
                clone.Attach(copy);
            }
            clone.SetActive(source.activeSelf);
            return (T)(Object)clone.GetComponent(original.GetType());
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            // Like Unity's serialiser, fills empty fields of serialisable classes such as UnityEvent.
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var fieldType = field.FieldType;
                if (field.GetValue(component) == null && fieldType.IsDefined(typeof(SerializableAttribute), false) && !fieldType.IsAbstract
                    && !typeof(Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(component, Activator.CreateInstance(fieldType));
            }
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Component.all.Add(component);
            if (activeInHierarchy) (component as MonoBehaviour)?.Awaken();
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake is sent here; Unity also sends OnEnable and OnDisable when activation
            // changes.
            if (activeInHierarchy) Awaken();
        }

        void Awaken()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Awaken();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Awaken();
        }

        public void SendMessage(string methodName)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Send(methodName);
        }

        internal override void OnDestroyed()
        {
            transform.SetParent(null, false);
            foreach (var child in transform.children.ToList()) Destroy(child.gameObject);
            foreach (var component in components.ToList()) Destroy(component);
            base.OnDestroyed();
        }
    }

    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            all.Remove(this);
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        bool awoken, started;

        // Calls a Unity message by name, private ones too, and returns what it returns.
        internal object Send(string message)
        {
            for (var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return null;
        }

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            Send("Awake");
        }

        internal override void OnDestroyed()
        {
            if (awoken) Send("OnDestroy");
            base.OnDestroyed();
        }

        bool Runs => !destroyed && enabled && gameObject.activeInHierarchy;

        // Runs the first step at once; the rest follow a step a frame, after Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void RunFrame()
        {
            var live = Component.all.OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in live.Where(b => b.Runs && !b.started))
            {
                behaviour.started = true;
                if (behaviour.Send("Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame on a fixed timestep.
            Each(live, "FixedUpdate");
            Each(live, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.frame < Time.frameCount && !coroutine.Step()) coroutines.Remove(coroutine);
            Each(live, "LateUpdate");
        }

        static void Each(List<MonoBehaviour> live, string message)
        {
            foreach (var behaviour in live)
                if (behaviour.Runs && behaviour.started) behaviour.Send(message);
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs to the next wait, entering nested IEnumerators; false once it has ended or its owner is destroyed.
        internal bool Step()
        {
            frame = Time.frameCount;
            while (stack.Count > 0 && !owner.destroyed)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) stack.Pop();
                else if (top.Current is IEnumerator nested) stack.Push(nested);
                else return true;
            }
            return false;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Builds the object with its constructor only, while Unity also sends Awake and OnEnable
        /// to a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 position
        {
            // World position only adds the parents' offsets and ignores their rotation and scale,
            // which Unity applies.
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = parent;
            _parent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public int GetSiblingIndex() => _parent is null ? 0 : _parent.children.IndexOf(this);
        public void SetAsFirstSibling() => MoveInParent(0);
        public void SetAsLastSibling() => MoveInParent(-1);

        void MoveInParent(int index)
        {
            if (_parent is null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(index < 0 ? _parent.children.Count : index, this);
        }
    }
}
