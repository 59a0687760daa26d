/*
 * Serializable board: a Fields grid indexed [x, y], plus a PieceTuples list of placed pieces that
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.PXW.Model
{
    [Serializable]
    public class GameBoard
    {
        public Field[,] Fields { get; set; }
       
    	public List<PieceCoordinateTuple> PieceTuples = new List<PieceCoordinateTuple>();
    }
}
