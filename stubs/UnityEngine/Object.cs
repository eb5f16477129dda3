// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and scripts.
// Only what the game's scripts, the example and the other stand-ins call; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Equals compares references only, so a destroyed object is not equal to null through
        /// Equals here. In Unity, Equals treats a destroyed object as equal to null, just as ==
        /// does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
        public static void Destroy(Object o)
        {
            if ((object)o != null) EngineLoop.toDestroy.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
            // This marks the root of the object's hierarchy, so calling it on a child keeps the
            // whole tree. Unity accepts only root objects and warns when given a child.
            if ((object)go != null) go.transform.root.gameObject.kept = true;
        }

        /// <summary>Clones the whole hierarchy; references inside it point at the clones.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.Clone(map, null);
            clone.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component) ((Component)o).Remap(map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            EngineLoop.Wake(clone);
            return map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<T>() != null) return go.GetComponent<T>();
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        internal bool kept;
        internal bool prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return !destroyed && !prefab && activeSelf && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) EngineLoop.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>The new script's Awake runs at once, outside a scene being built.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            if (!EngineLoop.building) EngineLoop.Wake(this);
            return c;
        }

        /// <summary>Calls the method of that name, private too, on every script of the object.</summary>
        public void SendMessage(string methodName)
        {
            if (!Send(methodName, null, false)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Send(methodName, value, true)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Send(string methodName, object value, bool withValue)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && EngineLoop.Call((MonoBehaviour)c, methodName, value, withValue))
                    received = true;
            return received;
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = go;
            go.components.Clear();
            foreach (Component c in components)
            {
                Component copy = c.CloneFor(go);
                map[c] = copy;
                go.components.Add(copy);
            }
            go.transform._parent = parent;
            if ((object)parent != null) parent.children.Add(go.transform);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Clone(map, go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        internal virtual Component CloneFor(GameObject go)
        {
            // Every field is copied, private ones included. Unity's Instantiate copies only
            // serialized fields, so in Unity the clone's other fields start at their initial
            // values.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }

        // Fields that point into the cloned hierarchy are pointed at the clones.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(this) as Object;
                    Object clone;
                    if ((object)value != null && map.TryGetValue(value, out clone)) f.SetValue(this, clone);
                }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Routine> routines = new List<Routine>();
        internal List<Invocation> invocations = new List<Invocation>();

        internal override Component CloneFor(GameObject go)
        {
            var copy = (MonoBehaviour)base.CloneFor(go);
            copy.awoken = copy.started = false;
            copy.routines = new List<Routine>();
            copy.invocations = new List<Invocation>();
            return copy;
        }

        /// <summary>Runs the routine up to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.Method(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var r = new Routine { it = routine, name = methodName };
            routines.Add(r);
            EngineLoop.Advance(this, r);
            return new Coroutine();
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { method = methodName, at = Time.time + time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }
    }

    internal class Routine
    {
        public IEnumerator it;
        public string name;
        public int frame;
        public float until;
        public WWW www;
    }

    internal class Invocation
    {
        public string method;
        public float at;
        public float repeat;
    }

    public class Coroutine { }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Rotation is stored but never turns positions, children or Translate. In Unity, the
        /// object's own rotation and its parents' rotations enter the world position.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        internal override Component CloneFor(GameObject go)
        {
            var copy = (Transform)base.CloneFor(go);
            copy.children = new List<Transform>();
            return copy;
        }

        public Vector3 lossyScale
        {
            get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return (object)_parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if ((object)_parent == null) localPosition = value;
                else
                {
                    Vector3 s = _parent.lossyScale, d = value - _parent.position;
                    localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
                }
            }
        }

        /// <summary>Keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                if ((object)_parent != null) _parent.children.Remove(this);
                _parent = value;
                if ((object)value != null) value.children.Add(this);
                // Only the world position is kept. The localScale is unchanged, so the lossyScale
                // follows the new parent, whereas Unity keeps the world rotation and scale as
                // well.
                position = p;
            }
        }

        public Transform root { get { return (object)_parent == null ? this : _parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only direct children are matched, by name. Unity's Transform.Find also follows paths
        /// such as a/b down the hierarchy.
        /// </summary>
        public Transform Find(string childName) { return children.Find(c => c.name == childName); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Translate(Vector3 translation) { position += translation; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding the script adds no required component, unlike Unity,
        /// which adds it automatically.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
