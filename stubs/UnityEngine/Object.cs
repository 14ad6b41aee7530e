// A plain stand-in for the Unity engine's objects, not the engine itself: GameObjects and their
// components, cloning with references remapped, finding and destroying, as ../shared/ENGINE.md
// describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones the object with its children and components; serialized fields are copied, and
        /// those that point inside the original point at the clone's own objects.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, clones);
            foreach (KeyValuePair<Object, Object> pair in clones.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            object value = field.GetValue(pair.Key);
                            Object reference = value as Object;
                            if (reference != null && clones.ContainsKey(reference))
                            {
                                value = clones[reference];
                            }
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            clone.transform.SetParent(parent);
            GameObject[] made = clone.transform.Hierarchy().ToArray();
            foreach (GameObject gameObject in made)
            {
                Engine.Add(gameObject);
            }
            Engine.Awake(made);
            return clone;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> clones)
        {
            GameObject clone = new GameObject(original.name);
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            clones[original] = clone;
            clones[original.transform] = clone.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                clones[component] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, clones).transform.SetParent(clone.transform);
            }
            return clone;
        }

        /// <summary>A GameObject goes with its children, a component alone, at the end of the frame.</summary>
        public static void Destroy(Object target)
        {
            Engine.Destroy(target);
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws InvalidCastException here; Unity also
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : class
        {
            // Here the first match in creation order; Unity promises no order.
            return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static T FindAnyObjectByType<T>() where T : class
        {
            return FindObjectOfType<T>();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool destroyed;

        public string tag { get; set; }
        public bool activeSelf { get; private set; }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Made while a scene is built, it joins that scene; made otherwise, it is a prefab.</summary>
        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            // In Unity a GameObject made at any time joins the active scene. Here one made outside
            // a scene build is never listed, updated, shown or found.
            if (Engine.Building)
            {
                Engine.Add(this);
            }
        }

        /// <summary>
        /// Here no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }
    }

    public class Component : Object
    {
        internal bool started;
        internal bool destroyed;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the routine up to its first yield at once; the frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent { get; private set; }
        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>World position: the parent's position plus the local one.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Keeps the local position, so a child sits where its parent is.</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead.
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { gameObject }.Concat(children.SelectMany(c => c.Hierarchy()));
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Only moves by velocity each frame; Unity's physics would also apply gravity and
        /// collisions.
        /// </summary>
        private void Update()
        {
            transform.position = transform.position + new Vector3(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime, 0f);
        }
    }

    /// <summary>Keeps the parameters it is given; nothing is animated.</summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return parameters.ContainsKey(name) && parameters[name];
        }
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }
}
