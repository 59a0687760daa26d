/*
 * Finishes a 2D token drag dropped on this target. It hides the advance UI, sets the token back to
 * Waiting with raycast blocking restored, and requests AdvanceAndEarn for the current player.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.GameScreen;

public class Timeline2DDropHandler : MonoBehaviour, IEventSystemHandler, IDropHandler {

	// Use this for initialization
	public void Start () 
	{
		
	}

	public void OnDrop(PointerEventData eventData)
	{
		// Nothing happens unless a token drag is in the Dragging state.
		if (Player2DTokenDragHandler.draggedObject == null ||
			Player2DTokenDragHandler.draggedObject.DragState != DragState.Dragging)
			return;

        AdvanceInteractionManager.Instance.Hide();

		Player2DTokenDragHandler.draggedObject.DragState = DragState.Waiting;
		Player2DTokenDragHandler.draggedObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        MessageManager.Instance.RequestAdvanceAndEarn(GameHolder<garvoVo.Logic.PXW.Model.PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, garvoVo.Logic.PXW.Model.PXWStatistics>.Instance.GetCurrentGameData().Data.CurrentPlayer, PXWAchievementsManager.Instance);

        zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.DisableAnims();
    }

}
