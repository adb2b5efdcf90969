// A stand-in for the Unity engine: objects, their components and the 2D transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static readonly List<Object> doomed = new List<Object>();

        /// <summary>Done at the end of the frame.</summary>
        public static void Destroy(Object obj) => doomed.Add(obj);

        internal static void DestroyDoomed()
        {
            foreach (Object obj in doomed.ToArray())
                obj.Kill();
            doomed.Clear();
        }

        internal virtual void Kill() => destroyed = true;

        static bool Alive(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a) ? a : null, Alive(b) ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => Alive(obj);

        /// <summary>Clones the object with its components and children; references within it point at the clone.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clones = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(parent, clones);
            // The clone is always made active here; Unity keeps the original's active state, so an
            // inactive prefab would give an inactive clone.
            copy.activeSelf = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in clones.Values.OfType<Component>())
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(component) is Object value && clones.TryGetValue(value, out Object clone))
                        field.SetValue(component, clone);
            // Awake runs here on every cloned behaviour, including those under inactive children,
            // where Unity waits until the object becomes active.
            foreach (MonoBehaviour behaviour in clones.Values.OfType<MonoBehaviour>())
                behaviour.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        public readonly Transform transform;
        public int layer;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            transform.transform = transform;
            all.Add(this);
        }

        internal bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable message is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake waits for the next Host.Step here, while Unity calls it inside AddComponent when
        /// the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, transform = transform };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject { name = name, layer = layer, activeSelf = activeSelf };
            clones[this] = copy;
            clones[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.angle = transform.angle;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent, false);
            foreach (Component component in components)
                copy.components.Add((Component)(clones[component] = component.Clone()));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, clones);
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            transform.destroyed = true;
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Kill();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Object Clone() => (Object)MemberwiseClone();

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    /// <summary>Position, scale and a rotation about z only; setting the parent keeps the world pose.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            float worldAngle = eulerAngles.z;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = new Vector3(0, 0, worldAngle);
            }
        }

        float parentAngle => parentTransform == null ? 0 : parentTransform.parentAngle + parentTransform.angle;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles { get => Euler(parentAngle + angle); set => angle = value.z - parentAngle; }
        public Vector3 localEulerAngles { get => Euler(angle); set => angle = value.z; }
        public Quaternion rotation { get => Quaternion.Euler(0, 0, parentAngle + angle); set => angle = value.z - parentAngle; }
        public Vector3 up => Turn(Vector3.up, parentAngle + angle);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z), angle);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 turned = Turn(inParent - localPosition, -angle);
            return new Vector3(turned.x / localScale.x, turned.y / localScale.y, turned.z / localScale.z);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        static Vector3 Euler(float z) => new Vector3(0, 0, (z % 360 + 360) % 360);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
            return new Coroutine();
        }

        /// <summary>Calls the message method of that name, public or private, as the engine does.</summary>
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal void Wake()
        {
            awoken = true;
            started = false;
            Send("Awake");
        }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public bool isKinematic, simulated = true;
        internal Vector2 force;

        public void AddForce(Vector2 force) => this.force += force;
    }

    /// <summary>A circle of this radius about the object's position, for the stand-in's contact test.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class SpringJoint2D : Behaviour
    {
        public Vector2 anchor, connectedAnchor;
        public Rigidbody2D connectedBody;
        public bool autoConfigureConnectedAnchor = true, autoConfigureDistance = true;
        public float frequency = 1, distance = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
