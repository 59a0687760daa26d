namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>
    /// Base of the signals a client sends; T is the signal's own type.
    /// </summary>
    public class garvoVoBaseSignal<T>
    {
    }
}
