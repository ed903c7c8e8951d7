// Stand-in for Unity: objects, game objects, components, transforms and MonoBehaviour, with Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out var mine)) f.SetValue(c, mine);
            copy.transform.position = position;
            Engine.Add(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, activeSelf = o.activeSelf };
            g.transform.position = o.transform.position;
            map[o] = g;
            map[o.transform] = g.transform;
            foreach (var c in o.components.Skip(1))
            {
                // Copies every field, awoken and started too, so a copy of a running object skips
                // Awake and Start; Unity runs Awake on each new instance.
                var k = c.Clone();
                k.gameObject = g;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var child in o.transform.children) Copy(child.gameObject, map).transform.SetParent(g.transform);
            return g;
        }

        /// <summary>
        /// Takes only GameObjects, unlike Unity, and a destroyed object never compares equal to
        /// null as it does in Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public bool inScene;
        public List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Vector3 pos;
        public Transform parent;
        public List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => pos;
            set
            {
                var moved = value - pos;
                pos = value;
                foreach (var c in children) c.position += moved;
            }
        }

        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// The old parent keeps this child in its list; Unity detaches it first.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
