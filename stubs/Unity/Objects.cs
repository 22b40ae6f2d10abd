// Stands in for Unity's API for this project: objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private string objectName = "";

        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            World.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return World.Instantiate(original, position, rotation);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            // This marks the root of the target's hierarchy as persistent even when the target is
            // a child, whereas Unity acts only on root objects, or components on them, and logs a
            // warning for any other.
            gameObject.transform.root.gameObject.isPersistent = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.isDestroyed;
            bool bIsNull = b is null || b.isDestroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && isDestroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPersistent;
        internal bool isPrefab;
        internal bool isActive = true;

        /// <summary>
        /// Any string can be assigned as a tag here, whereas Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isRect)
        {
            this.name = name;
            transform = isRect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.Register(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => isActive;

        public bool activeInHierarchy => isActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            isActive = value;
            // Deactivating only clears the flag here, so no OnDisable is sent, whereas Unity calls
            // OnDisable on the enabled behaviours that go inactive.
            if (value)
            {
                World.AwakenHierarchy(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)World.AddComponent(this, typeof(T));
        }

        public static GameObject Find(string name) => World.Find(o => o.name == name);

        public static GameObject FindWithTag(string tag) => World.Find(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => World.FindAll(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool hasAwoken;
        internal bool hasStarted;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            return World.StartCoroutine(this, World.Call(this, methodName, Array.Empty<object>(), true) as IEnumerator);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return World.StartCoroutine(this, World.Call(this, methodName, new[] { value }, true) as IEnumerator);
        }
    }

    /// <summary>
    /// A routine run a step each frame by its owner until it ends or its owner goes.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int lastFrame;
    }

    public static class Resources
    {
        /// <summary>
        /// Every live object of the type in the loaded scenes, inactive ones too.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in World.Objects)
            {
                // Only the GameObjects in World.Objects are tested against T, so asking for a
                // component type gives an empty array here, whereas Unity returns every loaded
                // object of the type, components included.
                if (gameObject is T asT)
                {
                    found.Add(asT);
                }
            }
            return found.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    /// <summary>
    /// Adding the marked behaviour adds the required component first when it is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            Required = requiredComponent;
        }

        internal Type Required { get; }
    }
}
