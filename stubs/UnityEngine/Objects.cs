// Stand-in for Unity's object model (UnityEngine): objects, components, behaviours, transforms.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed one equals null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static void DestroyImmediate(Object obj) => (obj ? obj : null)?.Kill();

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, clone => (clone.position, clone.rotation) = (position, rotation));

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();

        static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = source.Copy(parent);
            place?.Invoke(copy.transform);
            copy.SetActive(true);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        internal virtual void Kill() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(o => o.tag == tag);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var cube = new GameObject(type.ToString());
            cube.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
            cube.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            cube.AddComponent<BoxCollider>();
            return cube;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is Behaviour behaviour)
            {
                behaviour.Activate(true);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            var found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>() => InChildren().OfType<T>().ToArray();

        IEnumerable<Component> InChildren() =>
            components.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.InChildren()));

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                InChildren().OfType<Behaviour>().ToList().ForEach(b => b.Activate(value));
            }
        }

        // An inactive copy, fields copied as they are (prefabs are kept inactive, so never awake).
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = false };
            copy.transform.SetParent(parent, false);
            (copy.transform.localPosition, copy.transform.localRotation, copy.transform.localScale) = (transform.localPosition, transform.localRotation, transform.localScale);
            copy.components.AddRange(components.Skip(1).Select(c => c.CloneFor(copy)));
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform).activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        internal override void Kill()
        {
            transform.children.ToList().ForEach(c => c.gameObject.Kill());
            components.ToList().ForEach(c => c.Kill());
            base.Kill();
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    /// <summary>
    /// Receives the engine's messages by name.
    /// </summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                var changed = isEnabled != value;
                isEnabled = value;
                if (changed && awoken && gameObject.activeInHierarchy)
                {
                    Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        // The object became active (Awake once, then OnEnable) or inactive (OnDisable, coroutines end).
        internal void Activate(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled && awoken)
            {
                Send(active ? "OnEnable" : "OnDisable");
            }
            if (!active)
            {
                Engine.coroutines.RemoveAll(c => c.owner == this);
            }
        }

        // An exception is logged and the frame goes on.
        internal void Send(string message, params object[] args)
        {
            try
            {
                if (Engine.Find(GetType(), message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                {
                    ((MonoBehaviour)this).StartCoroutine(routine);
                }
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception);
            }
        }

        internal override void Kill()
        {
            if (gameObject.activeInHierarchy)
            {
                Activate(false);
            }
            if (awoken)
            {
                Send("OnDestroy");
            }
            base.Kill();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.MoveNext())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Vector3 position
        {
            get => TransformPoint(Vector3.zero);
            set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent is null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(localRotation) * ((parent is null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        internal void SetParent(Transform value, bool worldPositionStays)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (worldPositionStays)
            {
                (position, rotation) = (worldPosition, worldRotation);
            }
        }
    }

    public enum PrimitiveType
    {
        Cube
    }

    /// <summary>
    /// Declared only: editor attributes and per-renderer material values.
    /// </summary>
    public sealed class TextAreaAttribute : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class MaterialPropertyBlock
    {
    }
}
