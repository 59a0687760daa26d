using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question with a yes and a no button. The scene wires the buttons to YesClicked and
/// NoClicked; a click hides the panel and runs the action given for that answer.
/// </summary>
public class YesNoActionPanelManager : zfMonoBehaviourSingleton<YesNoActionPanelManager>
{
    /// <summary>The panel holding question and buttons.</summary>
    public GameObject Panel;

    /// <summary>Shows the question.</summary>
    public Text QuestionText;

    /// <summary>The yes button's label.</summary>
    public Text YesText;

    /// <summary>The no button's label.</summary>
    public Text NoText;

    private Action onYes;

    private Action onNo;

    /// <summary>Shows the question with its two answers.</summary>
    /// <param name="text">The question.</param>
    /// <param name="onYes">Runs when yes is clicked.</param>
    /// <param name="onNo">Runs when no is clicked.</param>
    /// <param name="yesText">The yes button's label.</param>
    /// <param name="noText">The no button's label.</param>
    public void Init(string text, Action onYes, Action onNo, string yesText, string noText)
    {
        this.QuestionText.text = text;
        this.YesText.text = yesText;
        this.NoText.text = noText;
        this.onYes = onYes;
        this.onNo = onNo;
        this.Panel.SetActive(true);
    }

    /// <summary>The yes button: hides the panel and runs the yes action.</summary>
    public void YesClicked()
    {
        this.Panel.SetActive(false);
        this.onYes();
    }

    /// <summary>The no button: hides the panel and runs the no action.</summary>
    public void NoClicked()
    {
        this.Panel.SetActive(false);
        this.onNo();
    }
}
