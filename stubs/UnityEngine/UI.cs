/*
 * Stand-in for the engine's UI, event system, audio mixer and text packages: components that keep
 * their values for the host to show, and layout groups that place their active children each
 * frame after LateUpdate. Nothing is drawn.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    /// <summary>
    /// Sets the active children side by side from its own position, each one the previous one's
    /// size plus spacing further on.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : Behaviour
    {
        public float spacing;

        protected abstract Vector3 Place(float along);
        protected abstract float Size(RectTransform child);

        internal void Arrange()
        {
            float along = 0;
            foreach (RectTransform child in owner.rect.children.Where(child => child.owner.activeSelf))
            {
                child.localPosition = Place(along);
                along += Size(child) + spacing;
            }
        }
    }

    /// <summary>
    /// Left to right.
    /// </summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override Vector3 Place(float along) => new Vector3(along, 0);
        protected override float Size(RectTransform child) => child.width;
    }

    /// <summary>
    /// Top to bottom.
    /// </summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override Vector3 Place(float along) => new Vector3(0, -along);
        protected override float Size(RectTransform child) => child.height;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly SortedDictionary<string, float> values = new SortedDictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : Behaviour
    {
        public List<string> options = new List<string>();
        public int value;

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions);

        /// <summary>
        /// Nothing is drawn, so there is nothing to refresh.
        /// </summary>
        public void RefreshShownValue()
        {
        }
    }
}
