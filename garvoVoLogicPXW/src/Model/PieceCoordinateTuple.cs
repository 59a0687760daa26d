using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.PXW.Model {
	/// <summary>
	/// Record of one placement, kept so the board can be rebuilt with the same orientation and flip
	/// the piece had when placed.
	/// </summary>
	public class PieceCoordinateTuple {

    	/// <summary>
    	/// The piece this coordinate is referring to
        /// </summary>
    	public int PieceId {get;set;}

        public int Orientation { get; set; }
    	
        public bool Flipped { get; set; }
  		
        /// <summary>
    	/// the coordinate to place the piece at
        /// </summary>
    	public Coordinate Coordinate { get; set; }
	}
}
