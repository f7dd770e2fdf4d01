// Stand-in for Unity's object model: Object, GameObject, Component, Transform, ScriptableObject, assets and attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _nextId;
        internal readonly int id = ++_nextId;
        internal bool destroyed;
        private string _name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => EngineHost.RequestDestroy(obj, t);

        /// <summary>
        /// Marks the root of whatever hierarchy the target is in, whereas Unity applies this only
        /// to a root object or a component on one, and only warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.Root.keep = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineHost.Clone(original, position, rotation);
        }

        /// <summary>
        /// Only components on live objects are searched, so asking for GameObject or
        /// ScriptableObject gives an empty array here, while Unity also finds loaded objects of
        /// those types.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return EngineHost.LiveObjects.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }

        internal Object CloneRaw() => (Object)MemberwiseClone();

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

        public override int GetHashCode() => id;

        public override string ToString() => $"{name} ({GetType().Name})";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool asset;
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { go = this });
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted here, while Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity only allows layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parentRef == null || transform.parentRef.go.activeInHierarchy);

        internal GameObject Root => transform.parentRef == null ? this : transform.parentRef.go.Root;
        internal bool IsLive => !destroyed && !Root.asset;
        internal bool Running => IsLive && activeInHierarchy;

        public void SetActive(bool value)
        {
            bool was = Running;
            activeFlag = value;
            EngineHost.RunningChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the components named by [RequireComponent] first; on a running object the new
        /// component gets its placeholders, Awake and OnEnable at once.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            if (Running)
            {
                EngineHost.Enable(component);
            }
            return component;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// The first T on this object or an active descendant, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.go.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.LiveObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent; world values are composed through the parents.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
            set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
            set { localRotation = parentRef == null ? value : parentRef.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// Internal here, while Unity's Transform exposes lossyScale publicly; TransformPoint and
        /// InverseTransformPoint below are likewise private here but public in Unity.
        /// </summary>
        internal Vector3 lossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);

        private Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        private Vector3 InverseTransformPoint(Vector3 p) => Vector3.Divide(rotation.Inverse() * (p - position), lossyScale);

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t != null; t = t.parentRef)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            bool was = go.Running;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentRef?.children.Remove(this);
            parentRef = IsNull(parent) ? null : parent;
            parentRef?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parentRef == null ? worldScale : Vector3.Divide(worldScale, parentRef.lossyScale);
            }
            EngineHost.RunningChanged(go, was);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; set by the host.</summary>
        public float length { get; set; }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class PhysicsMaterial2D : Object
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        /// <summary>
        /// The height is dropped; Unity keeps it in a public height field.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }
}
