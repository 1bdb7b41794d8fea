// A plain stand-in for the Unity engine: objects, game objects, components and transforms.
// Destroyed objects compare equal to null, and Instantiate copies a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => id;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Host.destroyQueue.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Fields that point into the original's hierarchy now point to the copy's counterparts.
            foreach (Object o in map.Values)
            {
                if (!(o is Component c)) continue;
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object counterpart)) f.SetValue(c, counterpart);
                    }
                }
            }
            Host.Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            ((Object)copy).id = ++nextId;
            copy.prefab = false;
            copy.components = new List<Component>();
            map[source] = copy;
            Host.objects.Add(copy);
            foreach (Component component in source.components)
            {
                // Each component copy is a memberwise clone, so fields that Unity would not
                // serialize keep the original's values here. Unity's Instantiate copies only
                // serialized fields.
                var c = (Component)component.MemberwiseClone();
                ((Object)c).id = ++nextId;
                c.gameObject = copy;
                c.Cloned();
                copy.components.Add(c);
                map[component] = c;
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);

        /// <summary>A prefab and all its children live outside the scenes.</summary>
        internal bool InScene => !destroyed && (transform.parentTransform is null ? !prefab : transform.parentTransform.gameObject.InScene);

        /// <summary>
        /// Passing false only clears the flag, with none of the OnDisable calls that Unity makes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                Transform old = transform;
                t.localPosition = old.localPosition;
                t.localScale = old.localScale;
                t.rotation = old.rotation;
                t.parentTransform = old.parentTransform;
                t.children = old.children;
                foreach (Transform child in t.children) child.parentTransform = t;
                if (!(t.parentTransform is null)) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
                components[components.IndexOf(old)] = t;
                transform = t;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour && InScene && activeInHierarchy) Host.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (!(found is null)) return found;
            }
            return default;
        }

        /// <summary>
        /// An unknown tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Host.objects)
            {
                if (g.InScene && g.activeInHierarchy && g.tag == tag) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the value, unlike Unity, where it calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
        internal bool awoken, started;

        internal override void Cloned() => awoken = started = false;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now, then one step a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>A child's position follows its parent's.</summary>
        public Vector3 position
        {
            // Only the parent's position is added, and the parent's rotation and scale are
            // ignored, unlike Unity. Rotation is stored as given rather than combined with the
            // parent's.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Moves in world space, unlike Unity, whose Translate moves along the object's own axes by
        /// default.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
