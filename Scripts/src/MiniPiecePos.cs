/*
 * Shows one upcoming piece in a HUD slot: a pooled copy of its HUD prefab placed at the slot
 * origin, plus its button and time costs. Passing null clears the slot.
 */
using UnityEngine;
using garvoVo.Logic.PXW.Model;
using UnityEngine.UI;

public class MiniPiecePos : MonoBehaviour {

	[SerializeField] private Text ButtonCost;
	[SerializeField] private Text TimeCost;

	private GameObject PieceObj;

	public void Init(Piece piece)
	{
		// Despawns the previous piece first, so repeated Init calls do not stack copies.
		if(PieceObj != null)
		{
			TrashMan.despawn(PieceObj);
			PieceObj = null;
		}

		if(piece != null)
		{
			PieceObj = TrashMan.spawn(PrefabHolder.Instance.HUDPuzzlePiecesDict[piece.ID],Vector3.zero,default(Quaternion));
			PieceObj.transform.SetParent(transform);
			PieceObj.transform.localPosition = Vector3.zero;
			PieceObj.transform.localScale = new Vector3(1f, 1f, 1f);
			ButtonCost.text = piece.ButtonCost.ToString();
			TimeCost.text = piece.TimeCost.ToString();
		}
		else
		{
			// A null piece leaves no prefab and blank cost texts.
			ButtonCost.text = string.Empty;
			TimeCost.text = string.Empty;
		}
	}

}
