/*
 * Lets the player drag a 2D token from FromTransform toward ToTransform to request
 * advance-and-earn. DragState starts at TriggerDist until the pointer moves DragTriggerDist in an
 * allowed direction. In Dragging the token follows pointer x, clamped between the start and
 * target, with y raised along an arc. Releasing within 0.1 of the target x sends
 * RequestAdvanceAndEarn and snaps the token back. A drag that never triggered also snaps back, and
 * any other release tweens back. The static draggedObject records the token whose drag began last.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using garvoVo.Logic.PXW.Controller;
using Assets.Scripts.GameScreen;

public class Player2DTokenDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public DragTriggerDir DragTriggerDir = DragTriggerDir.None;
	[HideInInspector]
	public DragState DragState;
	private Vector3 startMousePosition;

	public Transform ToTransform;
	public Transform FromTransform;
	[SerializeField]
	private float YDisplacement;
	private float startEndYPosition;
	private float startXPosition;

	public static Player2DTokenDragHandler draggedObject;


	public void OnBeginDrag(PointerEventData eventData)
	{
		TutorialScreenManager.Instance.Hide();
		startMousePosition = Input.mousePosition;
		DragState = DragState.TriggerDist;
		draggedObject = this;
		startXPosition = FromTransform.position.x;
		startEndYPosition = FromTransform.position.y;

	}

	public void OnDrag(PointerEventData eventData)
	{
		// During the tutorial, drag moves are ignored up to step 18, except at step 14.
		if(MainGameScreenManager.Instance.InTutorial && MainGameScreenManager.Instance.TutorialStep <= 18 && MainGameScreenManager.Instance.TutorialStep != 14)
		{
			return;
		}

		if(DragState == DragState.TriggerDist)
		{
			Vector3 delta = Input.mousePosition - startMousePosition;
			// Horizontal is checked first. If x passes the threshold but only Vertical is allowed,
			// the y test is skipped for that event.
			if(Math.Abs(delta.x) >= ParameterHolder.Instance.DragTriggerDist)
			{
				if(DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Horizontal)
				{
					StartDragging();
					DragState = DragState.Dragging;
				}
			}
			else if(Math.Abs(delta.y) >= ParameterHolder.Instance.DragTriggerDist)
			{
				if(DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Vertical)
				{
					StartDragging();
					DragState = DragState.Dragging;
				}
			}
		}
		else if(DragState == DragState.Dragging)
		{
			float newXPos = Input.mousePosition.x;
			float newYPos = 0f;
			if(newXPos < startXPosition)
			{
				// Past either end the token is clamped to that end at the start height.
				// Overshooting the target therefore still lands on its x.
				newXPos = startXPosition;
				newYPos = startEndYPosition;
			}
			else if(newXPos > ToTransform.position.x)
			{
				newXPos = ToTransform.position.x;
				newYPos = startEndYPosition;
			}
			else
			{
				float xDisplacement = newXPos - startXPosition;
				float totalXDisplacement = ToTransform.position.x - startXPosition;
				float xDistPercentage = xDisplacement / totalXDisplacement;
				// [.0 - 1.0] -> [0.0 - 1.0 - 0.0]
				if(xDistPercentage > .5f)
				{
					// Turns progress into a triangle peaking at the midpoint. Examples: 0.25 and
					// 0.75 both give 0.5; 0.5 gives 1, so y is start plus YDisplacement.
					xDistPercentage = (1 - xDistPercentage) * 2;
				}
				else
				{
					xDistPercentage *= 2;
				}

				newYPos = startEndYPosition + (xDistPercentage * YDisplacement);
			}
			transform.position = new Vector3(newXPos,newYPos,0);
		}
	}

	private void StartDragging()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
		// Stops the token from blocking raycasts to whatever lies under the pointer while it is
		// dragged.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(DragState == DragState.TriggerDist)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.Play("ReleaseTile");
			transform.position = new Vector3(startXPosition,startEndYPosition,0f);
		}
		else if(DragState == DragState.Dragging && Math.Abs(transform.position.x - ToTransform.position.x) < .1f)
		{
			zfMonoBehaviourSingleton<AdvanceInteractionManager>.Instance.Hide();
			DragState = DragState.Waiting;
			GetComponent<CanvasGroup>().blocksRaycasts = true;

			MessageManager.Instance.RequestAdvanceAndEarn(
				GameHolder<garvoVo.Logic.PXW.Model.PXWGame,garvoVo.Logic.PXW.Model.PXWPlayer,garvoVo.Logic.PXW.Model.PXWStatistics>.Instance.GetCurrentGameData().Data.CurrentPlayer,
				PXWAchievementsManager.Instance);
			MonoBehaviourSingleton<SoundManager>.Instance.Play("ReleaseTile");
			transform.position = new Vector3(startXPosition,startEndYPosition,0f);
		}
		else
		{
			// Tweens the static draggedObject back over a full GUIMovementDuration.
			Go.to(draggedObject.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().position(new Vector3(startXPosition,startEndYPosition,0),false));
		}
		// Reset after every end of drag, whichever branch ran.
		DragState = DragState.Waiting;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
