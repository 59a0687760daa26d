/*
 * Builds a grid of clickable board cells at start and drives the board's piece animations and
 * manipulation buttons. Start creates BOARDLENGTH by BOARDLENGTH child objects, each with a
 * BoxCollider and a BoardPieceCollider holding its grid coordinates, stores them in Coordinates
 * and then hides every button. PieceAnimation and Piece7X7Animation return promises that resolve
 * only after their tweens finish, so callers can chain on them. ExitAllButtons and
 * EnterManipulationButtons pair each button's transition with disabling or enabling its collider,
 * so a hidden button takes no raycast hits.
 */
using System;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using garvoVo.Logic.PXW.Controller;
using Promises;
using UnityEngine;

public class PlayerBoardManager : MonoBehaviour
{
  public Transform bonusPiecePlace;
  [SerializeField]
  private Transform piece7x7Place;
  [SerializeField]
  private Transform[] planePoints;
  /// <summary>
  /// Indexed [x, y]; filled by Start, so it is empty before Start has run.
  /// </summary>
  public GameObject[,] Coordinates = new GameObject[BoardController.BOARDLENGTH,BoardController.BOARDLENGTH];
  public Plane GroundPlane;
  public zfTransformTweener TurnLeftButton;
  public zfTransformTweener TurnRightButton;
  public zfTransformTweener FlipButton;
  public zfTransformTweener PlaceButton;

  private void Start()
  {
    for (var x = 0; x < BoardController.BOARDLENGTH; ++x)
    {
      for (var y = 0; y < BoardController.BOARDLENGTH; ++y)
      {
        // Cells are named by their coordinates, e.g. "3x5" for x = 3, y = 5.
        var cell = new GameObject(x + "x" + y, new Type[2]
        {
          typeof (BoxCollider),
          typeof(BoardPieceCollider)
        });
        cell.layer = LayerMask.NameToLayer("Board");
        cell.GetComponent<BoardPieceCollider>().X = x;
        cell.GetComponent<BoardPieceCollider>().Y = y;
        cell.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
        cell.transform.SetParent(this.transform, false);
        // Cells sit one unit apart, starting at -4 on local x and z; cell (2, 5) lands at (-2,
        // 0.06, 1).
        cell.transform.localPosition = new Vector3(-4f + x, 0.06f, -4f + y);
        this.Coordinates[x, y] = cell;
      }
    }
    this.ExitAllButtons();
  }

  /// <summary>
  /// Moves the piece in two half-duration tweens: it rises to a point above the midway point, then
  /// drops onto bonusPiecePlace and is reparented there. The time marker moves afterwards if
  /// moveTimeCounter is set, and the promise resolves after that.
  /// </summary>
  public Promise PieceAnimation(int PieceID, bool moveTimeCounter, bool movePiece, Transform timecounterTarget)
  {
    var def = new Deferred();
    var piece = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[PieceID];
    // Peak is the midpoint raised by 2; a piece at (0,0,0) and a bonus place at (4,0,2) give
    // (2,2,1).
    var peak = piece.transform.position + (this.bonusPiecePlace.position - piece.transform.position) / 2f;
    peak = new Vector3(peak.x, peak.y + 2f, peak.z);
    // Read before any reparenting, so the default target is the piece's parent at call time.
    if (timecounterTarget == null)
      timecounterTarget = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[PieceID].transform.parent;
    Action moveaction = () =>
    {
      if (moveTimeCounter)
        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.SetMarkerTo(timecounterTarget).Done(() => def.Resolve());
      else
        def.Resolve();
    };
    // When movePiece is false the piece stays put and moveaction runs at once.
    if (movePiece)
      Go.to(piece.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2f, new GoTweenConfig().position(peak, false).rotation(Quaternion.identity, false).setEaseType(GoEaseType.SineOut).onComplete(tween => Go.to(piece.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2f, new GoTweenConfig().position(this.bonusPiecePlace.position, false).setEaseType(GoEaseType.SineIn).onComplete(goTween =>
      {
        // Reparenting after arrival keeps the piece at the bonus place if that place moves later.
        piece.transform.SetParent(this.bonusPiecePlace);
        moveaction();
      }))));
    else
      moveaction();
    return def.Promise();
  }

  /// <summary>
  /// Plays the score sound and runs the "In" transition on the 7x7 space. Once that finishes, it
  /// tweens the 7x7 piece to piece7x7Place over the full GUI duration, reparents it, runs "Enter"
  /// and resolves.
  /// </summary>
  public Promise Piece7X7Animation()
  {
    var def = new Deferred();
    var piece7x7 = zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7;
    SoundManager.Instance.Play("7x7Score");
    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("In", () => Go.to(piece7x7.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().position(this.piece7x7Place.position, false).rotation(Quaternion.identity, false).onComplete(tween =>
    {
      piece7x7.transform.SetParent(this.piece7x7Place);
      zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Enter");
      def.Resolve();
    })));
    return def.Promise();
  }

  public void AnimateButtons()
  {
    // GetComponentsInChildren skips inactive children by default, so handlers on inactive objects
    // are not animated.
    var componentsInChildren = this.GetComponentsInChildren<PieceHandler>();
    for (var index = 0; index < componentsInChildren.Length; ++index)
      componentsInChildren[index].AnimateButtons();
  }

  public void SetPlane()
  {
    // The plane passes through both marker points and this object's position, and the point order
    // decides which way its normal faces. Until this runs, GroundPlane holds the struct's default
    // value.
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
    // While the game screen is reloading, or while the AI-only flag is set, no buttons are shown.
    if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.Reloading || zfMonoBehaviourSingleton<AIHolder<IAIObject<garvoVo.Logic.PXW.AI.IpxwAI>, garvoVo.Logic.PXW.AI.IpxwAI>>.Instance.AlwaysAI)
      return;
    this.TurnLeftButton.StartTransition("Enter");
    this.TurnLeftButton.GetComponent<BoxCollider>().enabled = true;
    this.TurnRightButton.StartTransition("Enter");
    this.TurnRightButton.GetComponent<BoxCollider>().enabled = true;
    this.FlipButton.StartTransition("Enter");
    this.FlipButton.GetComponent<BoxCollider>().enabled = true;
    // The turn and flip buttons always enter here, but the place button enters only when placing
    // is allowed.
    if (canplace)
    {
      this.PlaceButton.StartTransition("Enter");
      PlaceButton.GetComponent<BoxCollider>().enabled = true;
    }
  }
}
