using System;

/// <summary>
/// The profile of this device's user.
/// </summary>
public class ProfileManagerBase : zfMonoBehaviourSingleton<ProfileManagerBase>
{
    /// <summary>
    /// The id of this device's user.
    /// </summary>
    public Guid myID
    {
        get { return zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id; }
    }
}
