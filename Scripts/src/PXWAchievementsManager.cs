using System;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.PXW;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using UnityEngine;

/// <summary>
/// Reports the achievements the rules unlock to the engine's Social service, for the players who
/// sit at this device and are not played by the AI.
/// </summary>
public class PXWAchievementsManager : zfMonoBehaviourSingleton<PXWAchievementsManager>, IPXWAchievementManager
{
    public void UnlockNoob(Guid userid)
    {
        this.Unlock(userid, "noob");
    }

    public void UnlockELOquent(Guid userid)
    {
        this.Unlock(userid, "eloquent");
    }

    public void UnlockNeedleThread(Guid userid)
    {
        this.Unlock(userid, "needlethread");
    }

    public void UnlockQuilter(Guid userid)
    {
        this.Unlock(userid, "quilter");
    }

    public void UnlockSeasonedPatchworker(Guid userid)
    {
        this.Unlock(userid, "seasonedpatchworker");
    }

    public void UnlockMasterPatchworker(Guid userid)
    {
        this.Unlock(userid, "masterpatchworker");
    }

    public void UnlockGrandmaster(Guid userid)
    {
        this.Unlock(userid, "grandmaster");
    }

    public void UnlockTOSBB(Guid userid)
    {
        this.Unlock(userid, "tosbb");
    }

    public void UnlockTaunt(Guid userid)
    {
        this.Unlock(userid, "taunt");
    }

    public void UnlockVeryPretty(Guid userid)
    {
        this.Unlock(userid, "verypretty");
    }

    public void UnlockAccounting(Guid userid)
    {
        this.Unlock(userid, "accounting");
    }

    /// <summary>
    /// Reports the achievement "pxw.&lt;name&gt;" as complete when userid sits at this device in
    /// the current game and the AI does not play it.
    /// </summary>
    private void Unlock(Guid userid, string name)
    {
        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        if (game == null || !game.LocalPlayers.Contains(userid) || game.AiPlayers.Contains(userid)
            || AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI)
        {
            return;
        }

        var id = garvoVoPXWConstants.Prefix + "." + name;
        Social.ReportProgress(id, 100.0, null);
    }
}
