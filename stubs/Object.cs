// Plain stand-in for the Unity engine, written from what src/ calls; no engine code is in it.
// Object, GameObject, the component classes and Transform: a scene of plain objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate here ignores the rotation argument and passes only the position to Host; Unity
    /// applies the given rotation to the copy.
    /// </summary>
    public class Object
    {
        private static int _nextId;
        internal int _id = ++_nextId;
        internal bool _destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object equals null, as the scripts expect.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !(obj is null) && !obj._destroyed;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        internal Object Clone()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            return copy;
        }

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Host.Instantiate(original, position);

        public static T FindObjectOfType<T>() where T : Object => FindAnyObjectByType<T>();

        public static T FindAnyObjectByType<T>() where T : Object =>
            Host.ActiveObjects().SelectMany(g => g._components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) Host.Scene.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Here SetActive only sets the flag; Unity also runs OnEnable or OnDisable on the object's
        /// components when the state changes.
        /// </summary>
        public void SetActive(bool value) => _activeSelf = value;

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null) return component;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { _gameObject = this };
            _components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that was never defined gives an empty array in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.ActiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => _gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Its messages (Awake, Start, Update, OnTrigger*2D) are private methods that Host finds by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
            }
        }

        /// <summary>
        /// A child sits at its parent's position plus the parent's world scale times its local position.
        /// </summary>
        public Vector3 position
        {
            // This stub has no rotation, so a parent's rotation never affects a child's world
            // position, unlike Unity.
            get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.LossyScale(), localPosition);
            set => localPosition = _parent is null
                ? value
                : Vector3.Scale(value - _parent.position, Vector3.Inverse(_parent.LossyScale()));
        }

        internal Vector3 LossyScale() => _parent is null ? localScale : Vector3.Scale(_parent.LossyScale(), localScale);

        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Find also takes a path such as
        /// "a/b" to reach deeper children.
        /// </summary>
        public Transform Find(string name) => _children.FirstOrDefault(c => c.gameObject.name == name);
    }
}
