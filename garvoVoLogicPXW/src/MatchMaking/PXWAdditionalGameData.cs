/*
 * Serializable extra game data: a list of piece numbers, the active skin, and each player's
 * selected skin keyed by Guid.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.PXW;

namespace garvoVo.Logic.PXW.MatchMaking
{
    [Serializable]
    public class PXWAdditionalGameData : IAdditionalGameData
    {
        public List<int> Pieces { get; set; }
        public string ActiveSkin { get; set; }
        public Dictionary<Guid, string> SelectedSkins { get; set; }
	}
}
