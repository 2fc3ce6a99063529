// Stand-in for the Unity engine, which these machines lack: the objects, components and transforms
// that the scripts of src/ use, written from what they call. Rotations are not modelled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Copies the original's GameObject with every component and its field values, and returns the
        /// copy's component of the original's type (or the copy itself).
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components.Skip(1))
            {
                copy.Add(component.Copy());
            }
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        /// <summary>Removes a component or a GameObject at the end of the step in which the delay runs out.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                PlayerLoop.destroys.Add((Time.time + t, obj));
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>An asset (a prefab) stays out of play: it is only copied.</summary>
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!asset)
            {
                PlayerLoop.objects.Add(this);
            }
        }

        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the named method, private ones included, after the given seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((Time.time + time, this, methodName));
        }
    }

    /// <summary>A parent that moves carries its children; Translate moves along the world axes.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;
        public Quaternion rotation;

        public Vector3 position
        {
            get { return parent == null ? local : parent.position + local; }
            set { local = parent == null ? value : value - parent.position; }
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            this.parent = parent;
            parent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }
}
