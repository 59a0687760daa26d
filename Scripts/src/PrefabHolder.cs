/*
 * Indexes the serialized prefab arrays by numeric id in Awake. If two prefabs share an id, the
 * later one overwrites the earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabHolder : zfMonoBehaviourSingleton<PrefabHolder>
{
  [SerializeField]
  private GameObject[] PuzzlePieces;
  [SerializeField]
  private GameObject[] HUDPuzzlePieces;
  public Dictionary<int, GameObject> PuzzlePiecesDict = new Dictionary<int, GameObject>();
  public Dictionary<int, GameObject> HUDPuzzlePiecesDict = new Dictionary<int, GameObject>();

  protected override void Awake()
  {
    base.Awake();
    foreach (var prefab in this.PuzzlePieces)
      this.PuzzlePiecesDict[Convert.ToInt32(prefab.name)] = prefab;
    foreach (var prefab in this.HUDPuzzlePieces)
      this.HUDPuzzlePiecesDict[Convert.ToInt32(prefab.name.Remove(prefab.name.IndexOf("_")))] = prefab;
  }
}
