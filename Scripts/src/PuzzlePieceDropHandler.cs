/*
 * Handles drops of a piece dragged by PuzzlePieceDragHandler and finishes the buy or placement
 * step for the current InteractionState. It sets the piece's DragState to Waiting, so the
 * OnEndDrag that follows skips its own commit logic and the buy request goes out once per drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.GameScreen;
using garvoVo.Logic.PXW.Model;

public class PuzzlePieceDropHandler : MonoBehaviour, IEventSystemHandler, IDropHandler {

    // Use this for initialization
	public void Start () {
	}

	public void OnDrop(PointerEventData eventData)
	{
        // Drops are ignored unless a piece drag has passed its trigger distance.
        if (PuzzlePieceDragHandler.draggedObject == null ||
			PuzzlePieceDragHandler.draggedObject.DragState != DragState.Dragging)
			return;

		if (MainGameScreenManager.Instance.InteractionState == InteractionState.PieceBuying) {
			int pieceIndex = PuzzlePieceDragHandler.draggedObject.GetComponent<PieceHandler>().PieceIndex;
            PuzzleCircleManager.Instance.RemovePriceTag(pieceIndex);
            PuzzleCircleManager.Instance.ClearDragging();
			PuzzlePieceDragHandler.draggedObject.DragState = DragState.Waiting;
			PuzzlePieceDragHandler.draggedObject.GetComponent<BoxCollider>().enabled = true;
            MessageManager.Instance.RequestBuyPiece(GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.CurrentPlayer, pieceIndex);

            zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.DisableAnims();
        }else if(MainGameScreenManager.Instance.InteractionState == InteractionState.PiecePlacing) {

            PXWGame game = GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
            var currentPlayerIndex = 0;
            // Player two uses board manager 1, everyone else 0.
            if (game.CurrentPlayer == game.PlayerTwoID)
            {
                currentPlayerIndex = 1;
            }

            
            // Only a piece that OnDrag parented to a Board-layer cell counts; otherwise the state
            // stays Dragging and OnEndDrag tweens the piece back.
            if (PuzzlePieceDragHandler.draggedObject.transform.parent != null && PuzzlePieceDragHandler.draggedObject.transform.parent.gameObject.layer == LayerMask.NameToLayer("Board"))
            {
				PuzzlePieceDragHandler.draggedObject.DragState = DragState.Waiting;
				PuzzlePieceDragHandler.draggedObject.transform.localPosition = new Vector3();
				PuzzleCircleManager.Instance.HidePriceTags();
				MainGameScreenManager.Instance.PlayerBoardManagers[currentPlayerIndex].PlaceButton.StartTransition("Enter");
				MainGameScreenManager.Instance.PlayerBoardManagers[currentPlayerIndex].PlaceButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
	}
}
