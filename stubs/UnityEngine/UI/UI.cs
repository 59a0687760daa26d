// Stands in for the Unity engine's API (UnityEngine.UI.Text, Image, Button). Written from the callers; no engine code is
// copied. Nothing is drawn: the values are kept.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI text.</summary>
    public class Text : MonoBehaviour
    {
        /// <summary>The text shown.</summary>
        [SerializeField]
        private string textValue = string.Empty;

        /// <summary>The text colour.</summary>
        [SerializeField]
        private Color colorValue = Color.white;

        /// <summary>The text shown.</summary>
        public string text
        {
            get { return this.textValue; }
            set { this.textValue = value; }
        }

        /// <summary>The text colour.</summary>
        public Color color
        {
            get { return this.colorValue; }
            set { this.colorValue = value; }
        }
    }

    /// <summary>A UI image.</summary>
    public class Image : MonoBehaviour
    {
        /// <summary>The tint colour.</summary>
        [SerializeField]
        private Color colorValue = Color.white;

        /// <summary>The tint colour.</summary>
        public Color color
        {
            get { return this.colorValue; }
            set { this.colorValue = value; }
        }
    }

    /// <summary>A UI button: a click on an enabled button on an active object invokes onClick.</summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>Runs when the button is clicked.</summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Invokes onClick when the button is enabled and its object active.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.IsActiveAndEnabled)
            {
                this.onClick.Invoke();
            }
        }

        /// <summary>The event type of onClick.</summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
