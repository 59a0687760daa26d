using System;
using garvoVo.Logic.PXW.Model;
using Promises;
using UnityEngine;

/// <summary>
/// The time track in the screen's centre: spaces 0 to 53, both players' time pieces, the income
/// spaces' buttons, the bonus-piece spaces and the 7x7 bonus. Its object also has the
/// zfTransformTweener that zooms the track.
/// </summary>
public class CenterTimelineManager : zfMonoBehaviourSingleton<CenterTimelineManager>
{
    /// <summary>Number of spaces in one row of the track.</summary>
    private const int SpacesPerRow = 6;

    /// <summary>The 7x7 bonus piece.</summary>
    public GameObject Piece7X7;

    /// <summary>The place of the 7x7 bonus piece (has a zfTransformTweener).</summary>
    public GameObject Piece7X7Space;

    /// <summary>The five bonus-piece spaces, in track order.</summary>
    public Transform[] PieceSpaces;

    /// <summary>The time pieces, in seat order (player one, player two).</summary>
    public GameObject[] TimePieces = new GameObject[2];

    /// <summary>The buttons of the income spaces, in track order (animator trigger "Play").</summary>
    public Animator[] IncomeButtons;

    /// <summary>The distance between two spaces.</summary>
    public float SpaceSize = 1f;

    /// <summary>The offset of the time piece of the player not on turn.</summary>
    public Vector3 NotOnTurnOffset = new Vector3(0.3f, 0f, 0.3f);

    /// <summary>Seconds an income button's animation takes.</summary>
    public float ButtonAnimationTime = 1f;

    /// <summary>The id of player one of the game shown.</summary>
    private Guid playerOneId;

    /// <summary>Lays out the track's pieces for the game.</summary>
    /// <param name="game">The game.</param>
    public void Init(PXWGame game)
    {
        this.playerOneId = game.PlayerOneID;
        for (int i = 0; i < this.PieceSpaces.Length; i++)
        {
            this.PieceSpaces[i].SetParent(this.transform, false);
            this.PieceSpaces[i].localPosition = this.SpacePosition(game.BonusPieceIndexes[i]);
        }

        for (int i = 0; i < this.IncomeButtons.Length; i++)
        {
            this.IncomeButtons[i].transform.SetParent(this.transform, false);
            this.IncomeButtons[i].transform.localPosition = this.SpacePosition(game.IncomeIndexes[i]);
        }

        foreach (var piece in this.TimePieces)
        {
            piece.transform.SetParent(this.transform, false);
        }

        this.SetPiece(game.PlayerOneID, game.Players[game.PlayerOneID].TimeIndex, game.CurrentPlayer != game.PlayerOneID);
        this.SetPiece(game.PlayerTwoID, game.Players[game.PlayerTwoID].TimeIndex, game.CurrentPlayer != game.PlayerTwoID);

        // The 7x7 bonus waits on its space until a player earns it.
        this.Piece7X7.transform.SetParent(this.Piece7X7Space.transform, false);
        this.Piece7X7.transform.localPosition = Vector3.zero;
        this.Piece7X7.transform.localRotation = Quaternion.identity;
        this.Piece7X7.SetActive(game.Bonus7x7 == Guid.Empty);
    }

    /// <summary>Puts the player's time piece on a space.</summary>
    /// <param name="playerId">The player.</param>
    /// <param name="timeIndex">The space.</param>
    /// <param name="notOnTurn">Whether the player is not on turn (the piece is set aside a little).</param>
    public void SetPiece(Guid playerId, int timeIndex, bool notOnTurn)
    {
        var position = this.SpacePosition(timeIndex);
        if (notOnTurn)
        {
            position += this.NotOnTurnOffset;
        }

        this.Piece(playerId).transform.localPosition = position;
    }

    /// <summary>Moves the player's time piece to a space.</summary>
    /// <param name="playerId">The player.</param>
    /// <param name="destination">The space.</param>
    /// <returns>A promise resolved when the piece has arrived.</returns>
    public Promise AdvancePiece(Guid playerId, int destination)
    {
        var def = new Deferred();
        Go.to(
            this.Piece(playerId).transform,
            ParameterHolder.Instance.GUIMovementDuration,
            new GoTweenConfig()
                .localPosition(this.SpacePosition(destination), false)
                .onComplete(tween => def.Resolve()));
        return def.Promise();
    }

    /// <summary>Animates the button of an income space.</summary>
    /// <param name="buttonIncomeIndex">The income space's index among the income spaces.</param>
    /// <returns>A promise resolved when the animation is done.</returns>
    public Promise AnimateButton(int buttonIncomeIndex)
    {
        var def = new Deferred();
        this.IncomeButtons[buttonIncomeIndex].SetTrigger("Play");
        Run.After(this.ButtonAnimationTime, () => def.Resolve());
        return def.Promise();
    }

    /// <summary>Gets the player's time piece.</summary>
    /// <param name="playerId">The player.</param>
    /// <returns>The piece.</returns>
    private GameObject Piece(Guid playerId)
    {
        return this.TimePieces[playerId == this.playerOneId ? 0 : 1];
    }

    /// <summary>
    /// Gets the local position of a space. The track runs in rows of six, each row back the other
    /// way, from the top row down.
    /// </summary>
    /// <param name="index">The space (0 to 53).</param>
    /// <returns>The position.</returns>
    private Vector3 SpacePosition(int index)
    {
        var row = index / SpacesPerRow;
        var column = row % 2 == 0 ? index % SpacesPerRow : SpacesPerRow - 1 - index % SpacesPerRow;
        return new Vector3((column - 2.5f) * this.SpaceSize, 0f, (4 - row) * this.SpaceSize);
    }
}
