/*
 * Redraws the minimap from a GameBoard. It despawns every piece spawned last time, then spawns one
 * HUD prefab per PieceCoordinateTuple under the first child, positioned, rotated and mirrored to
 * match that tuple.
 */
using System.Collections.Generic;
using garvoVo.Logic.PXW.Model;
using UnityEngine;

public class MinimapController : MonoBehaviour {

	private List<GameObject> Pieces = new List<GameObject>();
	private bool initialized = false;
	
	private void Clear()
	{
		foreach(GameObject g in Pieces)
		{
			TrashMan.despawn(g);
		}
		Pieces.Clear();
	}

	public void UpdateMap(GameBoard board)
	{
		Clear();
		foreach(PieceCoordinateTuple tuple in board.PieceTuples)
		{
			GameObject newPiece = TrashMan.spawn(PrefabHolder.Instance.HUDPuzzlePiecesDict[tuple.PieceId],Vector3.zero,default(Quaternion));
			newPiece.transform.SetParent(transform.GetChild(0),false);
			RectTransform rt = newPiece.GetComponent<RectTransform>();
			// Cell 4 maps to the centre, and each cell is 7.65 units. Example: X=6, Y=2 gives
			// (15.3, -15.3).
			rt.anchoredPosition = new Vector3((tuple.Coordinate.X-4)*7.65f, (tuple.Coordinate.Y-4)*7.65f, 0);
			rt.localScale = new Vector3(.82f,.82f,.82f);
			rt.rotation = Quaternion.identity;
			// Each orientation step subtracts 90 degrees about z. Orientation 3 gives -270, which
			// is the same as +90.
			for(int i=0; i<tuple.Orientation; i++)
			{
				rt.rotation = Quaternion.Euler(rt.rotation.eulerAngles.x, rt.rotation.eulerAngles.y, rt.rotation.eulerAngles.z - 90);
			}
			if(tuple.Flipped)
			{
				// Flipped pieces also get 180 degrees about y, applied after the z turns, which
				// mirrors the image.
				rt.rotation = Quaternion.Euler(rt.rotation.eulerAngles.x, rt.rotation.eulerAngles.y + 180,rt.rotation.eulerAngles.z);
			}
			rt.pivot = new Vector2(0,0);
			Pieces.Add(newPiece);
		}
	}

}
