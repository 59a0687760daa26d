/*
 * Declares the hook for unlocking achievements: one method per achievement, each taking the user's
 * Guid and returning nothing. The AIs pass null where a message-manager request accepts an
 * implementation of it.
 */
using garvoVo.Logic.PXW.Model;
using System;

namespace garvoVo.Logic.PXW.Controller
{
    public interface IPXWAchievementManager
    {
        void UnlockNoob(Guid userid);

        void UnlockELOquent(Guid userid);

        void UnlockNeedleThread(Guid userid);

        void UnlockQuilter(Guid userid);

        void UnlockSeasonedPatchworker(Guid userid);

        void UnlockMasterPatchworker(Guid userid);

        void UnlockGrandmaster(Guid userid);

        void UnlockTOSBB(Guid userid);

        void UnlockTaunt(Guid userid);

        void UnlockVeryPretty(Guid userid);

        void UnlockAccounting(Guid userid);
    }
}
