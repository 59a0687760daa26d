// Stands in for the Unity engine's API (UnityEngine.EventSystems: the pointer handler interfaces and PointerEventData).
// Written from the callers; no engine code is copied. No event system dispatches here: the host calls the handlers.
namespace UnityEngine.EventSystems
{
    /// <summary>Marks a pointer event handler.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Receives clicks.</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        /// <summary>The pointer was pressed and released on the object.</summary>
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Receives the start of a drag.</summary>
    public interface IBeginDragHandler : IEventSystemHandler
    {
        /// <summary>A drag starts.</summary>
        void OnBeginDrag(PointerEventData eventData);
    }

    /// <summary>Receives drag moves.</summary>
    public interface IDragHandler : IEventSystemHandler
    {
        /// <summary>The pointer moved while dragging.</summary>
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>Receives the end of a drag.</summary>
    public interface IEndDragHandler : IEventSystemHandler
    {
        /// <summary>A drag ends.</summary>
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>Receives drops.</summary>
    public interface IDropHandler : IEventSystemHandler
    {
        /// <summary>Something was dropped on the object.</summary>
        void OnDrop(PointerEventData eventData);
    }

    /// <summary>Data of a pointer event.</summary>
    public class PointerEventData
    {
    }
}
