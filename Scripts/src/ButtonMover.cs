using System;
using UnityEngine;

/// <summary>Moves button tokens between the button bag and a player's HUD.</summary>
public class ButtonMover : zfMonoBehaviourSingleton<ButtonMover>
{
    /// <summary>The button token that is copied for each button moved.</summary>
    public GameObject TokenPrefab;

    /// <summary>The button bag.</summary>
    public Transform Bag;

    /// <summary>The button count of each HUD (0, 1).</summary>
    public Transform[] HudButtons = new Transform[2];

    /// <summary>Moves buttons from the bag to a HUD.</summary>
    /// <param name="playerIndex">The HUD (0 or 1).</param>
    /// <param name="amount">The number of buttons.</param>
    /// <param name="onDone">Called once when all have arrived.</param>
    public void MoveButtonFromBagToPlayer(int playerIndex, int amount, Action onDone)
    {
        this.Move(this.Bag, this.HudButtons[playerIndex], amount, onDone);
    }

    /// <summary>Moves buttons from a HUD to the bag.</summary>
    /// <param name="playerIndex">The HUD (0 or 1).</param>
    /// <param name="amount">The number of buttons.</param>
    /// <param name="onDone">Called once when all have arrived.</param>
    public void MoveButtonFromPlayerToBag(int playerIndex, int amount, Action onDone)
    {
        this.Move(this.HudButtons[playerIndex], this.Bag, amount, onDone);
    }

    /// <summary>
    /// Flies `amount` tokens from one place to the other, despawns them on arrival and calls onDone
    /// once; with no tokens it is called at once.
    /// </summary>
    /// <param name="from">Where the tokens start.</param>
    /// <param name="to">Where the tokens go.</param>
    /// <param name="amount">The number of tokens.</param>
    /// <param name="onDone">Called once when all have arrived.</param>
    private void Move(Transform from, Transform to, int amount, Action onDone)
    {
        if (amount <= 0)
        {
            onDone();
            return;
        }

        var left = amount;
        for (int i = 0; i < amount; i++)
        {
            var token = TrashMan.spawn(this.TokenPrefab, from.position, Quaternion.identity);
            Go.to(
                token.transform,
                ParameterHolder.Instance.GUIMovementDuration,
                new GoTweenConfig().position(to.position, false).onComplete(tween =>
                {
                    TrashMan.despawn(token);
                    left--;
                    if (left == 0)
                    {
                        onDone();
                    }
                }));
        }
    }
}
