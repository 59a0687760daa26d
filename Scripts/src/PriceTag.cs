/*
 * Shows a piece's button and time costs on a UI label that tracks a 3D object through
 * Follow3dObject. Init must run first: it fills in the texts, sets the follow target and canvas,
 * and records the current parent. FlyToNewTarget stops following, tweens to a target over 0.2
 * seconds and reparents under it. ResumeFollow undoes this by restoring the recorded parent and
 * turning following back on.
 */
using garvoVo.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

public class PriceTag : MonoBehaviour
{
  [SerializeField]
  private Follow3dObject follow3DObject;
  [SerializeField]
  private Text buttonAmount;
  [SerializeField]
  private Text timeAmount;
  [SerializeField]
  private Image backgroundImage;
  [SerializeField]
  private Image activeBackgroundImage;
  private Transform originalParent;

  public void Init(Piece piece, Transform followTarget)
  {
    this.buttonAmount.text = piece.ButtonCost.ToString();
    this.timeAmount.text = piece.TimeCost.ToString();
    this.follow3DObject.ObjectToFollow = followTarget;
    this.follow3DObject.ObjectCanvas = zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.GetComponent<Canvas>();
    this.originalParent = this.transform.parent;
  }

  public void ChangeFollowTarget(Transform newfollowTarget)
  {
    this.follow3DObject.ObjectToFollow = newfollowTarget;
  }

  public void FlyToNewTarget(Transform newPosition)
  {
    this.follow3DObject.Follow = false;
    Go.to(this.transform, 0.2f, new GoTweenConfig().position(newPosition.position, false));
    // The parent changes at once while the position tween is still running.
    this.transform.parent = newPosition;
  }

  public void ResumeFollow()
  {
    this.transform.parent = this.originalParent;
    this.follow3DObject.Follow = true;
  }

  public void ActivateImage(bool active)
  {
    this.activeBackgroundImage.gameObject.SetActive(active);
  }
}
