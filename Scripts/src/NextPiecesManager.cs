/*
 * Singleton panel that lists upcoming pieces. Show fills the slots in PiecesLeft order and clears
 * the rest. It returns without doing anything if there is no current game. ToggleShown chains two
 * tweeners: the pieces exit before pinoepelTweener returns to "Center", and pinoepelTweener moves
 * "Left" before the pieces enter. piecesshown tracks which way the next toggle goes, and Hide
 * resets it.
 */
using UnityEngine;
using garvoVo.Logic.PXW.Model;


public class NextPiecesManager : zfMonoBehaviourSingleton<NextPiecesManager> {

	[SerializeField] private MiniPiecePos[] miniPiecePoses;
	[SerializeField] private zfUGUITweener pinoepelTweener, piecesTweener;

	private bool piecesshown;

	public void Show()
	{
		GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		if(game == null) return;


		GetComponent<zfUGUITweener>().StartTransition("Enter");

		int i=0;
		// The index is shared with the next loop. Example: 2 pieces left and 4 slots fills slots 0
		// and 1 and clears slots 2 and 3.
		for( ; i < game.Data.PiecesLeft.Count && i < miniPiecePoses.Length; i++)
		{
			// PiecesLeft holds indices into AllPieces.
			miniPiecePoses[i].Init(game.Data.AllPieces[game.Data.PiecesLeft[i]]);
		}
		for( ; i < miniPiecePoses.Length; i++)
		{
			miniPiecePoses[i].Init(null);
		}


	}

	public void Hide()
	{
		GetComponent<zfUGUITweener>().StartTransition("Exit");
		pinoepelTweener.StartTransition("Center");
		piecesTweener.StartTransition("Exit");
		piecesshown = false;
	}

	public void ToggleShown()
	{
		TutorialScreenManager.Instance.DisableAnims();
		if(piecesshown == true)
		{
			piecesTweener.StartTransition("Exit", ()=>{
				pinoepelTweener.StartTransition("Center");
			});
		}
		else
		{
			pinoepelTweener.StartTransition("Left", ()=>{
				piecesTweener.StartTransition("Enter");
			});
		}
		// The flag flips immediately, not in the callbacks. A second toggle during a transition
		// therefore takes the opposite branch.
		piecesshown = !piecesshown;
	}


}
