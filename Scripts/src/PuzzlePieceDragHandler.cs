/*
 * Lets the player drag a puzzle piece, either to buy it or to place it on the player's own board,
 * depending on MainGameScreenManager's InteractionState. OnBeginDrag moves the drag from Waiting
 * to TriggerDist, and OnDrag moves it to Dragging once the pointer has travelled far enough along
 * an allowed axis. While dragging, the piece follows the pointer over a ground plane and is
 * test-placed on the Board cell beneath it. OnEndDrag then requests the buy, shows the place
 * button or tweens the piece back, and the static draggedObject lets drop handlers share this
 * state.
 */
using System;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.GameScreen;

public class PuzzlePieceDragHandler : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Pointer position when the drag began; OnDrag measures the trigger distance from it.
    /// </summary>
    private Vector3 startMousePosition;
	/// <summary>
	/// Axes along which movement can turn a press into a drag; None makes OnBeginDrag skip its
	/// buying setup and makes OnEndDrag return at once.
	/// </summary>
	public DragTriggerDir DragTriggerDir = DragTriggerDir.None;
	[HideInInspector]
	public DragState DragState = DragState.Waiting;
	/// <summary>
	/// Set in OnBeginDrag and never cleared here; PuzzlePieceDropHandler reads it to find the piece
	/// being dragged.
	/// </summary>
	public static PuzzlePieceDragHandler draggedObject;


	/// <summary>
	/// Parent and local position saved by StartDragging, so OnEndDrag can put back a piece that was
	/// not left on the board.
	/// </summary>
	private Transform startTransform;
	private Vector3 startLocalPosition;

	/// <summary>
	/// Assigned only in OnBeginDrag's non-buying branch and never cleared, so it holds the value
	/// from the last such drag; OnEndDrag replays it when the piece returns.
	/// </summary>
	private string currentPlaceTransition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide();

        startMousePosition = Input.mousePosition;
		DragState = DragState.TriggerDist;
		draggedObject = this;

		// If the piece sits on a rotating circle, the event is forwarded so the circle reacts as
		// well; OnDrag keeps forwarding during the trigger phase.
		if(draggedObject.transform.parent != null && draggedObject.transform.parent.GetComponent<CircleRotatorDragHandler>() != null) {
			draggedObject.transform.parent.GetComponent<CircleRotatorDragHandler>().OnBeginDrag(eventData);
		}

        PXWGame game = GameHolder<garvoVo.Logic.PXW.Model.PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, garvoVo.Logic.PXW.Model.PXWStatistics>.Instance.GetCurrentGameData().Data;

        // 0 when the current player is PlayerOneID, otherwise 1; this selects the entry in
        // PlayerBoardManagers.
        int currentPlayerIndex = 0;

        if (game.CurrentPlayer != game.PlayerOneID)
        {
            currentPlayerIndex = 1;
        }

		if(MainGameScreenManager.Instance.InteractionState == Assets.Scripts.GameScreen.InteractionState.PieceBuying) {


			if(DragTriggerDir == DragTriggerDir.None)
				return;
            
			PuzzleCircleManager.Instance.DraggedParent = draggedObject.transform.parent;

            MainGameScreenManager.Instance.PlayerBoardManagers[currentPlayerIndex].GetComponent<zfTransformTweener>().StartTransition("Enter");

            // (index + 1) % 2 gives the other player, so index 0 makes board 1 exit and index 1
            // makes board 0 exit.
            MainGameScreenManager.Instance.PlayerBoardManagers[(currentPlayerIndex + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit");

        }else {
            currentPlaceTransition = MainGameScreenManager.Instance.PlayerBoardManagers[currentPlayerIndex].PlaceButton.CurrentTransition;
		}
    }

	public void OnDrag(PointerEventData eventData)
    {
		// Horizontal movement is tested first, and the vertical test runs only if that did not
		// start the drag. With DragTriggerDist 20 and Vertical only, a move of (25, 5) starts
		// nothing, while (5, 25) starts the drag.
		if(DragState == DragState.TriggerDist) {
			var dPos = Input.mousePosition - startMousePosition;
			if(Math.Abs(dPos.x) >= ParameterHolder.Instance.DragTriggerDist) {
				if(DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Horizontal) {
					StartDragging();
					DragState = DragState.Dragging;
				}
			}

			if(DragState == DragState.TriggerDist && Math.Abs(dPos.y) >= ParameterHolder.Instance.DragTriggerDist) {
				if(DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Vertical) {
					StartDragging();
					DragState = DragState.Dragging;
				}
			} 

			if(draggedObject.transform.parent != null && draggedObject.transform.parent.GetComponent<CircleRotatorDragHandler>() != null) {
				draggedObject.transform.parent.GetComponent<CircleRotatorDragHandler>().OnDrag(eventData);
			}
		}else if(DragState == DragState.Dragging) { 

			int piece = draggedObject.GetComponent<PieceHandler>().PieceIndex;
			int zMultiplier = 1;
			// Pieces with index 1000 or higher get three times the vertical screen offset; a
			// DragDisplacement.y of 30 becomes 90.
			if(piece >= 1000)
				zMultiplier = 3;
			Vector3 mousePos = new Vector3(Input.mousePosition.x + ParameterHolder.Instance.DragDisplacement.x,
			                               Input.mousePosition.y + ParameterHolder.Instance.DragDisplacement.y * zMultiplier,
			                               Input.mousePosition.z);
			var ray = Camera.main.ScreenPointToRay (mousePos);

				if(MainGameScreenManager.Instance.InteractionState == Assets.Scripts.GameScreen.InteractionState.PieceBuying) {
                    PXWGame game = GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
                    var currentPiece = game.AllPieces[draggedObject.GetComponent<PieceHandler>().PieceIndex];

                    float distance;
					if (MainGameScreenManager.Instance.GroundPlane.Raycast (ray, out distance)) {
						// The piece is pulled 2 units back toward the camera from where the ray
						// meets the ground plane.
						draggedObject.transform.position = ray.GetPoint (distance - 2);
					}

					// The test ray points along the piece's down axis, is reversed for flipped
					// pieces, and reaches only 3 units into the Board layer.
					var direction = -draggedObject.transform.up;
					if(currentPiece.Flipped)
						       direction *= -1;
					
					var tilePlaceRay = new Ray(draggedObject.transform.position,
								           direction);

					Debug.DrawRay(tilePlaceRay.origin, tilePlaceRay.direction * 3);
                    
					int layerMask = 1 << LayerMask.NameToLayer("Board");
                    RaycastHit hit;
                    if (Physics.Raycast(tilePlaceRay, out hit, 3, layerMask))
					{
						var bpc = hit.transform.GetComponent<BoardPieceCollider>();
                        // BoardController.PlacePiece decides whether the piece fits at the hit
                        // cell. On success the piece is parented to that Board-layer collider,
                        // which OnEndDrag and PuzzlePieceDropHandler read as placed to board; on
                        // failure it is unparented.
                        if (BoardController.PlacePiece(game, game.CurrentPlayer, game.AllPieces[draggedObject.GetComponent<PieceHandler>().PieceIndex],
                                                       new Coordinate { X = bpc.X, Y = bpc.Y }, true, MessageManager.Instance, PXWAchievementsManager.Instance))
						{
							draggedObject.transform.position = hit.transform.position;
							draggedObject.transform.SetParent(hit.transform);
						}
						else
						{
							draggedObject.transform.SetParent(null);
						}
					}
					else
					{
						draggedObject.transform.SetParent(null);
					}


				}else { //Piece is already bought. Have to place it on play board

                    PXWGame game = GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
                    
					var currentPiece = game.AllPieces[game.PieceToPlace];

                    int boardIndex = 0;

                    // Player two uses board 1 and everyone else uses board 0; the piece stays 0.5
                    // units toward the camera from that board's own ground plane.
                    if (game.CurrentPlayer == game.PlayerTwoID)
                    {
                        boardIndex = 1;
                    }

                    float distance;
					if (MainGameScreenManager.Instance.PlayerBoardManagers[boardIndex].GroundPlane.Raycast (ray, out distance)) {
						draggedObject.transform.position = ray.GetPoint (distance - 0.5f);
					}
					var direction = -draggedObject.transform.up;
					if(currentPiece.Flipped)
                        direction *= -1;
					
					var tilePlaceRay = new Ray(draggedObject.transform.position,
								           direction);
                    Debug.DrawRay(tilePlaceRay.origin, tilePlaceRay.direction * 3);

					int layerMask = 1 << LayerMask.NameToLayer("Board");
                    RaycastHit hit;
					if(Physics.Raycast(tilePlaceRay, out hit, 3, layerMask)) {
						var bpc = hit.transform.GetComponent<BoardPieceCollider>();
                        if (BoardController.PlacePiece(game, game.CurrentPlayer, game.AllPieces[draggedObject.GetComponent<PieceHandler>().PieceIndex],
														new Coordinate{X = bpc.X, Y = bpc.Y}, true, MessageManager.Instance, PXWAchievementsManager.Instance)) {
							draggedObject.transform.position = hit.transform.position;
							draggedObject.transform.SetParent(hit.transform);
						}else {
							draggedObject.transform.SetParent(null);
						}
					}else {
						draggedObject.transform.SetParent(null);
					}
				}
			}
    }

	private void StartDragging() {
		SoundManager.Instance.Play("TilePutDown");

		startTransform = draggedObject.transform.parent;
		startLocalPosition = draggedObject.transform.localPosition;
		// The collider stays off until OnEndDrag or PuzzlePieceDropHandler re-enables it.
		draggedObject.GetComponent<BoxCollider>().enabled = false; 
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(DragTriggerDir == DragTriggerDir.None)
			return;

		// Unity's event system calls OnDrop before OnEndDrag, so Waiting here means a drop handler
		// already finished the drag and only the release sound plays. A drag still in TriggerDist
		// returns without the reset at the end.
		if (DragState != DragState.Dragging)
		{
			if (DragState == DragState.TriggerDist)
			{
				return;
			}

			SoundManager.Instance.Play("ReleaseTile");
		}
		else
		{
            PXWGame game = GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;


			bool placedToBoard = draggedObject.transform.parent != null && draggedObject.transform.parent.gameObject.layer == LayerMask.NameToLayer("Board");

			if (placedToBoard && MainGameScreenManager.Instance.InteractionState == Assets.Scripts.GameScreen.InteractionState.PieceBuying)
			{
                int pieceIndex = draggedObject.GetComponent<PieceHandler>().PieceIndex;
                PuzzleCircleManager.Instance.RemovePriceTag(pieceIndex);
                PuzzleCircleManager.Instance.ClearDragging();
                draggedObject.DragState = DragState.Waiting;
                draggedObject.GetComponent<BoxCollider>().enabled = true;
                // The price tag and dragging state are cleared before the buy request is sent for
                // the current player.
                MessageManager.Instance.RequestBuyPiece(GameHolder<PXWGame, garvoVo.Logic.PXW.Model.PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.CurrentPlayer, pieceIndex);

                zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.DisableAnims();
            }
			else if(placedToBoard && MainGameScreenManager.Instance.InteractionState == InteractionState.PiecePlacing) 
			{
                int layoutIndex = 0;

                if (game.CurrentPlayer == game.PlayerTwoID)
                {
                    layoutIndex = 1;
                }

                draggedObject.DragState = DragState.Waiting;
                // A zero local position centers the piece on the board cell it is parented to.
                draggedObject.transform.localPosition = new Vector3();
                PuzzleCircleManager.Instance.HidePriceTags();
                MainGameScreenManager.Instance.PlayerBoardManagers[layoutIndex].PlaceButton.StartTransition("Enter");
                MainGameScreenManager.Instance.PlayerBoardManagers[layoutIndex].PlaceButton.GetComponent<BoxCollider>().enabled = true;
            }
			if(!placedToBoard) {
				//return piece to its place
                int layoutIndex = 0;

                if (game.CurrentPlayer == game.PlayerTwoID)
                {
                    layoutIndex = 1;
                }



                draggedObject.transform.SetParent(startTransform);
				// The piece is reparented to where StartDragging found it and tweened back to its
				// saved local position over GUIMovementDuration.
				Go.to(draggedObject.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().localPosition(startLocalPosition));
                if(currentPlaceTransition != null)
                    MainGameScreenManager.Instance.PlayerBoardManagers[layoutIndex].PlaceButton.StartTransition(currentPlaceTransition);
			}
		}

		// Reached by every drag that ended in Dragging or Waiting, so the next press starts fresh.
		DragState = DragState.Waiting;
		GetComponent<BoxCollider>().enabled = true;
	}
}
