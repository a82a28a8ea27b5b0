// A stand-in for the Unity engine (not the engine): game objects, components and transforms, only
// as far as the game scripts and the example use them. A parent only groups: positions are world
// positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string other) => tag == other;
        /// <summary>
        /// Transform is not in the components list, so GetComponent&lt;Transform&gt;() gives null
        /// here, unlike Unity, where it returns the transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that no object uses gives an empty array; Unity throws for a tag not defined in
        /// the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal GameObject Copy(Vector3 shift)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position + shift;
            copy.transform.rotation = transform.rotation;
            foreach (var c in components)
            {
                // MemberwiseClone copies every field shallowly, so a field pointing into the
                // original's hierarchy still points at the original; Unity remaps such references
                // to the copies.
                var clone = c.Clone();
                clone.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in transform) child.gameObject.Copy(shift).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();

        // A copy at the scene's root, with copies of the components and children.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(position - original.transform.position);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The object and its children leave at the end of the frame.
        public static void Destroy(GameObject gameObject) => Engine.destroyed.Add(gameObject);
    }

    public class MonoBehaviour : Component { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation.Apply(Vector3.forward);
        public Vector3 up => rotation.Apply(Vector3.up);
        public Vector3 right => rotation.Apply(new Vector3(1, 0, 0));
        public Vector3 TransformPoint(Vector3 point) => position + rotation.Apply(point);

        // Turns forward to the point with world up, no roll.
        public void LookAt(Vector3 point)
        {
            var d = point - position;
            if (d.magnitude == 0) return;
            var pitch = -Math.Asin(d.y / d.magnitude) * 180 / Math.PI;
            rotation = Quaternion.Euler(new Vector3((float)pitch, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0));
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }
}
