/*
 * Checks the piece turning in PieceController against a plain model of the rotation. A clockwise
 * turn maps (X, Y) to (Y, -X), and a flip mirrors X after the turns. Each of the eight
 * orientations is reached in two ways: the way a placement does it and the AIs' way of four turns,
 * a flip, then counter-clockwise turns. Both must give the same cells and the same Orientation and
 * Flipped values. CanPlacePiece is checked for trying every orientation and then handing the piece
 * back in its base shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using Xunit;

namespace Tests.Logic
{
    public class PieceControllerTests
    {
        // Turned clockwise (X, Y) -> (Y, -X) orientation times, then mirrored (X, Y) -> (-X, Y).
        internal static HashSet<(int, int)> Expected(HashSet<(int, int)> baseCells, int orientation, bool flipped)
        {
            // The base cells are taken to be in orientation 0, unflipped, and orientation counts
            // clockwise quarter turns.
            IEnumerable<(int, int)> cells = baseCells;
            for (int i = 0; i < orientation; i++)
                cells = cells.Select(c => (c.Item2, -c.Item1)).ToList();
            return cells.Select(c => flipped ? (-c.Item1, c.Item2) : c).ToHashSet();
        }

        [Fact]
        public void TheControllerOrderTheAIOrderAndFreeTurningAgreeOnTheCells()
        {
            // Both dictionaries are built the same way, so turning one set of pieces cannot change
            // the cells of the other.
            Dictionary<int, Piece> byController = PieceController.CreateAllPieces(new List<int>());
            Dictionary<int, Piece> byAI = PieceController.CreateAllPieces(new List<int>());
            foreach (int id in byController.Keys)
            {
                Piece c = byController[id];
                Piece a = byAI[id];
                HashSet<(int, int)> baseCells = Shapes.Cells(c);
                for (int o = 0; o < 4; o++)
                {
                    foreach (bool flipped in new[] { false, true })
                    {
                        // GameLogicController.PlacePiece: reset, turn clockwise o times, then flip.
                        PieceController.ResetOrientation(c);
                        for (int i = 0; i < o; i++)
                            PieceController.TurnClockwise(c);
                        if (flipped)
                            PieceController.Flip(c);
                        // The AIs: four clockwise turns, flip, then counter-clockwise turns.
                        PieceController.ResetOrientation(a);
                        // When flipped, four clockwise turns bring the piece back to its base
                        // before the flip; the counter-clockwise turns afterwards reach
                        // orientation o on the mirrored shape.
                        for (int i = 0; i < (flipped ? 4 : o); i++)
                            PieceController.TurnClockwise(a);
                        if (flipped)
                            PieceController.Flip(a);
                        for (int i = 0; flipped && i < o; i++)
                            PieceController.TurnCounterClockwise(a);

                        Assert.Equal(Expected(baseCells, o, flipped), Shapes.Cells(c));
                        Assert.Equal(Shapes.Cells(c), Shapes.Cells(a));
                        Assert.Equal((o, flipped), (c.Orientation, c.Flipped));
                        Assert.Equal((o, flipped), (a.Orientation, a.Flipped));
                    }
                }

                // The player's buttons in any order keep (Orientation, Flipped) true to the cells.
                Action<Piece> cw = PieceController.TurnClockwise, ccw = PieceController.TurnCounterClockwise, flip = PieceController.Flip;
                PieceController.ResetOrientation(c);
                // A mixed sequence of flips and turns, checked after every step, keeps the cells
                // matching what Orientation and Flipped claim.
                foreach (Action<Piece> turn in new[] { flip, cw, cw, ccw, flip, cw, ccw, ccw, flip, ccw, cw })
                {
                    turn(c);
                    Assert.Equal(Expected(baseCells, c.Orientation, c.Flipped), Shapes.Cells(c));
                }
                // Reset must restore the base cells from any state, not merely undo the last turn.
                PieceController.ResetOrientation(c);
                Assert.Equal(baseCells, Shapes.Cells(c));
                Assert.Equal((0, false), (c.Orientation, c.Flipped));
            }
        }

        [Theory]
        [InlineData(new[] { 0, 0, 1, 0 }, new[] { 5, 0, 5, 1 }, true)] // fits only when turned
        [InlineData(new[] { 0, 0, 1, 0, 2, 0, 0, 1 }, new[] { 4, 4, 4, 3, 4, 2, 3, 4 }, true)] // only when flipped
        [InlineData(new[] { 0, 0, 1, 0, 0, 1 }, new[] { 5, 0, 5, 1 }, false)]
        public void CanPlacePieceTriesEveryOrientationAndLeavesTheBaseShape(int[] shape, int[] hole, bool fits)
        {
            PXWGame game = GameLogicController.CreateNewGame(GameType.Local, "Ann", "Bob", Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 5);
            PXWPlayer player = game.Players[game.PlayerOneID];
            HashSet<(int, int)> holeCells = Shapes.Set(hole);
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    player.Board.Fields[x, y].PieceID = holeCells.Contains((x, y)) ? 0 : 99;
            var piece = new Piece { ShapeCoordinates = Shapes.Of(shape) };
            // The piece is turned and flipped before the call, so the asserts also check that
            // CanPlacePiece resets a piece it did not receive in its base shape.
            PieceController.TurnClockwise(piece);
            PieceController.Flip(piece);

            Assert.Equal(fits, PieceController.CanPlacePiece(piece, player, game, new RecordingMessageManager()));
            Assert.Equal(Shapes.Set(shape), Shapes.Cells(piece));
            Assert.Equal((0, false), (piece.Orientation, piece.Flipped));
        }
    }
}
