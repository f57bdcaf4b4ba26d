// Stand-in for Unity: objects, game objects, components and transforms.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones a game object with its components and children; fields that pointed into the
        /// original point at the clone's own counterparts. The clone joins the running scene.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here, while Unity also accepts a component.
            // MemberwiseClone copies every field shallowly, private ones included, so a list field
            // stays shared with the original and its elements are not remapped. Unity instead
            // copies serialized fields, with references in lists remapped.
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy((GameObject)original, map);
            foreach (Object copy in map.Values)
            {
                for (System.Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && map.TryGetValue(value, out Object counterpart))
                            field.SetValue(copy, counterpart);
                    }
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Player.objects.AddRange(clone.Hierarchy());
            Player.Awaken(clone.Hierarchy());
            return clone;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = source.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
            ((Transform)map[source.transform]).children = source.transform.children.Select(child =>
            {
                Copy(child.gameObject, map);
                return (Transform)map[child];
            }).ToList();
            return copy;
        }

        /// <summary>Takes effect at the end of the frame for a game object, at once for anything else.</summary>
        public static void Destroy(Object obj)
        {
            // A component is only flagged and stays in its object's list, so GetComponent and
            // FindObjectsOfType still return it. Unity removes it at the end of the frame.
            if (obj is GameObject gameObject)
                Player.doomed.Add(gameObject);
            else
                obj.destroyed = true;
        }

        public static void DestroyImmediate(Object obj)
        {
            var gameObject = (GameObject)obj;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (GameObject go in gameObject.Hierarchy().ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                Player.objects.Remove(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            foreach (GameObject go in ((GameObject)target).Hierarchy())
                go.kept = true;
        }

        /// <summary>The components of type T on the active objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public Transform transform;
        public int layer;
        public string tag = "Untagged";

        /// <summary>A new game object joins the running scene, as in Unity.</summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity. An object activated for the first
        /// time is awoken at the next Frame here, rather than at once as in Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>Adding a RectTransform replaces the plain Transform, as a UI object has.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here; it waits for the next Awaken. Unity calls it inside
            // AddComponent when the object is active.
            T component = new T { gameObject = this, name = name };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, whatever its access, on every MonoBehaviour here, with no
        /// parameter or with the value.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = MonoBehaviour.Message(behaviour.GetType(), methodName);
                if (method == null)
                    continue;
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
                received = true;
            }
            if (!received)
                System.Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        internal bool awoken, started;

        internal static MethodInfo Message(System.Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
                messages[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        internal bool Live => enabled && !gameObject.destroyed && gameObject.activeInHierarchy;

        internal void Call(string message) => Message(GetType(), message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Settable here, whereas Unity's RectTransform.rect is read-only and derived from anchors
        /// and size.
        /// </summary>
        public Rect rect;
    }
}
