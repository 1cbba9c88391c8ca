// Stand-in for Unity's core object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// ScriptableObject) and the component attributes: plain C# objects whose lifecycle EngineHost drives.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool Destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o.Destroyed;
        }

        private static bool Compare(Object a, Object b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(b, null)) return a.Destroyed;
            if (ReferenceEquals(a, null)) return b.Destroyed;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsDead(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Compare(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Compare(x, y);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && Compare(this, other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return $"{name} ({GetType().FullName})";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsDead(go) || go.IsAsset) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SceneData = EngineHost.DontDestroyScene;
        }

        public static Object Instantiate(Object original)
        {
            return Serialization.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Serialization.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialization.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Serialization.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Serialization.Instantiate(original, parent, worldPositionStays);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in EngineHost.Objects.ToArray())
            {
                if (!go.Live) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.Components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal SceneData SceneData;
        internal bool ActiveSelf = true;
        private readonly Transform _transform;

        public GameObject(string name = "New Game Object") : this(name, EngineHost.ActiveSceneData)
        {
        }

        // scene null makes an asset (prefab): outside every scene, no lifecycle.
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            SceneData = scene;
            _transform = new Transform();
            Attach(_transform);
            EngineHost.Objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        public bool activeSelf => ActiveSelf;
        public bool activeInHierarchy => ActiveSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(RootObject.SceneData);

        internal GameObject RootObject => _transform.Root.gameObject;
        internal bool IsAsset => RootObject.SceneData == null;
        internal bool Live => !Destroyed && !IsAsset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (ActiveSelf == value) return;
            var wasLive = Live;
            ActiveSelf = value;
            ChangeLive(wasLive);
        }

        internal void ChangeLive(bool wasLive)
        {
            if (!wasLive && Live) Activate();
            else if (wasLive && !Live) Deactivate();
        }

        // Awake (first time) then OnEnable per component, parents first.
        internal void Activate()
        {
            foreach (var c in Components.ToArray())
            {
                if (!Live) return;
                (c as MonoBehaviour)?.Activate();
            }
            foreach (var child in _transform.Children.ToArray())
            {
                if (Live && child.gameObject.Live) child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (var c in Components.ToArray())
            {
                (c as MonoBehaviour)?.Disable();
            }
            foreach (var child in _transform.Children.ToArray())
            {
                child.gameObject.Deactivate();
            }
        }

        internal void Attach(Component c)
        {
            c.Owner = this;
            Components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// DisallowMultipleComponent is not checked here, so a second component of such a type is
        /// added; Unity refuses it and returns null.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            var c = (Component)Serialization.Create(componentType);
            Serialization.Fill(c, 0);
            Attach(c);
            if (Live) (c as MonoBehaviour)?.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            return Components.Find(type.IsInstanceOfType);
        }

        // Unity always searches the object it is called on; only inactive children are skipped.
        public T GetComponentInChildren<T>()
        {
            foreach (var c in Components.ToArray()) if (c is T t) return t;
            foreach (var c in InChildren<T>()) return c;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return new List<T>(InChildren<T>()).ToArray();
        }

        // Depth-first, self included, active objects only (Unity's default).
        private IEnumerable<T> InChildren<T>()
        {
            if (!activeInHierarchy) yield break;
            foreach (var c in Components.ToArray())
            {
                if (c is T t) yield return t;
            }
            foreach (var child in _transform.Children.ToArray())
            {
                foreach (var t in child.gameObject.InChildren<T>()) yield return t;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        public T GetComponent<T>() => Owner.GetComponent<T>();
        public Component GetComponent(Type type) => Owner.GetComponent(type);
        public T GetComponentInChildren<T>() => Owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => Owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && Owner.Live)
                {
                    if (value) mb.Activate();
                    else mb.Disable();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;
        internal bool OnEnableCalled;

        internal void Activate()
        {
            if (Destroyed) return;
            if (!Awoken)
            {
                Awoken = true;
                EngineHost.Send(this, "Awake");
            }
            if (enabled && !OnEnableCalled && !Destroyed && Owner.Live)
            {
                OnEnableCalled = true;
                EngineHost.Send(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (!OnEnableCalled) return;
            OnEnableCalled = false;
            EngineHost.Send(this, "OnDisable");
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        internal Vector3 LocalEulerAngles;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// World position is the parents' positions summed; parent rotation and scale are ignored,
        /// unlike Unity, which applies the parent's full transform.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>
        /// Euler angles are added per axis down the hierarchy, unlike Unity, which composes the
        /// rotations as quaternions.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return _parent == null ? LocalEulerAngles : _parent.eulerAngles + LocalEulerAngles; }
            set { LocalEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount => Children.Count;

        internal Transform Root
        {
            get
            {
                var t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException from the list, where Unity throws a
        /// UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var go = gameObject;
            var wasLive = go.Live;
            var pos = position;
            var euler = eulerAngles;
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
            }
            go.ChangeLive(wasLive);
        }

        // Links without lifecycle; a detached object stays in the scene its root was in.
        internal void Attach(Transform parent)
        {
            var scene = Root.gameObject.SceneData;
            _parent?.Children.Remove(this);
            _parent = parent;
            if (parent != null) parent.Children.Add(this);
            else gameObject.SceneData = scene;
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Serialization.Create(typeof(T));
            Serialization.Fill(o, 0);
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists here; Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}
