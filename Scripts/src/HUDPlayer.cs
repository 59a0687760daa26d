using garvoVo.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A player's HUD: name, buttons, income, time, minimap and turn marker.</summary>
public class HUDPlayer : MonoBehaviour
{
    /// <summary>The player's minimap.</summary>
    public MinimapController Minimap;

    /// <summary>The turn marker's animator ("Play" while the player is on turn).</summary>
    public Animator MarkerAnimator;

    /// <summary>The player's name.</summary>
    public Text NameText;

    /// <summary>The player's buttons.</summary>
    public Text ButtonsText;

    /// <summary>The player's button income.</summary>
    public Text IncomeText;

    /// <summary>The player's place on the time track.</summary>
    public Text TimeText;

    /// <summary>The image that takes the seat's colour.</summary>
    public Image ColorImage;

    /// <summary>The colour of each seat (0: player one, 1: player two).</summary>
    public Color[] SeatColors = new Color[2];

    /// <summary>The button count shown.</summary>
    private int buttons;

    /// <summary>Writes the player's values onto the HUD.</summary>
    /// <param name="player">The player.</param>
    /// <param name="nocoins">If true, the button count is left as it is.</param>
    public void SetupValues(PXWPlayer player, bool nocoins = false)
    {
        this.NameText.text = player.Name;
        if (!nocoins)
        {
            this.buttons = player.Buttons;
            this.ButtonsText.text = this.buttons.ToString();
        }

        this.IncomeText.text = player.ButtonIncome.ToString();
        this.TimeText.text = player.TimeIndex.ToString();
    }

    /// <summary>Takes the colour of the given seat.</summary>
    /// <param name="colorIndex">The seat (0 or 1).</param>
    public void SetColor(int colorIndex)
    {
        this.ColorImage.color = this.SeatColors[colorIndex];
    }

    /// <summary>Changes the shown button count.</summary>
    /// <param name="delta">The change (negative for an expense).</param>
    public void ChangeButtonCount(int delta)
    {
        this.buttons += delta;
        this.ButtonsText.text = this.buttons.ToString();
    }
}
