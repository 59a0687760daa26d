/*
 * Serializable piece: its button and time costs, button gain, shape as coordinate offsets from the
 * anchor, and its current orientation and flip. BoardController writes ID into every covered
 * field.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.PXW.Model
{
    [Serializable]
    public class Piece
    {
        public int ButtonCost { get; set; }
        public int TimeCost { get; set; }
        public int ButtonGain { get; set; }
        public List<Coordinate> ShapeCoordinates { get; set; }
        public int ID { get; set; }
        public int Orientation { get; set; }
        public bool Flipped { get; set; }
  	}
}
