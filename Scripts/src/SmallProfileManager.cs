using System;
using garvoVo.BaseLogic.Profile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small profile card of a player, opened from a HUD of the game screen. It shows no
/// picture. The scene wires the close button to Close and the friend buttons to
/// AskFriendClicked, AcceptFriendClicked and RejectFriendClicked (sent to the server).
/// </summary>
public class SmallProfileManager : zfMonoBehaviourSingleton<SmallProfileManager>
{
    /// <summary>The card.</summary>
    public GameObject Panel;

    /// <summary>Shows the player's name.</summary>
    public Text NameText;

    /// <summary>Shown when the AI plays this player.</summary>
    public GameObject AIMarker;

    /// <summary>Shown when this player plays at this device.</summary>
    public GameObject OwnMarker;

    /// <summary>The button that asks this player to be a friend.</summary>
    public GameObject FriendButton;

    /// <summary>The buttons that accept or reject this player's friend request.</summary>
    public GameObject AcceptRejectFriendButtons;

    /// <summary>The player shown.</summary>
    public Guid PlayerId { get; private set; }

    /// <summary>Shows the card of a player.</summary>
    /// <param name="isAI">Whether the AI plays this player.</param>
    /// <param name="isLocal">Whether the game is a local one.</param>
    /// <param name="playerId">The player's id.</param>
    /// <param name="playerName">The player's name.</param>
    /// <param name="imageUrl">The player's picture (not loaded: the card shows no picture).</param>
    /// <param name="isOwn">Whether this player plays at this device.</param>
    /// <param name="showFriendButton">Whether to offer asking for friendship.</param>
    /// <param name="showAcceptRejectFriend">Whether to offer accepting or rejecting a friend request.</param>
    public void Init(bool isAI, bool isLocal, Guid playerId, string playerName, string imageUrl, bool isOwn, bool showFriendButton, bool showAcceptRejectFriend)
    {
        this.PlayerId = playerId;
        this.NameText.text = playerName;
        this.AIMarker.SetActive(isAI);
        this.OwnMarker.SetActive(isOwn);
        this.FriendButton.SetActive(showFriendButton);
        this.AcceptRejectFriendButtons.SetActive(showAcceptRejectFriend);
        this.Panel.SetActive(true);
    }

    /// <summary>Asks the player shown for friendship.</summary>
    public void AskFriendClicked()
    {
        MessageManager.GameHub.AskFriendship(this.Friendship(true)).Done(reply => this.FriendButton.SetActive(!reply.Accepted));
    }

    /// <summary>Accepts the shown player's friend request.</summary>
    public void AcceptFriendClicked()
    {
        MessageManager.GameHub.AnswerFriendship(this.Friendship(true)).Done(reply => this.AcceptRejectFriendButtons.SetActive(!reply.Accepted));
    }

    /// <summary>Rejects the shown player's friend request.</summary>
    public void RejectFriendClicked()
    {
        MessageManager.GameHub.AnswerFriendship(this.Friendship(false)).Done(reply => this.AcceptRejectFriendButtons.SetActive(!reply.Accepted));
    }

    /// <summary>This user's side of the friendship with the player shown.</summary>
    private FriendInfo Friendship(bool accepted)
    {
        return new FriendInfo { UserId = zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id, FriendId = this.PlayerId, AcceptedSelf = accepted };
    }

    /// <summary>Hides the card.</summary>
    public void Close()
    {
        this.Panel.SetActive(false);
    }
}
