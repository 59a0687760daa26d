/// <summary>
/// The advance-and-earn control. Its object has the zfTransformTweener with the states "Enter" and
/// "Exit".
/// </summary>
public class AdvanceInteractionManager : zfMonoBehaviourSingleton<AdvanceInteractionManager>
{
    /// <summary>Moves the control in.</summary>
    public void Show()
    {
        this.GetComponent<zfTransformTweener>().StartTransition("Enter");
    }

    /// <summary>Moves the control out.</summary>
    public void Hide()
    {
        this.GetComponent<zfTransformTweener>().StartTransition("Exit");
    }
}
