// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members the scripts call,
// and what a host needs to build objects and run frames. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity puts warnings in its log instead.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public enum TouchPhase { Began, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    // Set by the host; the frame loop clears what lasts one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;
        public static float scrollWheel;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 can ever read as pressed in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        /// <summary>
        /// Any axis name but "Mouse ScrollWheel" gives 0 here, whereas Unity reads the axis set up
        /// under that name.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
    }

    public class GameObject
    {
        public static List<GameObject> All = new List<GameObject>();
        public string name;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            All.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Enable();
            }
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Switching an object off sends no OnDisable in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
        }

        void Activate()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Enable();
            }
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                child.gameObject.Activate();
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

        public static T[] FindObjectsOfType<T>() where T : class =>
            GameObject.All.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Kept per transform: it does not follow the parent, while in Unity moving a parent moves
        /// its children.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        /// <summary>
        /// Always world up here; Unity's turns with the transform's rotation.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        bool awake;
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        // Unity's messages: a method of that name if the script has one; what it throws is logged, as Unity logs it.
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
            }
        }
    }

    public class MeshFilter : Component { }
    public class LineRenderer : Component { }

    // A sphere: triggers when two overlap, hit by rays.
    public class Collider : Component
    {
        public float radius;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var collider in Component.FindObjectsOfType<Collider>())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = toCentre.x * ray.direction.x + toCentre.y * ray.direction.y + toCentre.z * ray.direction.z;
                float offCentre = toCentre.magnitude * toCentre.magnitude - along * along;
                float distance = along - (float)Math.Sqrt(collider.radius * collider.radius - offCentre);
                if (offCentre <= collider.radius * collider.radius && distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { transform = collider.transform, point = ray.origin + ray.direction * distance };
                }
            }
            return nearest < float.PositiveInfinity;
        }
    }

    // Looks straight down: screen point (x, y) is world (x, 0, y).
    public class Camera : Component
    {
        public float fieldOfView = 60;
        /// <summary>
        /// The first camera found, with no tag check, and an exception when there is none, where
        /// Unity gives null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>()[0];
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, 0, position.y);
        /// <summary>
        /// Ignores the camera's transform and field of view, which Unity's ray depends on.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = new Vector3(position.x, 100, position.y), direction = new Vector3(0, -1, 0) };
    }

    // The frame loop: Start once before the first Update, Update while active, then triggers.
    public static class Engine
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = Component.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                behaviour.Send("Update");
            }

            var colliders = Component.FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Any two overlapping spheres trigger here, with no trigger flag or rigidbody
                    // needed as in Unity, and no OnTriggerExit is ever sent.
                    if (Vector3.Distance(pair.Item1.transform.position, pair.Item2.transform.position) >= pair.Item1.radius + pair.Item2.radius)
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        Trigger(pair.Item1, pair.Item2);
                        Trigger(pair.Item2, pair.Item1);
                    }
                }
            }

            Input.mouseDown = Input.mouseUp = false;
            Input.scrollWheel = 0;
            Input.touches = new Touch[0];
        }

        static void Trigger(Collider collider, Collider other)
        {
            foreach (var behaviour in collider.gameObject.components.OfType<MonoBehaviour>())
            {
                behaviour.Send("OnTriggerEnter", other);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button { }
}
