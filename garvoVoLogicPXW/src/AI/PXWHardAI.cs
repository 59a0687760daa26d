/*
 * Chooses purchases and placements for the strongest computer opponent by scoring every option,
 * building on CheckIfCanPlace and CheckFit from PXWTestAI. A turn scores each affordable,
 * placeable piece among the first three entries of PiecesLeft by its costs, its size, the button
 * income still ahead, its best fit and the time gap to the opponent. It then buys the highest
 * scorer, or advances when none qualifies. Fit scoring and placement subtract a penalty for spots
 * that add enclosed empty fields; CheckHoles finds these by briefly writing the piece onto the
 * player's board. CheckHoles compares against the holesinpatch field, so that field must be
 * refreshed from the current board before any scoring.
 */
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using System.Collections.Generic;
using System.Linq;

namespace garvoVo.Logic.PXW.AI
{
    public class PXWHardAI : PXWTestAI
    {
        /// <summary>
        /// Holds the number of enclosed empty fields on the player's board before the candidate
        /// piece is placed. DoPlayerTurn and DoPlacePiece set it, and CheckHoles reads it during
        /// GetFitScore and placement scoring. GetFitScore does not refresh it itself.
        /// </summary>
        int holesinpatch;
        public override void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        {
            List<int> affordablePieces = new List<int>();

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

                int incomeSpacesAhead = 0;

                // Counts the entries of IncomeIndexes strictly past the player's TimeIndex. With
                // indexes 5, 11 and 17 and a TimeIndex of 8, the count is 2. The count is used to
                // weight ButtonGain below.
                foreach (int i in game.IncomeIndexes)
                {
                    if (i > player.TimeIndex)
                        incomeSpacesAhead++;
                }

                // Takes the first player whose Id differs from this one. The result is negative
                // when this player's TimeIndex is the larger one.
                int distanceToOpponent = game.Players.Values.First(pxwPlayer => pxwPlayer.Id != player.Id).TimeIndex - player.TimeIndex;

                int maxScore = int.MinValue;
                // This must run before GetFitScore, whose hole checks compare against this
                // baseline.
                holesinpatch = GetHolesInPatch(player);

                foreach (int pieceId in affordablePieces)
                {          
                    int tempScore = 0;
                    bool placeable = false;
 
                    //Calculating the score of each piece in player's inventory and picking the one with the highest value

                    if (CheckIfCanPlace(game, player, game.AllPieces[pieceId], messageManager))
                    {
                        // Only placeable pieces get scored. For example, TimeCost 3, ButtonCost 2,
                        // 5 cells, ButtonGain 1, 4 income spaces ahead, a fit of 6 and an opponent
                        // 5 ahead give -3 - 2 + 10 + 8 + 6 + 1 = 20.
                        placeable = true;

                        //The less you pay for the piece, the better
                        tempScore -= game.AllPieces[pieceId].TimeCost;
                        tempScore -= game.AllPieces[pieceId].ButtonCost;

                        //The bigger the piece the better
                        tempScore += game.AllPieces[pieceId].ShapeCoordinates.Count * 2;

                        //The more income points the piece gives, the better
                        tempScore += game.AllPieces[pieceId].ButtonGain * incomeSpacesAhead * 2;

                        //the more the piece fits on player's board, the better
                        tempScore += GetFitScore(game, player, pieceId, messageManager);

                        // A piece whose TimeCost does not take the player beyond the opponent's
                        // TimeIndex earns half its TimeCost back. Integer division rounds down, so
                        // a TimeCost of 3 adds 1.
                        if (game.AllPieces[pieceId].TimeCost <= distanceToOpponent)
                        {
                            tempScore += game.AllPieces[pieceId].TimeCost / 2;
                        }
                    }
                    // maxScore starts at int.MinValue, so the first placeable piece always becomes
                    // the candidate, and strict comparison keeps the earlier piece on ties.
                    if (placeable && tempScore > maxScore)
                    {
                        maxScore = tempScore;
                        actualPiece = pieceId;
                        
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

        public override void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        {
            Piece actualPiece = game.AllPieces[game.PieceToPlace];
            PieceController.ResetOrientation(actualPiece);
            // The count is refreshed because the board may have changed since the turn decision.
            // CheckHoles compares every candidate spot against it.
            holesinpatch = GetHolesInPatch(player);
            int orientation = 0;
            bool flipped = false;
            Coordinate coords = new Coordinate();
            int maxFit = int.MinValue;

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
                            
                            // A spot that raises the number of enclosed empty fields loses 4. A
                            // spot touching 6 edges or filled fields that closes off a field
                            // therefore scores 2.
                            if (CheckHoles(player, actualPiece, coordinate))
                                tempFit -= 4;

                            // Strict comparison keeps the earliest of equal spots; the best legal
                            // spot is taken even when it scores zero or below.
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
                            // Flipped spots take the same hole penalty as unflipped ones.
                            int tempFit = CheckFit(player, actualPiece, coordinate);
                            if (CheckHoles(player, actualPiece, coordinate))
                                tempFit -= 4;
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
            // If no spot is legal, the request carries orientation 0, unflipped, and a default
            // Coordinate. The search leaves the piece itself flipped.
            messageManager.RequestPlacePiece(player.Id, actualPiece.ID, orientation, flipped, coords, null);
        }

        /// <summary>
        /// Counts the empty fields (PieceID 0) whose four sides are each a board edge or a non-zero
        /// field. For example, an empty corner at (0,0) with (1,0) and (0,1) filled counts as one.
        /// The edge tests use 0 and the literal 8 as the first and last index, while the loops run
        /// to BOARDLENGTH.
        /// </summary>
        private int GetHolesInPatch(PXWPlayer player)
        {
            GameBoard gb = player.Board;
            int holes = 0;
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
            {
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                {
                    if (gb.Fields[x, y].PieceID != 0)
                        continue;
                    int closedSides = 0;
                    if ((x > 0 && gb.Fields[x - 1, y].PieceID != 0) || x == 0)
                        closedSides++;
                    if ((x < 8 && gb.Fields[x + 1, y].PieceID != 0) || x == 8)
                        closedSides++;
                    if ((y > 0 && gb.Fields[x, y - 1].PieceID != 0) || y == 0)
                        closedSides++;
                    if ((y < 8 && gb.Fields[x, y + 1].PieceID != 0 || y == 8))
                        closedSides++;
                    if (closedSides == 4)
                        holes++;
                }
            }
            return holes;
        }

        /// <summary>
        /// Returns the best CheckFit minus the hole penalty over all eight orientations and every
        /// legal spot. Because maxFit starts at 0 and only strictly larger values replace it, the
        /// result is never negative, and a piece with no spot above 0 gets 0. Hole penalties use
        /// holesinpatch as the caller last set it. The piece is left turned and flipped, which
        /// DoPlacePiece undoes with ResetOrientation.
        /// </summary>
        public int GetFitScore(PXWGame game, PXWPlayer player, int pieceID, IPXWMessageManager messageManager)
        {
            Piece actualPiece = game.AllPieces[pieceID];
            PieceController.ResetOrientation(actualPiece);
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

                            if (CheckHoles(player, actualPiece, coordinate))
                                tempFit -= 4;

                            if (tempFit > maxFit)
                            {
                                maxFit = tempFit;                           
                            }
                        }
                    }
                }
                PieceController.TurnClockwise(actualPiece);
            }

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
                            if (CheckHoles(player, actualPiece, coordinate))
                                tempFit -= 4;
                            if (tempFit > maxFit)
                            {
                                maxFit = tempFit;
                            }
                        }
                    }
                }
                PieceController.TurnCounterClockwise(actualPiece);
            }

            return maxFit;
        }

        /// <summary>
        /// Marks each shape cell with -1 so that GetHolesInPatch treats it as filled, compares the
        /// new hole count with holesinpatch, then writes 0 back. Writing 0 assumes those cells were
        /// empty before. Callers only pass spots for which PlacePiece returned true.
        /// </summary>
        private bool CheckHoles(PXWPlayer player, Piece piece, Coordinate coordinate)
        {
            GameBoard gb = player.Board;
            bool createsHole = false;
            Coordinate actual;

            foreach (Coordinate offset in piece.ShapeCoordinates)
            {
                actual = new Coordinate { X = offset.X + coordinate.X, Y = offset.Y + coordinate.Y };
                gb.Fields[actual.X, actual.Y].PieceID = -1;
            }

            if (GetHolesInPatch(player) > holesinpatch)
                createsHole = true;

            foreach (Coordinate offset in piece.ShapeCoordinates)
            {
                actual = new Coordinate { X = offset.X + coordinate.X, Y = offset.Y + coordinate.Y };
                gb.Fields[actual.X, actual.Y].PieceID = 0;
            }

            return createsHole;
        }


    }
}
