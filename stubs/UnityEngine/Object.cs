// Stand-in for the Unity engine: game objects, components, scripts and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int objectsMade;
        readonly int instanceID = ++objectsMade;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public int GetInstanceID() => instanceID;

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyed.Add(obj);

        /// <summary>
        /// Only null counts as false here, unlike Unity, where a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null);
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scene, in the order of creation.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Active itself and under active parents only.</summary>
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        /// <summary>A sphere of radius 0.5 or a cylinder 1 wide and 2 high, with a collider and a renderer.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            if (type == PrimitiveType.Sphere)
            {
                primitive.AddComponent<SphereCollider>();
            }
            else
            {
                // Unity gives its cylinder a capsule collider; here the cylinder has a box.
                primitive.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
            }
            primitive.AddComponent<Renderer>();
            return primitive;
        }
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Cylinder = 2
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Calls the method, private or public, on every script of this object and its active children.</summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Host.Send(script, methodName);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.BroadcastMessage(methodName, options);
                }
            }
        }
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield, then on from the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Advance())
            {
                coroutines.Add(coroutine);
            }
        }
    }

    internal class Coroutine
    {
        readonly IEnumerator routine;
        int resumeFrame;
        float resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Due => Host.frame >= resumeFrame && Time.time >= resumeTime;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Advance()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeFrame = Host.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, whereas Unity adds the required component along with the
        /// script.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class Transform : Component
    {
        Vector3 ownPosition = Vector3.zero;
        Quaternion ownRotation = Quaternion.identity;
        Vector3 ownScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => ownPosition;
            set => ownPosition = value;
        }

        public Quaternion localRotation
        {
            get => ownRotation;
            set => ownRotation = value;
        }

        public Vector3 localScale
        {
            get => ownScale;
            set => ownScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => ownRotation.eulerAngles;
            set => ownRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? ownPosition : parentTransform.TransformPoint(ownPosition);
            set => ownPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? ownRotation : parentTransform.rotation * ownRotation;
            set => ownRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        internal Vector3 lossyScale => parentTransform == null ? ownScale : Vector3.Scale(parentTransform.lossyScale, ownScale);

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Setting it keeps the world position, rotation and scale, as the engine does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                ownScale = value == null ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform GetChild(int index) => children[index];

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = ownPosition + ownRotation * Vector3.Scale(ownScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Vector3.Divide(Quaternion.Inverse(ownRotation) * (inParent - ownPosition), ownScale);
        }

        /// <summary>Moves along this transform's own axes.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        /// <summary>Turns about this transform's own axes.</summary>
        public void Rotate(Vector3 eulers) => ownRotation = ownRotation * Quaternion.Euler(eulers);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
