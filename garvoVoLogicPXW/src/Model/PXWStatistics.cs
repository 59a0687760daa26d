/*
 * Per-player statistics counters and ELO values, with Combine merging two sets of them into a new
 * object.
 */
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.PXW.Model
{
    public class PXWStatistics : IGameStatistics
    {
        public int PlayedMatches { get; set; }
        public int WonMatches { get; set; }
        public int LostMatches { get; set; }
        public int HighestELOScore { get; set; }
        public int CurrentELOScore { get; set; }
        public int Holes { get; set; }
        public int HoleScore { get; set; }
        public int PatchScore { get; set; }
        public int BonusScore { get; set; }

        #region Helpermethods

        /// <returns>Returns a combined score of two statistics</returns>
        public IGameStatistics Combine(IGameStatistics first, IGameStatistics second)
        {
            // The casts throw InvalidCastException if either argument is another IGameStatistics
            // type. Combine uses only its two arguments and ignores the instance it is called on.
            var firstStats = (PXWStatistics) first;
            var secondStats = (PXWStatistics) second;

            // Counts and scores are added, and HighestELOScore keeps the larger value. For
            // example, Holes 3 and 5 give 8, and highest ELO 1200 and 1350 give 1350.
            return new PXWStatistics
            {
                BonusScore = firstStats.BonusScore + secondStats.BonusScore,
                CurrentELOScore = secondStats.HighestELOScore,
                HighestELOScore = firstStats.HighestELOScore > secondStats.HighestELOScore ? firstStats.HighestELOScore : secondStats.HighestELOScore,
                Holes = firstStats.Holes + secondStats.Holes,
                HoleScore = firstStats.HoleScore + secondStats.HoleScore,
                PatchScore = firstStats.PatchScore + secondStats.PatchScore,
                LostMatches = firstStats.LostMatches + secondStats.LostMatches,
                PlayedMatches = firstStats.PlayedMatches + secondStats.PlayedMatches,
                WonMatches = firstStats.WonMatches + secondStats.WonMatches
            };
        }
        #endregion
    }
}
