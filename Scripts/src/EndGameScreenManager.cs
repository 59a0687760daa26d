using System;
using garvoVo.Logic.PXW.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen of a game: the winner, both scores and how the game ended. The scene wires
/// the panel's button to BackToMenuClicked.
/// </summary>
public class EndGameScreenManager : zfMonoBehaviourSingleton<EndGameScreenManager>
{
    /// <summary>The end screen panel.</summary>
    public GameObject Panel;

    /// <summary>Shows the winner's name.</summary>
    public Text WinnerText;

    /// <summary>Shows player one's name and score.</summary>
    public Text PlayerOneScoreText;

    /// <summary>Shows player two's name and score.</summary>
    public Text PlayerTwoScoreText;

    /// <summary>Shows whether the game ended by score, by surrender or by time.</summary>
    public Text EndReasonText;

    /// <summary>Shows the end of the current game.</summary>
    /// <param name="winnerId">The winner's id.</param>
    /// <param name="regularWin">False when the game ended because a turn's time ran out.</param>
    /// <param name="surrender">True when the game ended by surrender.</param>
    public void Init(Guid winnerId, bool regularWin, bool surrender)
    {
        var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data;
        var playerOne = game.Players[game.PlayerOneID];
        var playerTwo = game.Players[game.PlayerTwoID];

        this.WinnerText.text = string.Format(ScriptLocalization.Get("Winner"), game.Players[winnerId].Name);
        this.PlayerOneScoreText.text = string.Format(ScriptLocalization.Get("Score"), playerOne.Name, playerOne.Score);
        this.PlayerTwoScoreText.text = string.Format(ScriptLocalization.Get("Score"), playerTwo.Name, playerTwo.Score);

        var reason = "End By Score";
        if (surrender)
        {
            reason = "End By Surrender";
        }
        else if (!regularWin)
        {
            reason = "End By Time";
        }

        this.EndReasonText.text = ScriptLocalization.Get(reason);
        this.Panel.SetActive(true);
    }

    /// <summary>The panel's button: hides the end screen and leaves the game for the main menu.</summary>
    public void BackToMenuClicked()
    {
        this.Panel.SetActive(false);
        zfMonoBehaviourSingleton<MessageManager>.Instance.RequestBackToMenu(false);
    }
}
