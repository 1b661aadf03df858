// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): not the engine. Only the members that the game's scripts call, with the
// lifecycle that they rely on; Host runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        #region Fields

        internal bool Destroyed;

        #endregion

        #region Properties

        public string name { get; set; }

        #endregion

        #region Functionality

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            var aIsNull = ReferenceEquals(a, null) || a.Destroyed;
            var bIsNull = ReferenceEquals(b, null) || b.Destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Plain reference equality: unlike the engine's Equals, a destroyed object does not equal
        /// null here.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroys at once, except while components wake: the engine destroys at the end of the
        /// frame, so those are destroyed once the wake step ends, after their OnEnable.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted: passing a component throws InvalidCastException,
            // where the engine would destroy just that component.
            if (GameObject.DestroyedAfterWaking != null)
            {
                GameObject.DestroyedAfterWaking.Add((GameObject)obj);
                return;
            }

            ((GameObject)obj).DestroyTree();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).KeptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Clones the original's GameObject tree as a root object. Public and [SerializeField] fields
        /// are copied, references into the tree pointing at the clones; the clone wakes only if it
        /// is active.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var clones = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)original).gameObject;
            var clone = Clone(source, clones);

            foreach (var pair in clones.Where(p => p.Key is Component))
            {
                foreach (var field in Component.SerializedFields(pair.Key.GetType()))
                {
                    var value = field.GetValue(pair.Key);
                    Object cloned;
                    // Values that are not objects in the tree are copied as they are, so a field
                    // holding a class instance is shared with the original, while the engine gives
                    // the clone its own copy of serialized data.
                    field.SetValue(pair.Value, value is Object o && clones.TryGetValue(o, out cloned) ? cloned : value);
                }
            }

            GameObject.Refresh(clone.transform.Subtree());
            return clones[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> clones)
        {
            // The clone keeps the source's name, while the engine appends "(Clone)" to the name of
            // the root it instantiates.
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.ActiveSelf = source.activeSelf;
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            foreach (var component in source.Components.Skip(1))
            {
                clones[component] = clone.Attach(component.GetType());
            }

            foreach (var child in source.transform.Children)
            {
                Clone(child.gameObject, clones).transform.Attach(clone.transform);
            }

            return clone;
        }

        #endregion
    }

    public class GameObject : Object
    {
        #region Fields

        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool KeptOnLoad;
        internal static List<GameObject> DestroyedAfterWaking;

        #endregion

        #region Properties

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        #endregion

        #region Functionality

        /// <summary>
        /// A Transform type among the components (RectTransform for UI objects) becomes the
        /// object's transform; the others are added in order.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            All.Add(this);
            var transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            foreach (var type in components.Where(t => t != transformType))
            {
                AddComponent(type);
            }
        }

        public Component AddComponent(Type type)
        {
            var component = Attach(type);
            Refresh(new List<Component> { component });
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf != value)
            {
                ActiveSelf = value;
                Refresh(transform.Subtree());
            }
        }

        /// <summary>
        /// Creates a component without waking it. A null field of a [Serializable] class type is
        /// given a new instance, as the engine's serialization does.
        /// </summary>
        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            Components.Add(component);
            foreach (var field in Component.SerializedFields(type))
            {
                var fieldType = field.FieldType;
                if (field.GetValue(component) == null && fieldType.IsDefined(typeof(SerializableAttribute), false) && fieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(component, Activator.CreateInstance(fieldType));
                }
            }

            return component;
        }

        /// <summary>
        /// Awake once on each component that is first active in the hierarchy, then OnEnable or
        /// OnDisable on each whose state changed. Awake may change the tree; each step reads it anew.
        /// </summary>
        internal static void Refresh(List<Component> components)
        {
            var outer = DestroyedAfterWaking;
            DestroyedAfterWaking = new List<GameObject>();
            foreach (var component in components)
            {
                if (!component.IsAwake && !component.Destroyed && component.gameObject.activeInHierarchy)
                {
                    component.IsAwake = true;
                    // No Start message is ever sent, unlike the engine, which calls Start before a
                    // script's first Update.
                    component.Send("Awake");
                }
            }

            foreach (var component in components)
            {
                component.Reconcile();
            }

            var destroyed = DestroyedAfterWaking;
            DestroyedAfterWaking = outer;
            foreach (var gameObject in destroyed)
            {
                gameObject.DestroyTree();
            }
        }

        internal void DestroyTree()
        {
            var tree = transform.Subtree();
            foreach (var component in tree)
            {
                component.Destroyed = true;
                component.Reconcile();
                if (component.IsAwake)
                {
                    component.Send("OnDestroy");
                }
            }

            foreach (var gameObject in tree.Select(c => c.gameObject).Distinct())
            {
                gameObject.Destroyed = true;
                All.Remove(gameObject);
            }

            transform.Attach(null);
        }

        #endregion
    }

    public class Component : Object
    {
        #region Fields

        internal bool IsAwake;
        internal bool IsEnabledCalled;

        #endregion

        #region Properties

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        #endregion

        #region Functionality

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transform.Subtree().Where(c => includeInactive || c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }

        /// <summary>
        /// Yields every public instance field and every [SerializeField] one, of any type, while
        /// the engine skips readonly and [NonSerialized] fields and types it cannot serialize, such
        /// as dictionaries.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the script's own message method (Awake, Update, ...) if it has one.
        /// </summary>
        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                // With DoNotWrapExceptions, an exception thrown in the message propagates out of
                // Frame or Refresh, while the engine logs it and goes on with the next script.
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal void Reconcile()
        {
            var isEnabled = IsAwake && !Destroyed && IsEnabled && gameObject.activeInHierarchy;
            if (isEnabled != IsEnabledCalled)
            {
                IsEnabledCalled = isEnabled;
                Send(isEnabled ? "OnEnable" : "OnDisable");
            }
        }

        #endregion
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                Reconcile();
            }
        }

        internal override bool IsEnabled
        {
            get { return _enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.Invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Host.Invokes.RemoveAll(i => i.Target == this && i.Method == methodName);
        }
    }
}
