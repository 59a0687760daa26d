using System;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using Promises;
using UnityEngine;

/// <summary>
/// Owns the 9x9 grid of clickable board cells and the rotate, flip and place buttons, and moves
/// bonus and 7x7 pieces onto the board.
/// </summary>
public class PlayerBoardManager : MonoBehaviour
{
  public Transform bonusPiecePlace;
  [SerializeField]
  private Transform piece7x7Place;
  [SerializeField]
  private Transform[] planePoints;
  public GameObject[,] Coordinates = new GameObject[9,9];
  public Plane GroundPlane;
  public zfTransformTweener TurnLeftButton;
  public zfTransformTweener TurnRightButton;
  public zfTransformTweener FlipButton;
  public zfTransformTweener PlaceButton;

  private void Start()
  {
    for (var index1 = 0; index1 < 9; ++index1)
    {
      for (var index2 = 0; index2 < 9; ++index2)
      {
        // Each cell gets a collider on the "Board" layer so raycasts can hit it, and a
        // BoardPieceCollider that carries its grid X and Y.
        var gameObject = new GameObject(index1 + "x" + index2, new Type[2]
        {
          typeof (BoxCollider),
          typeof(BoardPieceCollider)
        });
        gameObject.layer = LayerMask.NameToLayer("Board");
        gameObject.GetComponent<BoardPieceCollider>().X = index1;
        gameObject.GetComponent<BoardPieceCollider>().Y = index2;
        gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
        gameObject.transform.SetParent(this.transform, false);
        // Cells sit one unit apart and are centred on the board: index 0 maps to -4 and index 8 to
        // +4, so cell (4,4) is at the local origin.
        gameObject.transform.localPosition = new Vector3(-4f + index1, 0.06f, -4f + index2);
        // Coordinates is indexed [X, Y], with the same values stored on the cell's
        // BoardPieceCollider.
        this.Coordinates[index1, index2] = gameObject;
      }
    }
    // The board starts with every manipulation button hidden and unclickable.
    this.ExitAllButtons();
  }

  /// <summary>
  /// Returns a promise that resolves once the piece has reached the bonus place and, if asked, the
  /// time marker has moved as well.
  /// </summary>
  public Promise PieceAnimation(int PieceID, bool moveTimeCounter, bool movePiece, Transform timecounterTarget)
  {
    var def = new Deferred();
    var piece = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[PieceID];
    // The arc peak is the midpoint between the piece and the bonus place, raised by 2 units. For
    // example, a piece at (0,0,0) and a target at (4,0,0) give a peak at (2,2,0).
    var vector3 = piece.transform.position + (this.bonusPiecePlace.position - piece.transform.position) / 2f;
    vector3 = new Vector3(vector3.x, vector3.y + 2f, vector3.z);
    // With no target given, the marker moves to the piece's current parent; this is read before
    // the tween reparents the piece.
    if (timecounterTarget == null)
      timecounterTarget = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[PieceID].transform.parent;
    Action moveaction = () =>
    {
      if (moveTimeCounter)
        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.SetMarkerTo(timecounterTarget).Done((Action) (() => def.Resolve()));
      else
        def.Resolve();
    };
    // The move runs in two halves of GUIMovementDuration: it eases out up to the peak, then eases
    // in down to the bonus place.
    if (movePiece)
      Go.to((object) piece.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2f, new GoTweenConfig().position(vector3, false).rotation(Quaternion.identity, false).setEaseType(GoEaseType.SineOut).onComplete((Action<AbstractGoTween>)(tween => Go.to((object) piece.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2f, new GoTweenConfig().position(this.bonusPiecePlace.position, false).setEaseType(GoEaseType.SineIn).onComplete((Action<AbstractGoTween>) (goTween =>
      {
        // The piece is reparented only after landing, so it follows the board from then on.
        piece.transform.SetParent(this.bonusPiecePlace);
        moveaction();
      }))))));
    else
      moveaction();
    return def.Promise();
  }

  /// <summary>
  /// Returns a promise that resolves once the 7x7 piece is parented under piece7x7Place.
  /// </summary>
  public Promise Piece7X7Animation()
  {
    var def = new Deferred();
    var piece7x7 = zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7;
    SoundManager.Instance.Play("7x7Score");
    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("In", () => Go.to((object) piece7x7.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().position(this.piece7x7Place.position, false).rotation(Quaternion.identity, false).onComplete((Action<AbstractGoTween>)(tween =>
    {
      piece7x7.transform.SetParent(this.piece7x7Place);
      zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Enter");
      def.Resolve();
    }))));
    return def.Promise();
  }

  public void AnimateButtons()
  {
    var componentsInChildren = this.GetComponentsInChildren<PieceHandler>();
    for (var index = 0; index < componentsInChildren.Length; ++index)
      componentsInChildren[index].AnimateButtons();
  }

  public void SetPlane()
  {
    // The plane passes through the two plane points and the board's own position, so all three
    // must not lie on one line.
    this.GroundPlane = new Plane(this.planePoints[0].position, this.transform.position, this.planePoints[1].position);
  }

  public void ExitAllButtons()
  {
    this.TurnLeftButton.StartTransition("Exit");
    this.TurnLeftButton.GetComponent<BoxCollider>().enabled = false;
    this.TurnRightButton.StartTransition("Exit");
    this.TurnRightButton.GetComponent<BoxCollider>().enabled = false;
    this.FlipButton.StartTransition("Exit");
    this.FlipButton.GetComponent<BoxCollider>().enabled = false;
    this.PlaceButton.StartTransition("Exit");
    this.PlaceButton.GetComponent<BoxCollider>().enabled = false;
  }

  public void EnterManipulationButtons(bool canplace)
  {
    // While reloading, or when every player is AI, no buttons are shown to the user.
    if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.Reloading || zfMonoBehaviourSingleton<AIHolder<IAIObject<garvoVo.Logic.PXW.AI.IpxwAI>, garvoVo.Logic.PXW.AI.IpxwAI>>.Instance.AlwaysAI)
      return;
    this.TurnLeftButton.StartTransition("Enter");
    this.TurnLeftButton.GetComponent<BoxCollider>().enabled = true;
    this.TurnRightButton.StartTransition("Enter");
    this.TurnRightButton.GetComponent<BoxCollider>().enabled = true;
    this.FlipButton.StartTransition("Enter");
    this.FlipButton.GetComponent<BoxCollider>().enabled = true;
    if (canplace)
    {
      this.PlaceButton.StartTransition("Enter");
      PlaceButton.GetComponent<BoxCollider>().enabled = true;
    }
  }
}
