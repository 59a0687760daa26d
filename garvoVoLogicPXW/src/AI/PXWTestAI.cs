/*
 * Implements the baseline computer opponent and the shared helpers that PXWEasyAI and PXWHardAI
 * inherit. A turn collects the affordable pieces among the first three entries of PiecesLeft and
 * keeps those for which CheckIfCanPlace finds a legal spot. It requests to buy the one with the
 * lowest TimeCost, or to advance and earn when none is left. Placement tries all eight
 * orientations at every board field, asks BoardController.PlacePiece whether each spot is legal,
 * scores the legal ones with CheckFit and requests the highest. These searches turn and flip the
 * Piece object held in game.AllPieces, so its orientation after any probe is not the one it
 * started with.
 */
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using System.Collections.Generic;

namespace garvoVo.Logic.PXW.AI
{
    public class PXWTestAI : IpxwAI
    {
        //The Test AI buys piece in which it can afford and hasn't taken yet, and the one, which would take
        //the least amount of Timepoints
        public virtual void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        {
            List<int> affordablePieces = new List<int>();

            // This reads indexes 0 to 2 of PiecesLeft, so at least three pieces must be left. A
            // piece whose ButtonCost equals the player's Buttons still counts as affordable.
            for (int i = 0; i < 3; i++)
            {
                if (game.AllPieces[game.PiecesLeft[i]].ButtonCost <= player.Buttons)
                {
                    affordablePieces.Add(game.PiecesLeft[i]);
                }
            }

            int actualPiece = -1;

            if (affordablePieces.Count > 0)
            {
                int minTime = int.MaxValue;

                foreach (int piece in affordablePieces)
                {
                    // An affordable piece with no legal spot is skipped. Strict less-than keeps
                    // the earlier piece when TimeCost is equal, so placeable pieces costing 4, 2
                    // and 2 pick the second.
                    if (CheckIfCanPlace(game, player, game.AllPieces[piece], messageManager) && game.AllPieces[piece].TimeCost < minTime)
                    {
                        minTime = game.AllPieces[piece].TimeCost;
                        actualPiece = piece;
                    }
                }
            }

            if (actualPiece != -1)
            {
                messageManager.RequestBuyPiece(player.Id, actualPiece);
            }
            else
            {
                messageManager.RequestAdvanceAndEarn(player.Id, null);
            }
        }

        /// <summary>
        /// Returns true at the first spot PlacePiece accepts. It tries four clockwise rotations,
        /// then the flipped piece under four counter-clockwise turns. It does not reset the piece
        /// first, and it leaves the piece where it stopped, or flipped after a full miss. The full
        /// pass still covers all eight orientations from any starting state.
        /// </summary>
        protected bool CheckIfCanPlace(PXWGame game, PXWPlayer player, Piece piece, IPXWMessageManager messageManager)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                {
                    for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    {
                        Coordinate coordinate = new Coordinate { X = x, Y = y };
                        if (BoardController.PlacePiece(game, player.Id, piece, coordinate, true, messageManager))
                        { 
                            return true;
                        }
                    }
                }

                PieceController.TurnClockwise(piece);
            }

            PieceController.Flip(piece);

            for (int i = 0; i < 4; i++)
            {
                for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                {
                    for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    {
                        Coordinate coordinate = new Coordinate { X = x, Y = y };
                        if (BoardController.PlacePiece(game, player.Id, piece, coordinate, true, messageManager))
                        {                      
                            return true;                           
                        }
                    }
                }

                PieceController.TurnCounterClockwise(piece);
            }
            return false;
        }

        //The TestAI finds the position where to place the piece in the board where it fits, but is also the nearest
        //to the top left corner of the player's board.

        public virtual void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        {
            Piece actualPiece = game.AllPieces[game.PieceToPlace];
            // The reset comes first because CheckIfCanPlace and other probes leave the shared
            // piece turned or flipped. The reported orientation counts turns from this reset
            // state.
            PieceController.ResetOrientation(actualPiece);
            int orientation = 0;
            bool flipped = false;
            Coordinate coords = new Coordinate();
            // Starting at 0 with strict comparison means only spots with a CheckFit of at least 1
            // are recorded, and the earliest of equal scores wins, scanning x before y. If none
            // qualifies, the request carries orientation 0, unflipped, and a default Coordinate.
            int maxFit = 0;

            //checking all orientations of the piece and the destinations where you can place it, and deciding which place is the best

            for (int i = 0; i < 4; i++)
            {
                for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                {
                    for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    {
                        Coordinate coordinate = new Coordinate { X = x, Y = y };
                        if (BoardController.PlacePiece(game, player.Id, actualPiece, coordinate, true, messageManager))
                        {
                            int tempFit = CheckFit(player, actualPiece, coordinate);
                            if (tempFit > maxFit)
                            {
                                maxFit = tempFit;
                                coords = coordinate;
                                orientation = i;
                            }
                        }
                    }
                }

                PieceController.TurnClockwise(actualPiece);
            }

            // The clockwise pass ends back at the reset rotation. After the flip, i counts
            // counter-clockwise turns of the mirrored piece, and flipped marks results from this
            // pass.
            PieceController.Flip(actualPiece);

            for (int i = 0; i < 4; i++)
            {
                for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                {
                    for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    {
                        Coordinate coordinate = new Coordinate { X = x, Y = y };
                        if (BoardController.PlacePiece(game, player.Id, actualPiece, coordinate, true, messageManager))
                        {
                            int tempFit = CheckFit(player, actualPiece, coordinate);
                            if (tempFit > maxFit)
                            {
                                maxFit = tempFit;
                                coords = coordinate;
                                flipped = true;
                                orientation = i;
                            }
                        }
                    }
                }

                PieceController.TurnCounterClockwise(actualPiece);
            }

            messageManager.RequestPlacePiece(player.Id, actualPiece.ID, orientation, flipped, coords, null);
        }



        //Counts how many fields around the piece are already taken
        protected int CheckFit(PXWPlayer player, Piece piece, Coordinate coordinate)
        {
            // For each shape cell at coordinate plus offset, adds one for every side that lies off
            // the board or holds a non-zero PieceID. The piece's own cells are not on the board
            // yet, so they never count. A single cell at (0,0) on an empty board scores 2.
            GameBoard gb = player.Board;
            int fit = 0;

            foreach (Coordinate offset in piece.ShapeCoordinates)
            {
                Coordinate actual = new Coordinate { X = offset.X + coordinate.X, Y = offset.Y + coordinate.Y };

                // Each bound test comes first, so the short-circuit || never indexes outside the
                // array.
                if ((actual.X + 1) == BoardController.BOARDLENGTH || (gb.Fields[actual.X + 1, actual.Y].PieceID != 0))
                    fit++;

                if ((actual.X - 1) < 0 || (gb.Fields[actual.X - 1, actual.Y].PieceID != 0))
                    fit++;

                if ((actual.Y + 1) == BoardController.BOARDLENGTH || (gb.Fields[actual.X, actual.Y + 1].PieceID != 0))
                    fit++;

                if ((actual.Y - 1) < 0 || (gb.Fields[actual.X, actual.Y - 1].PieceID != 0))
                    fit++;
            }
            return fit;
        }
    }
}
