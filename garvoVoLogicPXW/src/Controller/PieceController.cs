using System;
using System.Collections.Generic;
using garvoVo.Logic.PXW.Model;

namespace garvoVo.Logic.PXW.Controller
{
    /// <summary>
    /// Makes the pieces of a game and turns and flips them. The shape always equals the base shape
    /// turned clockwise Orientation times and then, if Flipped, mirrored; so a flipped piece counts
    /// its turns the other way round, as the 3D piece does.
    /// </summary>
    public static class PieceController
    {
        /// <summary>
        /// First id of the five one-cell bonus pieces (1000 to 1004).
        /// </summary>
        private const int BonusPieceId = 1000;

        /// <summary>
        /// Returns fresh pieces by id: the regular ones of the catalogue and the five bonus pieces,
        /// which cost nothing. Fills piecesLeft with the regular ids in a random order.
        /// </summary>
        public static Dictionary<int, Piece> CreateAllPieces(List<int> piecesLeft)
        {
            var pieces = new Dictionary<int, Piece>();
            foreach (string row in PieceCatalogue.Rows)
            {
                string[] parts = row.Split(' ');
                Piece piece = new Piece
                {
                    ID = int.Parse(parts[0]),
                    ButtonCost = int.Parse(parts[1]),
                    TimeCost = int.Parse(parts[2]),
                    ButtonGain = int.Parse(parts[3]),
                    ShapeCoordinates = ReadShape(parts[4])
                };
                pieces.Add(piece.ID, piece);
            }

            var random = new Random();
            var regularIds = new List<int>(pieces.Keys);
            while (regularIds.Count > 0)
            {
                int index = random.Next(regularIds.Count);
                piecesLeft.Add(regularIds[index]);
                regularIds.RemoveAt(index);
            }

            for (int id = BonusPieceId; id < BonusPieceId + 5; id++)
            {
                pieces.Add(id, new Piece { ID = id, ShapeCoordinates = ReadShape("X") });
            }
            return pieces;
        }

        /// <summary>
        /// Maps each offset (X, Y) to (Y, -X).
        /// </summary>
        public static void TurnClockwise(Piece piece)
        {
            foreach (Coordinate c in piece.ShapeCoordinates)
            {
                int x = c.X;
                c.X = c.Y;
                c.Y = -x;
            }
            piece.Orientation = (piece.Orientation + (piece.Flipped ? 3 : 1)) % 4;
        }

        /// <summary>
        /// Maps each offset (X, Y) to (-Y, X).
        /// </summary>
        public static void TurnCounterClockwise(Piece piece)
        {
            foreach (Coordinate c in piece.ShapeCoordinates)
            {
                int x = c.X;
                c.X = -c.Y;
                c.Y = x;
            }
            piece.Orientation = (piece.Orientation + (piece.Flipped ? 1 : 3)) % 4;
        }

        /// <summary>
        /// Maps each offset (X, Y) to (-X, Y) and toggles Flipped; Orientation stays.
        /// </summary>
        public static void Flip(Piece piece)
        {
            foreach (Coordinate c in piece.ShapeCoordinates)
            {
                c.X = -c.X;
            }
            piece.Flipped = !piece.Flipped;
        }

        /// <summary>
        /// Brings back the base shape with Orientation 0 and Flipped false.
        /// </summary>
        public static void ResetOrientation(Piece piece)
        {
            if (piece.Flipped)
                Flip(piece);
            while (piece.Orientation != 0)
                TurnCounterClockwise(piece);
        }

        /// <summary>
        /// Whether the piece fits anywhere on the player's board in any of its eight orientations.
        /// Leaves the piece in its base orientation.
        /// </summary>
        public static bool CanPlacePiece(Piece piece, PXWPlayer player, PXWGame game, IPXWMessageManager messageManager)
        {
            ResetOrientation(piece);
            bool fits = false;
            for (int i = 0; i < 8 && !fits; i++)
            {
                if (i == 4)
                    Flip(piece);
                fits = FitsAnywhere(piece, player, game, messageManager);
                TurnClockwise(piece);
            }
            ResetOrientation(piece);
            return fits;
        }

        private static bool FitsAnywhere(Piece piece, PXWPlayer player, PXWGame game, IPXWMessageManager messageManager)
        {
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
            {
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                {
                    if (BoardController.PlacePiece(game, player.Id, piece, new Coordinate { X = x, Y = y }, true, messageManager))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a shape drawn row by row ("XX/X."): the column gives X, the row Y, and the first
        /// cell of the top row is (0,0).
        /// </summary>
        private static List<Coordinate> ReadShape(string drawing)
        {
            string[] rows = drawing.Split('/');
            int originX = rows[0].IndexOf('X');
            var cells = new List<Coordinate>();
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    if (rows[y][x] == 'X')
                        cells.Add(new Coordinate { X = x - originX, Y = y });
                }
            }
            return cells;
        }
    }
}
