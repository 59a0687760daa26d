/*
 * Player model: the members marked IBasePlayer satisfy the base interface, and Buttons, TimeIndex,
 * ButtonIncome and Board hold this game's per-player state.
 */
using System;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.PXW.Model
{
    public class PXWPlayer : IBasePlayer<PXWPlayer, PXWStatistics>
    {
        public Guid Id { get; set; } //IBasePlayer
        public string Name { get; set; } //IBasePlayer            
        public float Score { get; set; } //IBasePlayer
        public float ClassicScore { get; set; } //IBasePlayer
        public string ImageUrl { get; set; } //IBasePlayer
        public PXWStatistics Stats { get; set; } //IBasePlayer
        public bool IsAI { get; set; } //IBasePlayer

    	public int Buttons { get; set; }
    	public int TimeIndex { get; set; }
    	public int ButtonIncome { get; set; }
    	/// <summary>
    	/// Each player owns a separate board; BoardController reaches it through
    	/// game.Players[id].Board.
    	/// </summary>
    	public GameBoard Board { get; set; }

	}  
}
