using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.Profile;
using Promises;

/// <summary>
/// The users' profile data, fetched from the game server.
/// </summary>
public class ProfileRepo : zfMonoBehaviourSingleton<ProfileRepo>
{
    /// <summary>
    /// The friendships of the user, keyed by the friend's id.
    /// </summary>
    public Promise<Dictionary<Guid, FriendInfo>> Friends(Guid userId)
    {
        return MessageManager.GameHub.Friends(new GuidSignal(userId));
    }
}
