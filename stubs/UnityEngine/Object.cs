/*
 * Stand-in for the engine: objects, game objects and components. A destroyed object reads as null
 * through ==, != and the bool conversion, and reaching for the transform, gameObject or components
 * of it throws. Destroy takes effect at the end of the frame (Engine.Frame).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object obj) => obj is null || obj.destroyed;

        public static void Destroy(Object obj)
        {
            Engine.destroying.Add(obj);
        }

        /// <summary>
        /// Copies the tree of original under parent at that world position and rotation; the copy
        /// is named "<name>(Clone)" and its components are awoken at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Copy(original, parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.rect.Attach(parent);
            copy.rect.localPosition = original.rect.localPosition;
            copy.rect.localRotation = original.rect.localRotation;
            copy.rect.width = original.rect.width;
            copy.rect.height = original.rect.height;
            foreach (Component from in original.components.Skip(1))
            {
                Component to = (Component)Activator.CreateInstance(from.GetType());
                // Public fields are what the editor serializes, unless marked NonSerialized.
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(to, field.GetValue(from));
                    }
                }
                copy.Attach(to);
            }
            foreach (Transform child in original.rect.children)
            {
                Copy(child.gameObject, copy.rect);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rect = new RectTransform();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(rect);
            Engine.roots.Add(rect);
        }

        public Transform transform => Alive().rect;
        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (rect.parentTransform is null || rect.parentTransform.owner.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return Alive().components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Alive().components.OfType<T>().ToArray();
        }

        /// <summary>
        /// During play the new component is awoken at once; while a scene is built, Awake waits
        /// for the whole scene.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Alive().Attach(component);
            if (Engine.InScene(this))
            {
                Engine.Awaken(component);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        GameObject Alive()
        {
            if (destroyed)
            {
                throw new InvalidOperationException("The object " + name + " has been destroyed but you are still trying to access it.");
            }
            return this;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => destroyed ? throw new InvalidOperationException("The component of " + owner.name + " has been destroyed.") : owner;
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine sends its messages (Awake, Start, Update, LateUpdate, FixedUpdate) to the
    /// script's own methods of those names, found by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Engine.Routine routine in Engine.routines)
            {
                routine.stopped |= ReferenceEquals(routine.owner, this);
            }
        }
    }
}
