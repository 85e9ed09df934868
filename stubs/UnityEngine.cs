// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours,
// and the cloning Instantiate. Plain: no renderer, no physics, only what the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the whole object with its children and components; a reference that pointed
        /// inside the original points at the clone's own part.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(GameObjectOf(original), copies);
            foreach (Object part in copies.Values)
            {
                if (part is Component component)
                    PointInside(component, copies);
            }
            copy.name += "(Clone)";
            copy.transform.parent = null;
            return (T)copies[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            // The rotation is ignored here, so only the position is set. Unity sets both on the
            // clone.
            GameObjectOf(copy).transform.position = position;
            return copy;
        }

        /// <summary>
        /// No renderer holds native memory here (Share destroys its capture texture), so the
        /// garbage collector frees the object.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }

        static GameObject GameObjectOf(Object original) => original as GameObject ?? ((Component)original).gameObject;

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            // MemberwiseClone copies every field, private and unserialized ones included, and a
            // list or array field stays shared with the original. Unity copies only serialized
            // fields and gives the clone its own collections.
            var copy = (GameObject)source.MemberwiseClone();
            copies[source] = copy;
            copy.components = new List<Component>();
            foreach (Component part in source.components)
            {
                var partCopy = (Component)part.MemberwiseClone();
                partCopy.gameObject = copy;
                copies[part] = partCopy;
                copy.components.Add(partCopy);
                if (partCopy is MonoBehaviour behaviour)
                    PlayerLoop.Join(behaviour);
            }
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
                copy.transform.children.Add(Copy(child.gameObject, copies).transform);
            PlayerLoop.gameObjects.Add(copy);
            return copy;
        }

        static void PointInside(Component component, Dictionary<Object, Object> copies)
        {
            for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object inside))
                        field.SetValue(component, inside);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            PlayerLoop.gameObjects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
            // behaviours.
            active = value;
        }

        /// <summary>
        /// A RectTransform takes the place of the plain Transform, as on a UI object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            if (part is Transform)
                components[0] = part;
            else
                components.Add(part);
            if (part is MonoBehaviour behaviour)
                PlayerLoop.Join(behaviour);
            return part;
        }

        public T GetComponent<T>()
        {
            foreach (Component part in components)
            {
                if (part is T found)
                    return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Holds position, rotation and scale as they are set; a parent does not move its children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localEulerAngles
        {
            // Local and world angles are one value here. In Unity they differ once a parent is
            // rotated.
            get => eulerAngles;
            set => eulerAngles = value;
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Schedule(this, methodName, time);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Run(routine);
        }
    }

    public class Camera : Component
    {
        public float aspect => (float)Screen.width / Screen.height;
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Any clip name gets a fresh state here. Unity gives null for a clip the component does
        /// not have.
        /// </summary>
        public AnimationState this[string clip] => states.TryGetValue(clip, out AnimationState state) ? state : states[clip] = new AnimationState();

        /// <summary>
        /// No renderer: nothing is drawn.
        /// </summary>
        public bool Play() => true;
    }

    public class AnimationState
    {
        public float length, speed = 1f, time;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}
