/*
 * Finishes a token drag dropped here by setting the token back to Waiting, re-enabling its
 * BoxCollider and requesting AdvanceAndEarn for the current player.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.GameScreen;

public class TimelineDropHandler : MonoBehaviour, IEventSystemHandler, IDropHandler {

	// Use this for initialization
	public void Start () 
	{
		
	}

	public void OnDrop(PointerEventData eventData)
    {
        // A drop is ignored when no token is being dragged or the token is not in the Dragging
        // state.
        if (PlayerTokenDragHandler.draggedObject == null ||
            PlayerTokenDragHandler.draggedObject.DragState != DragState.Dragging)
            return;

        PlayerTokenDragHandler.draggedObject.DragState = DragState.Waiting;
        PlayerTokenDragHandler.draggedObject.GetComponent<BoxCollider>().enabled = true;
        MessageManager.Instance.RequestAdvanceAndEarn(GameHolder<garvoVo.Logic.PXW.Model.PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, garvoVo.Logic.PXW.Model.PXWStatistics>.Instance.GetCurrentGameData().Data.CurrentPlayer, PXWAchievementsManager.Instance);
    }
}
