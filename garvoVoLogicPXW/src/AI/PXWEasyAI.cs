/*
 * Picks purchases and placements for the easy computer opponent, using the placeability probe, fit
 * scoring and placement search inherited from PXWTestAI. A turn buys the first affordable piece
 * among the first three entries of PiecesLeft that has a legal spot. If there is none, it asks to
 * advance and earn. Placement flips a coin between the inherited best-fit search and a quicker
 * search that sends the first legal spot touching a board edge or an occupied field. Probing turns
 * and flips the shared Piece object, so the quicker search starts from ResetOrientation.
 */
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.PXW.AI
{
    public class PXWEasyAI : PXWTestAI
    {
        public override void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        { 
            List<int> affordablePieces = new List<int>();

            // Only indexes 0 to 2 of PiecesLeft are looked at. A piece counts as affordable when
            // its ButtonCost is at most the player's Buttons, so a cost of 5 with 5 buttons
            // qualifies.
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
                // Candidates are tried in PiecesLeft order, and the first one with any legal spot
                // wins, whatever its time cost or size. CheckIfCanPlace may leave that piece
                // turned or flipped.
                foreach(int piece in affordablePieces)
                {
                    if(CheckIfCanPlace(game, player, game.AllPieces[piece], messageManager))
                    {
                        actualPiece = piece;
                        break;
                    }
                }
            }

            //Easy AI always takes piece if it s able to
            if (actualPiece != -1)
            {
                messageManager.RequestBuyPiece(player.Id, actualPiece);
            }
            else
            {
                // With no affordable, placeable piece the turn falls back to advancing, and the
                // achievement manager is passed as null.
                messageManager.RequestAdvanceAndEarn(player.Id, null);
            }
        }

        public override void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager)
        {
            var random = new Random();
            // Next(0, 2) yields 0 or 1, so about half the calls use the inherited best-fit search
            // and the rest use the first-fit search below.
            if(random.Next(0,2)>0)
            {
                base.DoPlacePiece(game, player, messageManager);
            }
            else
            {
            Piece actualPiece = game.AllPieces[game.PieceToPlace];
            PieceController.ResetOrientation(actualPiece);
            int orientation = 0;
            bool flipped = false;
            Coordinate coords = new Coordinate();
            // maxFit stays 0 in this branch, so the test below accepts the first spot whose
            // CheckFit is at least 1. Spots are scanned by rotation, then x, then y.
            int maxFit = 0;

            //check for all orientations and find a nice spot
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
                                coords = coordinate;
                                orientation = i;
                                // The request is sent from inside the loop and the method returns
                                // at once, so a request goes out only when such a spot is found.
                                messageManager.RequestPlacePiece(player.Id, actualPiece.ID, orientation, flipped, coords, null);
                                return;
                            }
                        }
                    }
                }

                PieceController.TurnClockwise(actualPiece);
            }

            // Four clockwise turns bring the piece back to its starting rotation, so the flip
            // begins the mirrored pass. In that pass the orientation index counts
            // counter-clockwise turns.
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
                                coords = coordinate;
                                flipped = true;
                                orientation = i;
                                messageManager.RequestPlacePiece(player.Id, actualPiece.ID, orientation, flipped, coords, null);
                                return;
                            }
                        }
                    }
                }

                PieceController.TurnCounterClockwise(actualPiece);
            }
            }
        }
    }
}
