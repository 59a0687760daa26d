/*
 * Serializable mutable X/Y pair, used for board anchors and for piece shape offsets.
 */
using System;

namespace garvoVo.Logic.PXW.Model
{
    [Serializable]
    public class Coordinate
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
