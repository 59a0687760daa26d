/*
 * Handles clicks on the rotate-left, rotate-right, flip and place buttons for the piece currently
 * being placed. For rotate and flip it first changes the logical piece through PieceController,
 * then starts the matching PieceHandler animation. When that promise finishes it calls
 * CheckAndUpdateUI, which tests the piece against the board and shows or hides the place button.
 * The static Manipulating flag is shared by every button and drops clicks while an animation runs.
 * It is cleared in each Done callback, or straight after a place request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using garvoVo.Logic.PXW.Model;
using garvoVo.Logic.PXW.Controller;
using Assets.Scripts.GameScreen;
using Promises;

public class ManipulationButton : MonoBehaviour, IPointerClickHandler {

	[SerializeField] private ManipulationButtonType buttonType;
	/// <summary>
	/// Shared by every instance. It is set before any work starts and reset by each branch of the
	/// switch.
	/// </summary>
	public static bool Manipulating = false;

	public void OnPointerClick (PointerEventData eventData) {

		if(Manipulating)
			return;

		Manipulating = true;

		GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

		// Looks up the scene object by the ID of the piece at index PieceToPlace in AllPieces.
		GameObject pieceGO = PuzzleCircleManager.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
		int playernumber = 0;
		// Index into PlayerBoardManagers: 0 unless the current player is PlayerTwoID.
		if(game.Data.CurrentPlayer == game.Data.PlayerTwoID) playernumber = 1;

		switch(buttonType)
		{
		case ManipulationButtonType.Left:
			// The model is changed before the animation starts, so the callback sees the new
			// orientation.
			PieceController.TurnCounterClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
			pieceGO.GetComponent<PieceHandler>().TurnCounterClockwise().Done(() =>{
				CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
				Manipulating = false;
			});
			break;
		case ManipulationButtonType.Right:
			PieceController.TurnClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
			pieceGO.GetComponent<PieceHandler>().TurnClockwise().Done(() =>{
				CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
				Manipulating = false;
			});
			break;
		case ManipulationButtonType.Flip:
			PieceController.Flip(game.Data.AllPieces[game.Data.PieceToPlace]);
			// Reads the orientation after PieceController.Flip has run. An odd value (1 or 3)
			// flips about the x axis; an even value flips about z.
			bool flipxaxis = (game.Data.AllPieces[game.Data.PieceToPlace].Orientation % 2 == 1);
			pieceGO.GetComponent<PieceHandler>().Flip(flipxaxis).Done(() =>{
				CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
				Manipulating = false;
			});
			break;
		case ManipulationButtonType.Place:
			// The piece's parent is expected to carry the BoardPieceCollider that gives the target
			// board cell.
			BoardPieceCollider coll = pieceGO.transform.parent.GetComponent<BoardPieceCollider>();
			MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].ExitAllButtons();
			MessageManager.Instance.RequestPlacePiece(
				game.Data.CurrentPlayer, 
				game.Data.AllPieces[game.Data.PieceToPlace].ID,
				game.Data.AllPieces[game.Data.PieceToPlace].Orientation,
				game.Data.AllPieces[game.Data.PieceToPlace].Flipped, 
				new Coordinate{X = coll.X, Y = coll.Y}, 
				PXWAchievementsManager.Instance);
			// Place does not wait for an animation, so the flag is cleared at once.
			Manipulating = false;
			break;
		}

	}

	/// <summary>
	/// Uses the boolean result of BoardController.PlacePiece for the piece's current cell to enable
	/// or disable the place button for that player.
	/// </summary>
	public static void CheckAndUpdateUI(GameObject pieceGO, int playernumber, Piece piece)
	{
		GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

		// Only a piece whose parent is on the "Board" layer is tested. Anywhere else the place
		// button is hidden and its collider disabled.
		if(pieceGO.transform.parent != null && pieceGO.transform.parent.gameObject.layer == LayerMask.NameToLayer("Board"))
		{
			BoardPieceCollider coll = pieceGO.transform.parent.GetComponent<BoardPieceCollider>();
			if(BoardController.PlacePiece(game.Data, game.Data.CurrentPlayer, piece, new Coordinate{X = coll.X, Y = coll.Y}, true, MessageManager.Instance, PXWAchievementsManager.Instance))
			{
				MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Enter");
				MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Exit");
				MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.GetComponent<BoxCollider>().enabled = false;
				// On failure the piece tweens to local y = 1, keeping x and z, over half of
				// GUIMovementDuration.
				Go.to(pieceGO.transform, ParameterHolder.Instance.GUIMovementDuration/2f, new GoTweenConfig()
					.localPosition(new Vector3(pieceGO.transform.localPosition.x, 1,pieceGO.transform.localPosition.z),false)
				);
			}
		}
		else
		{
			MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Exit");
			MainGameScreenManager.Instance.PlayerBoardManagers[playernumber].PlaceButton.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
