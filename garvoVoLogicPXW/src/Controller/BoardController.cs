/*
 * Builds 9x9 boards and places pieces on a player's board, then checks whether that placement
 * earns the game's single 7x7 bonus. PlacePiece checks the anchor and every covered cell for
 * bounds and for PieceID 0. Unless it is only testing, it then writes the piece ID into those
 * cells, appends a PieceCoordinateTuple, reports the placement and runs the bonus check. On
 * success the bonus check sets game.Bonus7x7, which turns off all later checks.
 */
using System;
using garvoVo.Logic.PXW.Model;

namespace garvoVo.Logic.PXW.Controller
{
    public static class BoardController
    {
        /// <summary>
        /// Side length of every board; Fields is indexed [x, y] with both from 0 to 8.
        /// </summary>
        public const int BOARDLENGTH = 9;

        /// <summary>
        /// Every field starts with PieceID 0, which placement and the bonus scan treat as empty.
        /// </summary>
        public static GameBoard CreateBoard()
        {
            var board = new GameBoard();

            board.Fields = new Field[BOARDLENGTH, BOARDLENGTH];

			for (int i = 0; i < BOARDLENGTH; i++)
			{
				for (int j = 0; j < BOARDLENGTH; j++)
				{
					board.Fields[i, j] = new Field();
				}
			}
			return board;
		}

 	    /// <summary>
 	    /// Shape coordinates are offsets added to startCoordinate, so they may be negative as long
 	    /// as each covered cell lands on the board. With testonly true nothing is changed or
 	    /// reported, and only the fit is returned.
 	    /// </summary>
 	    public static bool PlacePiece(
 	    	PXWGame game, 
 	    	Guid PlayerID, 
 	    	Piece piece, 
			Coordinate startCoordinate,
 	    	bool testonly,
 	    	IPXWMessageManager messageManager,
			IPXWAchievementManager achievementManager = null)
        {
            if (!(startCoordinate.X < BOARDLENGTH && startCoordinate.Y < BOARDLENGTH && startCoordinate.X >= 0 && startCoordinate.Y >= 0))
            	throw new Exception("Start coordinate of piece is outside of board");

            var board = game.Players[PlayerID].Board;

            var possible = true;
			// checks every field the piece would cover
	        foreach (var cord in piece.ShapeCoordinates) {
				// The bounds test runs first so the || stops before indexing Fields; offset (2,0)
				// at anchor (7,3) gives x 9 and fails without reading Fields[9,3].
				if(!(cord.X + startCoordinate.X < BOARDLENGTH && cord.Y + startCoordinate.Y < BOARDLENGTH && 
					cord.X + startCoordinate.X >= 0 && cord.Y + startCoordinate.Y >= 0) 
					|| board.Fields[cord.X+startCoordinate.X, cord.Y+startCoordinate.Y].PieceID != 0)
				{
					possible = false;
					break;
				}							
			}
				
			if(testonly)
			{
				return possible;
			}
			else
			{
			if(!possible)
				throw new Exception("Cant place the piece");

            // Writing starts only after every cell has passed, so a rejected piece leaves no
            // marks.
            foreach (var cord in piece.ShapeCoordinates) {
				board.Fields[cord.X+startCoordinate.X, cord.Y+startCoordinate.Y].PieceID = piece.ID;
			}
			board.PieceTuples.Add(new PieceCoordinateTuple() {
				Coordinate = startCoordinate,
				Flipped = piece.Flipped,
				Orientation = piece.Orientation,
				PieceId = piece.ID
				});

			messageManager.DisplayPlacedPiece(PlayerID, piece.ID, piece.Orientation, piece.Flipped, startCoordinate);


			// Runs after the writes so the new piece counts toward the square.
			CheckSpecialBoardConditions(game, PlayerID, messageManager, achievementManager);

			return true;
		   }
        }

        private static void CheckSpecialBoardConditions(PXWGame game, Guid playerId, IPXWMessageManager messageManager, IPXWAchievementManager achievementManager)
        {
            //If someone completes the 7x7 then reward them.
            Check7x7Bonus(game, playerId, messageManager, achievementManager);
        }

		/// <summary>
		/// Looks for 7 or more adjacent columns that each hold a run of at least 7 filled cells,
		/// with those runs sharing at least 7 rows. The first player to complete such an area gets
		/// the bonus.
		/// </summary>
		private static void Check7x7Bonus(PXWGame game, Guid playerId, IPXWMessageManager messageManager, IPXWAchievementManager achievementManager)
        {
            if (game.Bonus7x7 != Guid.Empty)
                return;
			
			var board = game.Players[playerId].Board;
            var filledColumns = 0;
            var commonStart = -1;
            var commonEnd = Int32.MaxValue;

			for(var x = 0; x < BOARDLENGTH; x++)
			{
				var runLength = 0;
				var runStart = -1;
				var runEnd = -1;
				for(var y = 0; y < BOARDLENGTH; y++)
				{
					if(board.Fields[x, y].PieceID != 0)
					{
						if (runStart == -1)
							runStart = y;
						if(runEnd == -1)
						    runLength++;
					}
					else
					{
						// Only the first run of 7 or more in a column is kept; a shorter run is
						// dropped when an empty cell ends it.
						if(runLength >= 7)
						{
							//Line is filled
							runEnd = y - 1;
							break;
						}
						runStart = -1;
						runLength = 0;
					}
				}
					
				if(runLength >= 7)
				{
					// Still -1 here means the run reached row 8.
					if(runEnd == -1)
						runEnd = BOARDLENGTH - 1;
					commonStart = Math.Max(commonStart, runStart);
					commonEnd = Math.Min(commonEnd, runEnd);

					//Count how many lines are filled between the others
					if(commonEnd - commonStart >= 6)
					{
						filledColumns++;
					}
					else
					{
						// A streak of 7 columns that is already complete is kept; otherwise a new
						// streak starts with this column.
						if (filledColumns >= 7)
						{					
							break;
						}
						filledColumns = 1;
						commonStart = runStart;
						commonEnd = runEnd;
					}
				}
                else if(filledColumns >= 7)
                {
                    //Bonus!
					break;
                }
                else
                {
					// A column without a long run breaks a streak that has not yet reached 7.
					filledColumns = 0;
					commonStart = -1;
					commonEnd = Int32.MaxValue;
                }
			}
            if (filledColumns >= 7)
            {
                //At least 7 lines after each other were filled over a common span of 7 columns
                if (achievementManager != null)
                    achievementManager.UnlockTOSBB(playerId);
				game.Bonus7x7 = playerId;
				messageManager.DisplayEarned7x7Bonus(playerId);
            }
		}
    }
}
