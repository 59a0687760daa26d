using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.PXW.Model
{
    /// <summary>
    /// Per-player totals; Combine merges two of them into a fresh object without changing either
    /// input.
    /// </summary>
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
            // Both arguments must be PXWStatistics, otherwise the cast throws
            // InvalidCastException.
            var ges1 = (PXWStatistics) first;
            var ges2 = (PXWStatistics) second;

            // Counts and scores are summed and HighestELOScore keeps the larger; CurrentELOScore
            // takes the second argument's highest score, so argument order matters.
            var combined = new PXWStatistics
            {
                BonusScore = ges1.BonusScore + ges2.BonusScore,
                CurrentELOScore = ges2.HighestELOScore,
                HighestELOScore = ges1.HighestELOScore > ges2.HighestELOScore ? ges1.HighestELOScore : ges2.HighestELOScore,
                Holes = ges1.Holes + ges2.Holes,
                HoleScore = ges1.HoleScore + ges2.HoleScore,
                PatchScore = ges1.PatchScore + ges2.PatchScore,
                LostMatches = ges1.LostMatches + ges2.LostMatches,
                PlayedMatches = ges1.PlayedMatches + ges2.PlayedMatches,
                WonMatches = ges1.WonMatches + ges2.WonMatches
            };

            return combined;
        }
        #endregion
    }
}
