using System.Linq;
using Assets.Scripts.GameScreen;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's cards, explanation overlays and hand animations over the game screen. The
/// game screen's AdvanceTutorial picks what is shown at each step; the scene wires the card's
/// Next button to NextClicked.
/// </summary>
public class TutorialScreenManager : zfMonoBehaviourSingleton<TutorialScreenManager>
{
    /// <summary>The card.</summary>
    public GameObject Card;

    /// <summary>Shows "step / count" on the card.</summary>
    public Text StepText;

    /// <summary>Shows the step's text (term "Tutorial &lt;step&gt;").</summary>
    public Text CardText;

    /// <summary>The card's Next button.</summary>
    public GameObject NextButton;

    /// <summary>A dark backdrop behind the card.</summary>
    public GameObject Backdrop;

    /// <summary>Where the card sits for the anchor "" (the centre).</summary>
    public Transform CenterAnchor;

    /// <summary>Where the card sits for the anchor "TopRight".</summary>
    public Transform TopRightAnchor;

    /// <summary>Where the card sits for the anchor "TopLeft".</summary>
    public Transform TopLeftAnchor;

    /// <summary>Where the card sits for the anchor "BottomLeft".</summary>
    public Transform BottomLeftAnchor;

    /// <summary>Where the card sits for the anchor "BottomRight".</summary>
    public Transform BottomRightAnchor;

    /// <summary>
    /// The explanation overlays, found by their object's name: "Points", "Button", "Holes",
    /// "NextPieces", "Income", "Bonus", "Menu".
    /// </summary>
    public GameObject[] Explanations;

    /// <summary>The hand that shows how to buy a piece.</summary>
    public GameObject BuyAnim;

    /// <summary>The hand that shows how to advance the time token.</summary>
    public GameObject UseAnim;

    /// <summary>Shows the card of a step at an anchor.</summary>
    /// <param name="step">The step, counted from 0.</param>
    /// <param name="stepCount">The number of steps.</param>
    /// <param name="showNext">Whether the card has a Next button; without it a game event advances the tutorial.</param>
    /// <param name="showBackdrop">Whether the dark backdrop is shown.</param>
    /// <param name="anchor">"TopRight", "TopLeft", "BottomLeft", "BottomRight", or "" for the centre.</param>
    public void Show(int step, int stepCount, bool showNext, bool showBackdrop, string anchor)
    {
        this.StepText.text = (step + 1) + " / " + stepCount;
        this.CardText.text = ScriptLocalization.Get("Tutorial " + step);
        this.NextButton.SetActive(showNext);
        this.Backdrop.SetActive(showBackdrop);
        this.Card.transform.position = this.AnchorTransform(anchor).position;
        this.Card.SetActive(true);
    }

    /// <summary>The Next button: shows the next step.</summary>
    public void NextClicked()
    {
        MainGameScreenManager.Instance.AdvanceTutorial();
    }

    /// <summary>Hides the card, the backdrop and the explanation overlays.</summary>
    public void Hide()
    {
        this.Card.SetActive(false);
        this.Backdrop.SetActive(false);
        foreach (var explanation in this.Explanations)
        {
            explanation.SetActive(false);
        }
    }

    /// <summary>Hides the two hand animations.</summary>
    public void DisableAnims()
    {
        this.BuyAnim.SetActive(false);
        this.UseAnim.SetActive(false);
    }

    /// <summary>Shows the overlay that explains the score.</summary>
    public void ShowPointsExplenation()
    {
        this.ShowExplanation("Points");
    }

    /// <summary>Shows the overlay that explains the buttons.</summary>
    public void ShowButtonExplenation()
    {
        this.ShowExplanation("Button");
    }

    /// <summary>Shows the overlay that explains the empty cells.</summary>
    public void ShowHolesExplenation()
    {
        this.ShowExplanation("Holes");
    }

    /// <summary>Shows the overlay that explains the next pieces.</summary>
    public void ShowNextPiecesExplenation()
    {
        this.ShowExplanation("NextPieces");
    }

    /// <summary>Shows the overlay that explains the button income.</summary>
    public void ShowIncomeExplenation()
    {
        this.ShowExplanation("Income");
    }

    /// <summary>Shows the overlay that explains the bonus pieces.</summary>
    public void ShowBonusExplenation()
    {
        this.ShowExplanation("Bonus");
    }

    /// <summary>Shows the overlay that explains the game menu.</summary>
    public void ShowMenuExplenation()
    {
        this.ShowExplanation("Menu");
    }

    /// <summary>Shows the hand that shows how to buy a piece.</summary>
    public void ShowBuyAnim()
    {
        this.BuyAnim.SetActive(true);
    }

    /// <summary>Shows the hand that shows how to advance the time token.</summary>
    public void ShowUseAnim()
    {
        this.UseAnim.SetActive(true);
    }

    private void ShowExplanation(string explanationName)
    {
        this.Explanations.First(e => e.name == explanationName).SetActive(true);
    }

    private Transform AnchorTransform(string anchor)
    {
        switch (anchor)
        {
            case "TopRight":
                return this.TopRightAnchor;
            case "TopLeft":
                return this.TopLeftAnchor;
            case "BottomLeft":
                return this.BottomLeftAnchor;
            case "BottomRight":
                return this.BottomRightAnchor;
            default:
                return this.CenterAnchor;
        }
    }
}
