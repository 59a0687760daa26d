/*
 * Drags a token across the ground plane once the pointer has moved far enough along an allowed
 * axis, and returns it to its start on release. OnBeginDrag records the start pointer and position
 * and sets the shared draggedObject. OnDrag stays in TriggerDist until a threshold is reached,
 * then switches to Dragging and follows the pointer. OnEndDrag puts the token back and sets
 * Waiting.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerTokenDragHandler : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
  public DragTriggerDir DragTriggerDir = DragTriggerDir.None;
  [HideInInspector]
  public DragState DragState;
  /// <summary>
  /// Static, so only one token counts as dragged at a time; the latest OnBeginDrag takes it.
  /// </summary>
  public static PlayerTokenDragHandler draggedObject;
  private Vector3 startMousePosition;
  private Vector3 startPosition;
  private float startDistance;

  public void OnBeginDrag(PointerEventData eventData)
  {
    this.startMousePosition = Input.mousePosition;
    this.DragState = DragState.TriggerDist;
    PlayerTokenDragHandler.draggedObject = this;
    this.startPosition = PlayerTokenDragHandler.draggedObject.transform.position;
    this.startDistance = Vector3.Distance(this.startPosition, Camera.main.transform.position);
  }

  public void OnDrag(PointerEventData eventData)
  {
    if (this.DragState == DragState.TriggerDist)
    {
      // The horizontal axis is tested first. If it reaches the threshold but Horizontal is not
      // allowed, the method returns without testing vertical: with Vertical, a 30 threshold and a
      // 50 by 50 pixel move, no drag starts.
      if (Math.Abs(Input.mousePosition.x - this.startMousePosition.x) >= zfMonoBehaviourSingleton<ParameterHolder>.Instance.DragTriggerDist)
      {
        if (this.DragTriggerDir != DragTriggerDir.Both && this.DragTriggerDir != DragTriggerDir.Horizontal)
          return;
        this.StartDragging();
        this.DragState = DragState.Dragging;
      }
      else
      {
        // The vertical threshold counts only when Vertical or Both is allowed.
        if (Math.Abs(Input.mousePosition.y - this.startMousePosition.y) < zfMonoBehaviourSingleton<ParameterHolder>.Instance.DragTriggerDist || this.DragTriggerDir != DragTriggerDir.Both && this.DragTriggerDir != DragTriggerDir.Vertical)
          return;
        this.StartDragging();
        this.DragState = DragState.Dragging;
      }
    }
    else
    {
      if (this.DragState != DragState.Dragging)
        return;
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      float enter;
      // The pointer ray hits the main screen's GroundPlane, and the token is placed 2 units short
      // of that hit, toward the camera.
      if (zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.GroundPlane.Raycast(ray, out enter))
        PlayerTokenDragHandler.draggedObject.transform.position = ray.GetPoint(enter - 2f);
    }
  }

  private void StartDragging()
  {
    SoundManager.Instance.Play("TilePutDown");
    // The collider is off while dragging and is turned back on in OnEndDrag.
    PlayerTokenDragHandler.draggedObject.GetComponent<BoxCollider>().enabled = false;
  }

  public void OnEndDrag(PointerEventData eventData)
  {
    // A release before the drag started snaps the token back at once with the release sound; a
    // real drag tweens it back instead.
    if (this.DragState == DragState.TriggerDist)
    {
      SoundManager.Instance.Play("ReleaseTile");
      PlayerTokenDragHandler.draggedObject.transform.position = this.startPosition;
    }
    else
      Go.to(PlayerTokenDragHandler.draggedObject.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().position(this.startPosition, false));
    this.DragState = DragState.Waiting;
    this.GetComponent<BoxCollider>().enabled = true;
  }
}
