/*
 * Clear collects every child of this object first, then despawns each through the TrashMan pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class PriceTagsManager : zfMonoBehaviourSingleton<PriceTagsManager>
{
  public void Clear()
  {
    var list = new List<GameObject>();
    foreach (Transform child in this.transform)
      list.Add(child.gameObject);
    foreach (var pooledObject in list)
      TrashMan.despawn(pooledObject);
  }
}
