// Stand-in for Unity's engine (UnityEngine), not the engine: the members that the scripts call, and
// the engine's part that a scene needs to run them (objects, messages, frames, input, rays). No
// rendering; no physics but rays against axis-aligned boxes and bodies moving by their velocity
// (no gravity, friction or collisions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name;

        // Copies the object with its components (not its children) under parent
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy's activeSelf is true whatever the original's is, and MemberwiseClone leaves
            // component fields pointing at the original's targets. Unity copies the active state
            // and points references within the copied object at the copy.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                copy.Attach((Component)component.MemberwiseClone());
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag; Unity throws for a tag not defined in the project's tag
        /// list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            scene.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Matches the whole name only; Unity also takes a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
                if (activeInHierarchy) behaviour.Activated(true);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Activated(value);
        }

        void Activated(bool on)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Activated(on);
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activated(on);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) Toggled(value);
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
        internal virtual void Toggled(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Activated(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled) Toggled(on);
        }

        internal override void Toggled(bool on)
        {
            if (awoken) Send(on ? "OnEnable" : "OnDisable");
        }

        // Calls the message by name, the first found up the class chain, as the engine does
        internal void Send(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    // DoNotWrapExceptions lets an exception from a message leave Send and stop the
                    // loop that called it; Unity logs the exception and goes on to the next
                    // component.
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        // Keeps the world position and rotation
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class Rigidbody : Component { public Vector3 velocity; }
    public class Camera : Behaviour { }
    public class MeshRenderer : Component { public Material material = new Material(); }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Mesh : Object { }
    public class Shader : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// Any parameter name is stored and read back; Unity warns for a parameter that the
        /// controller does not define.
        /// </summary>
        public void SetBool(string parameter, bool value) => parameters[parameter] = value;
        public void SetInteger(string parameter, int value) => parameters[parameter] = value;
        public bool GetBool(string parameter) => parameters.TryGetValue(parameter, out object value) && (bool)value;
        public int GetInteger(string parameter) => parameters.TryGetValue(parameter, out object value) ? (int)value : 0;
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // Where the ray enters the box, within maxDistance; a ray that starts inside does not hit
        internal bool Hit(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 a = transform.TransformPoint(center - size / 2), b = transform.TransformPoint(center + size / 2);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float t1 = (Math.Min(a[axis], b[axis]) - origin[axis]) / direction[axis];
                float t2 = (Math.Max(a[axis], b[axis]) - origin[axis]) / direction[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit && enter <= maxDistance;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider>()
                .Any(box => box.enabled && box.Hit(origin, direction.normalized, maxDistance));

        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, maxDistance);
    }

    public enum KeyCode { A, D, S, W, LeftShift }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        static int buttonDown = -1;
        public static Vector3 mousePosition;

        /// <summary>
        /// An unknown key name gives false here; Unity throws for a name it does not know.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(key == KeyCode.LeftShift ? "left shift" : key.ToString().ToLower());
        public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
        public static bool GetMouseButtonDown(int button) => button == buttonDown;

        internal static void Set(IEnumerable<string> keys, int button)
        {
            heldBefore = held;
            held = new HashSet<string>(keys);
            buttonDown = button;
        }
    }

    /// <summary>
    /// Fixed at 0.02 for every frame, so a body with velocity 4 moves 0.08 a frame; Unity's is
    /// read-only and measures each frame.
    /// </summary>
    public static class Time { public static float deltaTime = 0.02f; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        // Missing art loads as a blank placeholder; prefabs are scene assets and are not there
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return null;
            // Unity returns null where no asset is at the path.
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    // The engine's player loop, for the example and the tests: not part of Unity's API
    public static class Engine
    {
        static GameObject pointed;

        public static void Reset()
        {
            GameObject.scene.Clear();
            pointed = null;
            Input.Set(new string[0], -1);
            Input.Set(new string[0], -1);
        }

        // One frame: the pointer over an object (or null), the mouse button that goes down (-1 none)
        // and the keys held; then Start, Update, LateUpdate, and bodies moved by their velocity
        public static void Frame(GameObject over, int button, params string[] keys)
        {
            Input.Set(keys, button);
            PointerEventData pointer = new PointerEventData { button = (PointerEventData.InputButton)Math.Max(button, 0) };
            if (over != pointed)
            {
                if (pointed != null)
                {
                    foreach (IPointerExitHandler handler in pointed.components.OfType<IPointerExitHandler>()) handler.OnPointerExit(pointer);
                    Send(pointed.components, "OnMouseExit");
                }
                pointed = over;
                if (over != null)
                {
                    foreach (IPointerEnterHandler handler in over.components.OfType<IPointerEnterHandler>()) handler.OnPointerEnter(pointer);
                    // Sent whether or not the object has a collider; Unity sends OnMouseEnter and
                    // OnMouseExit only to objects whose collider the mouse ray hits.
                    Send(over.components, "OnMouseEnter");
                }
            }
            if (over != null && button >= 0)
                foreach (IPointerClickHandler handler in over.components.OfType<IPointerClickHandler>()) handler.OnPointerClick(pointer);

            List<Component> components = GameObject.scene.SelectMany(o => o.components).ToList();
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            Send(components, "Update");
            Send(components, "LateUpdate");
            // Bodies move once per frame, after LateUpdate; Unity steps physics before Update, at
            // a fixed rate apart from the frame rate.
            foreach (Rigidbody body in components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy))
                body.transform.position += body.velocity * Time.deltaTime;
        }

        static void Send(List<Component> components, string message)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                if (behaviour.isActiveAndEnabled) behaviour.Send(message);
        }
    }
}
