/*
 * Stand-in for the engine: transforms. World position = parent's world position + localPosition;
 * rotation and scale are not applied to children. Every object's transform is a RectTransform, a
 * Transform with a width and a height, placed by the layout groups of UnityEngine.UI.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal RectTransform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Looks among the direct children, active or not, by name.
        /// </summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            Siblings().Remove(this);
            parentTransform = (RectTransform)parent;
            Siblings().Add(this);
        }

        List<Transform> Siblings()
        {
            return parentTransform is null ? Engine.roots : parentTransform.children;
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public float width;
        public float height;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                width = size;
            }
            else
            {
                height = size;
            }
        }
    }
}
