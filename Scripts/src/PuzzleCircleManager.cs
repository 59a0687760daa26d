/*
 * Builds and animates a ring of puzzle pieces on this object's child CircleSpot transforms, with a
 * price tag per piece, a time marker, and five extra pieces set on the center timeline. Start
 * gathers the spots and creates the marker, and must run before Init or Clear, which reparent it.
 * Init rebuilds the ring from the current game data and a list of piece ids. MoveToBack,
 * SetMarkerTo, RotateToMarker and AnimatePatches return promises that resolve when their last
 * tween or delay ends. Spot lookups need each moved piece or marker to be its spot's first child.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using Promises;
using UnityEngine;

/// <summary>The class that handles the patch circle singleton, containing all spots and patch gameobjects.</summary>
public class PuzzleCircleManager : zfMonoBehaviourSingleton<PuzzleCircleManager>
{
    /// <summary>Time marker reference for info holding prefab</summary>
    public GameObject TimeMarkerPrefab;

    /// <summary>Instance of a instantiated Time Marker</summary>
    private GameObject TimeMarkerObject;

    /// <summary>Transform parent of all price tags</summary>
    [SerializeField]
    private Transform priceTagParent;

    /// <summary>Prefab for the price tag object</summary>
    [SerializeField]
    private GameObject priceTagPrefab;

    /// <summary>Blocker object used when a patch is being placed for heimming distracting</summary>
    [SerializeField]
    private GameObject DarkBlocker;

    /// <summary>A static drag parent used while 3D placing</summary>
    [HideInInspector]
    public Transform DraggedParent;

    /// <summary>The Animator for the advance an eanr button</summary>
    public Animator AdvanceAndEarnAnimator;

    /// <summary>List of ordered circlespots from which all puzzles are placed and shown</summary>
    private List<CircleSpot> PieceSpots = new List<CircleSpot>();

    /// <summary>Dict of all Pricetag by the piece they belong to</summary>
    private Dictionary<int, GameObject> PriceTags = new Dictionary<int, GameObject>();

    /// <summary>Dict of all puzzlepiece gameObjects by their id</summary>
    public Dictionary<int, GameObject> PuzzlePieces = new Dictionary<int, GameObject>();

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    public void Start()
    {
        // Spots are taken in the hierarchy order of the direct children, and that order is the
        // ring order that Init fills and every index below walks.
        foreach (Transform child in this.transform)
        {
            var spot = child.GetComponent<CircleSpot>();
            this.PieceSpots.Add(spot);
        }

        // The marker is created once and reused; later code only reparents, moves and toggles this
        // one instance.
        this.TimeMarkerObject = Instantiate(this.TimeMarkerPrefab);
        this.TimeMarkerObject.transform.SetParent(this.transform);
        this.TimeMarkerObject.transform.SetAsFirstSibling();

        // Leaves the marker parked under this object and hidden until Init places it.
        this.Clear();
    }

    /// <summary>Initializes the circle with the specified puzzlepieces.</summary>
    /// <param name="puzzlepieces">The puzzlepieces.</param>
    public void Init(List<int> puzzlepieces)
    {
        // The previous layout is despawned first, so calling Init again rebuilds the ring instead
        // of stacking pieces on top of the old ones.
        this.Clear();
        var gameData = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance
            .GetCurrentGameData();
        // Without current game data nothing is spawned, which leaves the ring empty after the
        // Clear above.
        if (gameData == null)
        {
            return;
        }

        // Seeding from the game's StartSeed makes MoveUV draw the same values for the same game.
        // The pieces draw from this one generator in id order 1 to 33, so changing that order or
        // adding draws changes every later piece's result.
        var rand = new System.Random(gameData.Data.StartSeed);
        // All 33 regular pieces, ids 1 to 33, are spawned even when they are not in the list, so
        // every such id has an entry in PuzzlePieces.
        for (int i = 1; i < 34; i++)
        {
            var go = TrashMan.spawn(
                zfMonoBehaviourSingleton<PrefabHolder>.Instance.PuzzlePiecesDict[i]);
            go.transform.rotation = zfMonoBehaviourSingleton<PrefabHolder>.Instance.PuzzlePiecesDict[i].transform.rotation;
            // Strips the pool's clone suffix so the object keeps the prefab's name.
            go.name = go.name.Replace("(Clone)", string.Empty);
            this.PuzzlePieces[i] = go;
            go.GetComponent<PieceHandler>().MoveUV(rand);
            go.GetComponent<PieceHandler>().ResetOrientation();
            go.GetComponent<PieceHandler>().PieceIndex = i;
            go.GetComponent<BoxCollider>().enabled = true;
            // Parks the piece far away; only the ids in the list are moved onto a spot below.
            go.transform.position = new Vector3(100f, 100f, 100f);
        }

        // List position i maps to spot i, so the list must not be longer than the number of spots,
        // and its values must be ids 1 to 33 spawned above.
        for (int i = 0; i < puzzlepieces.Count; i++)
        {
            var spot = this.PieceSpots[i];
            var go = this.PuzzlePieces[puzzlepieces[i]];
            var puzzlepiece = go.GetComponent<PieceHandler>();
            // The piece is parented without keeping its world position, and the world position is
            // then set explicitly, shifted along z by the piece's own CircleZDisplacement.
            go.transform.SetParent(spot.transform, false);
            go.transform.position = new Vector3(
                spot.transform.position.x,
                spot.transform.position.y,
                spot.transform.position.z + puzzlepiece.CircleZDisplacement);
            // First sibling makes the piece child 0 of the spot, which the GetChild(0) lookups
            // elsewhere depend on.
            go.transform.SetAsFirstSibling();
            var priceTag = TrashMan.spawn(this.priceTagPrefab);
            // Each spot's price tag anchor is shifted by the piece's PriceTagXPlace minus half a
            // unit; for a PriceTagXPlace of 1.2 the anchor sits at local x 0.7.
            spot.PriceTagParent.localPosition = new Vector3(puzzlepiece.PriceTagXPlace - 0.5f, 0, 0);
            this.PriceTags[puzzlepieces[i]] = priceTag;
            // The tag is parented under the shared price tag parent, not under the spot, and keeps
            // its world position; Init then hands it the spot's anchor to follow.
            priceTag.transform.SetParent(this.priceTagParent, true);
            priceTag.GetComponent<PriceTag>().Init(
                zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance
                     .GetCurrentGameData().Data.AllPieces[puzzlepieces[i]],
                spot.PriceTagParent);
        }

        // The marker always starts on the last spot, as that spot's first child, and it is shown
        // only at this point.
        this.TimeMarkerObject.transform.position = this.PieceSpots[this.PieceSpots.Count - 1].transform.position;
        this.TimeMarkerObject.transform.SetParent(this.PieceSpots[this.PieceSpots.Count - 1].transform);
        this.TimeMarkerObject.transform.SetAsFirstSibling();
        this.TimeMarkerObject.SetActive(true);

        // Fake sides
        for (int i = 1000; i < 1005; i++)
        {
            var go = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>.Instance.PuzzlePiecesDict[i]);
            go.name = go.name.Replace("(Clone)", string.Empty);
            // The five extra pieces, ids 1000 to 1004, go to PieceSpaces 0 to 4 of the center
            // timeline with their local rotation and scale reset. They are kept in PuzzlePieces
            // but get no price tag and no spot.
            go.transform.SetParent(zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.PieceSpaces[i - 1000], false);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.GetComponent<PieceHandler>().PieceIndex = i;
            this.PuzzlePieces[i] = go;
        }
    }

    /// <summary>Destroys all instantiated patches and price tags and removes them from the holding lists.</summary>
    public void Clear()
    {
        // Returns the marker to this object before anything is despawned, so it is not left under
        // a spot or piece that is being cleared.
        this.TimeMarkerObject.transform.SetParent(this.transform);
        this.TimeMarkerObject.transform.SetAsFirstSibling();
        this.TimeMarkerObject.SetActive(false);
        // Only ids 1 to 33 can have price tags; the extra ids are handled in the loop further
        // down.
        for (int i = 1; i < 34; i++)
        {
            if (this.PuzzlePieces.ContainsKey(i))
            {
                TrashMan.despawn(this.PuzzlePieces[i]);
            }

            if (this.PriceTags.ContainsKey(i))
            {
                TrashMan.despawn(this.PriceTags[i]);
            }
        }

        foreach (var spot in this.PieceSpots)
        {
            spot.Clear();
        }

        for (int i = 1000; i < 1005; i++)
        {
            if (this.PuzzlePieces.ContainsKey(i))
            {
                TrashMan.despawn(this.PuzzlePieces[i]);
            }
        }

        // Emptying both dictionaries after despawning lets Clear run on an empty or partial
        // layout, as it does from Start, where the ContainsKey checks simply find nothing.
        this.PuzzlePieces.Clear();
        this.PriceTags.Clear();
    }

    /// <summary>Moves a piece with the specified index to the back of the circle.</summary>
    /// <param name="pieceId">The piece index.</param>
    /// <returns>A promise.</returns>
    public Promise MoveToBack(int pieceId)
    {
        // Runs three chained tweens of a third of GUIMovementDuration each: the marker is lifted,
        // the piece is moved, and the marker returns. The promise resolves only when the third
        // tween ends.
        var def = new Deferred();
        // Unparenting with the world position kept lets the tween move the marker in world space.
        this.TimeMarkerObject.transform.SetParent(null);
        Go.to(
            this.TimeMarkerObject.transform,
            zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3,
            new GoTweenConfig().position(
            new Vector3(
                this.TimeMarkerObject.transform.position.x,
                this.TimeMarkerObject.transform.position.y + 1,
                this.TimeMarkerObject.transform.position.z),
            false).onComplete(
            t =>
            {
                var lastspot =
                this.PieceSpots[this.PieceSpots.Count - 1];
                bool found = false;
                // Scans from the last spot backwards for the run of empty spots nearest the end
                // and keeps the lowest index of that run. For example, with spots 0 to 9, spots 5
                // and 6 empty and spots 7 to 9 occupied: 9, 8 and 7 are skipped, 6 and then 5 are
                // taken, and because 4 is occupied the scan stops at 5.
                for (int i = this.PieceSpots.Count - 1; i >= 0; i--)
                {
                    // A spot with exactly two children counts as empty here; the spot used as
                    // DraggedParent is excluded even if it matches.
                    if (this.PieceSpots[i].transform.childCount == 2 &&
                        this.PieceSpots[i].transform != this.DraggedParent)
                    {
                        found = true;
                        lastspot = this.PieceSpots[i];
                    }
                    else if (found)
                    {
                        break;
                    }
                }

                // If no spot is empty, the error is only logged and the piece still goes to the
                // last spot, the default set above.
                if (!found)
                {
                    UnityEngine.Debug.LogError("No Open Spot Found");
                }

                var piece = this.PuzzlePieces[pieceId];
                // The price tag is looked up by the same id, so the piece must still have an entry
                // in PriceTags, which RemovePriceTag deletes.
                var pricetag = this.PriceTags[pieceId];
                pricetag.SetActive(false);
                // The piece's old spot is remembered because the marker ends its move there,
                // taking the place the piece left.
                Transform origintransform = piece.transform.parent;
                piece.transform.SetParent(null);
                Go.to(
                piece.transform,
                zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3,
                new GoTweenConfig()
            .position(lastspot.transform.position, false)
            .onComplete(
                (tween) =>
                {
                    // The piece is reparented with its world position kept and becomes child 0 of
                    // its new spot.
                    piece.transform.SetParent(lastspot.transform);
                    piece.transform.SetAsFirstSibling();
                    // The tag was hidden during the move; it now follows the new spot's anchor,
                    // using the same x offset rule as Init.
                    pricetag.GetComponent<PriceTag>().ChangeFollowTarget(
                        lastspot.PriceTagParent);
                    lastspot.PriceTagParent.localPosition =
                        new UnityEngine.Vector3(
                            piece.GetComponent<PieceHandler>().PriceTagXPlace - 0.5f,
                            0,
                            0);
                    pricetag.SetActive(true);
                    Go.to(
                        this.TimeMarkerObject.transform,
                        zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3,
                        new GoTweenConfig().position(origintransform.position, false).onComplete(
                        goTween =>
                        {
                            // The marker becomes child 0 of the vacated spot, where RotateToMarker
                            // and EnablePurchaseDragging look for it.
                            this.TimeMarkerObject.transform.SetParent(origintransform);
                            this.TimeMarkerObject.transform.SetAsFirstSibling();
                            def.Resolve();
                        }));
                }));
            }));
        return def.Promise();
    }

    /// <summary>Moves the time marker to a given target and resolves the promise.</summary>
    /// <param name="target">The transform the marker moves to.</param>
    /// <returns>A Promise.</returns>
    public Promise SetMarkerTo(Transform target)
    {
        // Two chained tweens: a one-unit lift over half of GUIMovementDuration, then a move over a
        // third of it, so the whole move takes five sixths of GUIMovementDuration.
        var def = new Deferred();
        this.TimeMarkerObject.transform.SetParent(null);
        Go.to(
            this.TimeMarkerObject.transform,
            zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2,
            new GoTweenConfig().position(
            new Vector3(
                this.TimeMarkerObject.transform.position.x,
                this.TimeMarkerObject.transform.position.y + 1,
                this.TimeMarkerObject.transform.position.z),
            false).onComplete(t =>
            {
                Go.to(
                    this.TimeMarkerObject.transform,
                    zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3,
                    new GoTweenConfig().position(target.position, false).onComplete(
                    goTween =>
                    {
                        // Ending as the target's first child keeps the marker at child 0 of that
                        // transform.
                        this.TimeMarkerObject.transform.SetParent(target);
                        this.TimeMarkerObject.transform.SetAsFirstSibling();
                        def.Resolve();
                    }));
            }));
        return def.Promise();
    }

    /// <summary>Rotates to the time marker and resolves a promise after rotation.</summary>
    /// <returns>A promise.</returns>
    public Promise RotateToMarker()
    {
        var def = new Deferred();
        // If no spot has the marker as child 0, the target stays spot 0.
        int targetspot = 0;
        for (int i = 0; i < this.PieceSpots.Count; i++)
        {
            // Matches the name of the spot's child 0 against the marker's GameObject name; this
            // relies on the marker being kept as its spot's first child.
            if (this.PieceSpots[i].transform.childCount > 0 &&
               this.PieceSpots[i].transform.GetChild(0).name ==
               this.TimeMarkerObject.name)
            {
                targetspot = i;
                break;
            }
        }

        // The target is a fraction of a turn, two spots past the marker. For example, with 10
        // spots and the marker in spot 3, the target is 1 - 0.1 * 5 = 0.5.
        float targetRot = 1 - (1f / this.PieceSpots.Count * (targetspot + 2));
        var circlePlacer = this
            .GetComponent<Circleplacer>();

        // Rotation is treated as having a period of 1: the whole turns are kept, and the
        // fractional target is added to them.
        var CurrentFullRotationsCcw = (float)Math.Truncate(circlePlacer.Rotation);
        var comparevalue = targetRot + (CurrentFullRotationsCcw);
        // If the target is more than half a turn away, it is moved one turn toward the current
        // value so the tween takes the shorter way. For example, a Rotation of 2.9 and a target of
        // 0.1 give 2.1, a gap of 0.8, so 1 is added and the tween goes to 3.1.
        if (UnityEngine.Mathf.Abs(
            circlePlacer.Rotation - comparevalue)
            > 0.5f)
        {
            if (circlePlacer.Rotation < comparevalue)
            {
                comparevalue -= 1;
            }
            else
            {
                comparevalue += 1;
            }
        }

        // Tweens the Circleplacer's Rotation property by name over the full GUIMovementDuration.
        Go.to(
        circlePlacer,
        zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration,
        new GoTweenConfig().floatProp(
            "Rotation",
            comparevalue,
            false).onComplete((tween) => { def.Resolve(); }));
        return def.Promise();
    }

    /// <summary>Enables the price tags for purchasing.</summary>
    [ContextMenu("EnablePurchaseDragging")]
    public void EnablePurchaseDragging()
    {
        // Every piece's dragging is disabled first, so only the pieces chosen below can be
        // dragged, and nothing is draggable while reloading or when the AI always plays.
        this.ClearDragging();
        if(zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.Reloading || zfMonoBehaviourSingleton<AIHolder<IAIObject<IpxwAI>,IpxwAI>>.Instance.AlwaysAI)
        {
            return;
        }

        var gameData = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance
            .GetCurrentGameData().Data;
        int count = 0;
        int dragcount = 0;
        // Starting at int.MaxValue means no spot before the marker falls in the window;
        // int.MaxValue minus a non-negative index does not overflow.
        int markerindex = int.MaxValue;
        for (int i = 0; i < this.PieceSpots.Count; i++)
        {
            // An occupied spot with no PieceHandler below it is taken to be the marker's spot.
            if (this.PieceSpots[i].transform.childCount > 2 &&
                this.PieceSpots[i]
                     .GetComponentInChildren<PieceHandler>() == null)
            {
                markerindex = i;
            }
            else if (this.PieceSpots[i].transform.childCount > 2 &&
                     (markerindex - i) >= -3 && (markerindex - i) < 0)
            {
                // Reaching this point means the spot is occupied and lies one to three spot
                // positions after the marker. Empty spots in that range use up positions but do
                // not add to count. For example, a marker at spot 4 gives spots 5, 6 and 7.
                int id = this.PieceSpots[i].GetComponentInChildren<PieceHandler>().PieceIndex;
                // A piece becomes draggable only when the current player has at least its
                // ButtonCost in buttons and PieceController.CanPlacePiece accepts it.
                if (gameData.AllPieces[id].ButtonCost <=
                    gameData.Players[gameData.CurrentPlayer].Buttons &&
                    PieceController.CanPlacePiece(
                        gameData.AllPieces[id],
                        gameData.Players[gameData.CurrentPlayer],
                        gameData,
                        zfMonoBehaviourSingleton<MessageManager>.Instance))
                {
                    dragcount++;
                    this.PieceSpots[i].GetComponentInChildren<PuzzlePieceDragHandler>().DragTriggerDir = DragTriggerDir.Vertical;
                    this.PieceSpots[i].PieceSpotEffect.SetActive(true);
                    // The spot's particle effect is pointed at the piece's EffectTransforms, with
                    // five particles per transform, so a piece with four transforms gets 20.
                    var effectsys = this.PieceSpots[i].PieceSpotEffect.GetComponentInChildren<ParticlePlayground.PlaygroundParticlesC>();
                    effectsys.sourceTransforms.Clear();
                    foreach (var targetTransform in this.PieceSpots[i]
                                 .GetComponentInChildren<PieceHandler>()
                                 .EffectTransforms)
                    {
                        effectsys.sourceTransforms.Add(
                            new ParticlePlayground.PlaygroundTransformC()
                            { transform = targetTransform.transform });
                    }

                    effectsys.particleCount = this.PieceSpots[i]
                                                  .GetComponentInChildren<PieceHandler>()
                                                  .EffectTransforms.Length * 5;
                }

                // The price tag image is lit for every piece in the window, whether it is
                // affordable or not, and count tracks these pieces, not the draggable ones.
                this.PriceTags[this.PieceSpots[i]
                                  .GetComponentInChildren
                                  <PieceHandler>().PieceIndex]
                    .GetComponent<PriceTag>()
                    .ActivateImage(true);
                count++;
            }
        }

        // If the marker sits near the end and fewer than three pieces follow it, counting
        // continues from spot 0, up to the last spot. This wraps the purchase window around the
        // circle.
        if (count < 3)
        {
            // Scans from spot 0 and stops at three pieces or at the last spot. For example, with
            // the marker on the second-to-last spot only one piece follows it, so the first two
            // occupied spots from 0 are added.
            int i = 0;
            while (count < 3 && i < this.PieceSpots.Count)
            {
                // Here the marker is recognised by the name of child 0 rather than by a missing
                // PieceHandler, and the piece is reached through GetChild(0), so it must be its
                // spot's first child.
                if (this.PieceSpots[i].transform.childCount > 2 &&
                    this.PieceSpots[i].transform.GetChild(0).name !=
                    this.TimeMarkerObject.name)
                {
                    int id = this.PieceSpots[i].GetComponentInChildren<PieceHandler>().PieceIndex;
                    if (gameData.AllPieces[id].ButtonCost <=
                        gameData.Players[gameData.CurrentPlayer].Buttons &&
                        PieceController.CanPlacePiece(
                            gameData.AllPieces[id],
                            gameData.Players[gameData.CurrentPlayer],
                            gameData,
                            zfMonoBehaviourSingleton<MessageManager>.Instance))
                    {
                        dragcount++;
                        this.PieceSpots[i].transform.GetChild(0).GetComponent<PuzzlePieceDragHandler>().DragTriggerDir = DragTriggerDir.Vertical;
                        this.PieceSpots[i].PieceSpotEffect.SetActive(true);
                        var effectsys = this.PieceSpots[i].PieceSpotEffect.GetComponentInChildren<ParticlePlayground.PlaygroundParticlesC>();
                        effectsys.sourceTransforms.Clear();
                        foreach (var targetTransform in this.PieceSpots[i]
                                     .transform.GetChild(0)
                                     .gameObject.GetComponent<PieceHandler>()
                                     .EffectTransforms)
                        {
                            effectsys.sourceTransforms.Add(
                                new ParticlePlayground.PlaygroundTransformC()
                                { transform = targetTransform.transform });
                        }

                        effectsys.particleCount = this.PieceSpots[i]
                                                      .transform.GetChild(0)
                                                      .gameObject.GetComponent<PieceHandler>()
                                                      .EffectTransforms.Length * 5;
                    }

                    this.PriceTags[
                            this.PieceSpots[i]
                                .GetComponentInChildren<PieceHandler>().PieceIndex]
                        .GetComponent<PriceTag>()
                        .ActivateImage(true);
                    count++;
                }

                i++;
            }
        }

        // When the player can buy no piece, the advance button animation is started after ten
        // seconds.
        if (dragcount == 0)
        {
            Run.After(10f, () =>
            {
                // The state is checked when the delay ends, not when it is scheduled, so nothing
                // happens if the interaction state is no longer Normal by then.
                if (zfMonoBehaviourSingleton<MainGameScreenManager>
                        .Instance.InteractionState ==
                    InteractionState.Normal)
                {
                    this.AdvanceAndEarnAnimator.SetBool("Playing", true);
                }
            });
        }
    }

    /// <summary>Disables all dragging on patches</summary>
    public void ClearDragging()
    {
        // Covers every entry, including ids 1000 to 1004, so each of them must carry a
        // PuzzlePieceDragHandler.
        foreach (var puzzlePiece in this.PuzzlePieces.Values)
        {
            puzzlePiece.GetComponent<PuzzlePieceDragHandler>().DragTriggerDir = DragTriggerDir.None;
        }
    }

    /// <summary>Disables the spot bump and piece price tag indicator</summary>
    /// <param name="exception">If true, the spot underneath the effect box will not have its effect removed, this is to disable the effect while purchasing.</param>
    public void ClearEffects(bool exception)
    {
        foreach (var spot in this.PieceSpots)
        {
            // With exception set, a spot whose effect is on but which has fewer than three
            // children, which the code treats as emptied, keeps its effect. An occupied spot has
            // its effect cleared either way.
            if (exception && spot.PieceSpotEffect.activeSelf && spot.transform.childCount < 3)
            {
                continue;
            }

            spot.PieceSpotEffect.SetActive(false);
        }

        // All price tag images are turned off in both cases.
        foreach (var priceTag in this.PriceTags.Values)
        {
            priceTag.GetComponent<PriceTag>().ActivateImage(false);
        }
    }

    /// <summary>Enables the spot bump and drag state.</summary>
    /// <param name="pieceIndex">Index of the piece.</param>
    public void EnablePlaceDragging(int pieceIndex)
    {
        // Afterwards only the given piece can be dragged, in both directions; an unknown index
        // leaves every piece undraggable.
        this.ClearDragging();
        if (this.PuzzlePieces.ContainsKey(pieceIndex))
        {
            this.PuzzlePieces[pieceIndex]
                .GetComponent<PuzzlePieceDragHandler>()
                .DragTriggerDir = DragTriggerDir.Both;
        }
    }

    /// <summary>Removes the price tag.</summary>
    /// <param name="pieceIndex">Index of the piece.</param>
    public void RemovePriceTag(int pieceIndex)
    {
        if (this.PriceTags.ContainsKey(pieceIndex))
        {
            var priceTag = this.PriceTags[pieceIndex];
            // The entry is removed before the tag goes back to the pool, so later loops over
            // PriceTags, such as HidePriceTags, ShowPriceTags and Clear, no longer touch the
            // pooled object.
            this.PriceTags.Remove(pieceIndex);
            TrashMan.despawn(priceTag);
        }
    }

    /// <summary>Hides the price tags.</summary>
    public void HidePriceTags()
    {
        // This only deactivates the tags; they stay in PriceTags and keep following their anchors.
        foreach (var priceTag in this.PriceTags.Values)
        {
            priceTag.SetActive(false);
        }
    }

    /// <summary>Shows the price tags.</summary>
    public void ShowPriceTags()
    {
        foreach (var priceTag in this.PriceTags.Values)
        {
            priceTag.SetActive(true);
        }
    }

    /// <summary>Displays the blocker.</summary>
    public void ShowBlocker()
    {
        // The blocker is activated before its material color tweens from its current value to
        // black at 0.8 alpha over 0.2 seconds.
        this.DarkBlocker.SetActive(true);
        Go.to(
            this.DarkBlocker.GetComponent<MeshRenderer>().material,
            0.2f,
            new GoTweenConfig().materialColor(
                new UnityEngine.Color(0f, 0f, 0f, 0.8f),
                "_Color",
                false));
    }

    /// <summary>Hides the blocker.</summary>
    public void HideBlocker()
    {
        // The blocker is deactivated only when the fade to zero alpha completes, so it stays
        // visible while it fades.
        Go.to(
                   this.DarkBlocker.GetComponent<MeshRenderer>().material,
                   0.2f,
                   new GoTweenConfig().materialColor(
                       new UnityEngine.Color(0f, 0f, 0f, 0f),
                       "_Color",
                       false).onComplete(
                       (tween) =>
                       {
                           this.DarkBlocker.SetActive(false);
                       }));
    }

    /// <summary>Animates the patches to show puzzle completion/game won.</summary>
    /// <returns>A promise.</returns>
    public Promise AnimatePatches()
    {
        var def = new Deferred();
        // The camera transition is started without waiting for it; the promise follows only the
        // piece tweens.
        Camera.main.GetComponent<zfTransformTweener>().
            StartTransition("GameView", null);
        // Only PieceHandlers under this object are collected, so the extra pieces on the center
        // timeline are not animated.
        var puzzlepieces = this.GetComponentsInChildren<PieceHandler>();
        foreach (var puzzlepiece in puzzlepieces)
        {
            // Each piece tweens its local y to 0 and keeps x and z, so pieces raised to 20 by
            // PreparePatchesToAnimate drop back into place.
            Go.to(
            puzzlepiece.transform,
            zfMonoBehaviourSingleton<ParameterHolder>.Instance
                       .GUIMovementDuration,
            new GoTweenConfig()
                .localPosition(
                    new UnityEngine.Vector3(
                        puzzlepiece.transform.localPosition.x,
                        0,
                        puzzlepiece.transform.localPosition.z), false));
        }

        // After the same duration, y is set to 0 directly so that each piece ends exactly in place
        // even if its tween has not reached the end. The price tags are then shown again.
        Run.After(
            zfMonoBehaviourSingleton<ParameterHolder>.Instance
                .GUIMovementDuration,
        () =>
        {
            foreach (var puzzlepiece in puzzlepieces)
            {
                puzzlepiece.transform.localPosition =
                    new UnityEngine.Vector3(
                        puzzlepiece.transform.localPosition.x,
                        0,
                        puzzlepiece.transform.localPosition.z);
            }

            this.ShowPriceTags();
            def.Resolve();
        });
        return def.Promise();
    }

    /// <summary>Moves all patches under a spot that is visible upwards</summary>
    public void PreparePatchesToAnimate()
    {
        // AnimatePatches later lowers the pieces again and shows the tags that are hidden here.
        this.HidePriceTags();
        var puzzlepieces = this.GetComponentsInChildren<PieceHandler>();
        foreach (var puzzlepiece in puzzlepieces)
        {
            // Each piece's parent must have a CircleSpot. Only pieces on spots that report
            // themselves visible are raised to local y 20; the rest stay where they are.
            if (puzzlepiece.transform.parent.GetComponent<CircleSpot>()
                .CheckVisibility())
            {
                puzzlepiece.transform.localPosition =
                    new UnityEngine.Vector3(
                        puzzlepiece.transform.localPosition.x,
                        20f,
                        puzzlepiece.transform.localPosition.z);
            }
        }
    }
}
