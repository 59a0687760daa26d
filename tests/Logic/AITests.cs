/*
 * Checks that each AI level answers a turn through the message manager. The AI only records a
 * request on RecordingMessageManager, and Apply then runs that request through
 * GameLogicController, so every test asks the AI first and applies afterwards. Boards are prepared
 * by setting every field's PieceID to 99 except a chosen hole of free fields (0), which leaves the
 * AI exactly one legal placement. The last test lets two AIs alternate until the game ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using Xunit;

namespace Tests.Logic
{
    public class AITests
    {
        private readonly Guid ann = Guid.NewGuid();
        private readonly Guid bob = Guid.NewGuid();
        private readonly RecordingMessageManager mm = new RecordingMessageManager();
        private readonly PXWGame game;

        public AITests()
        {
            // Each test gets a fresh local game for Ann and Bob, and Ann is the one asked to act.
            game = GameLogicController.CreateNewGame(GameType.Local, "Ann", "Bob", ann, bob, Guid.NewGuid(), 5);
            // Fixing the offer order to pieces 1..33 makes the first three offered pieces
            // predictable.
            game.PiecesLeft = Enumerable.Range(1, 33).ToList();
        }

        [Theory]
        [InlineData(typeof(PXWTestAI), 100)]
        [InlineData(typeof(PXWEasyAI), 100)]
        [InlineData(typeof(PXWHardAI), 100)]
        [InlineData(typeof(PXWTestAI), 0)]
        [InlineData(typeof(PXWEasyAI), 0)]
        [InlineData(typeof(PXWHardAI), 0)]
        public void EachLevelAnswersATurnWithALegalBuyOrAnAdvance(Type level, int buttons)
        {
            var ai = (IpxwAI)Activator.CreateInstance(level);
            // Only the first three offered pieces count as within reach, and each of them is made
            // to cost 2 so that 100 buttons buys any of them.
            foreach (int id in game.PiecesLeft.Take(3))
                game.AllPieces[id].ButtonCost = 2;
            game.Players[ann].Buttons = buttons;

            ai.DoPlayerTurn(game, game.Players[ann], mm);
            // With no buttons the only legal answer is to advance, and with 100 buttons the test
            // expects a buy.
            Assert.Equal(buttons == 0 ? "Advance" : "Buy", mm.Request);
            if (buttons > 0)
                Assert.Contains(mm.RequestPiece, game.PiecesLeft.Take(3));
            mm.Apply(game);
            // A buy keeps the turn with Ann, who still has to place the piece, while an advance
            // hands the turn to Bob.
            Assert.Equal(buttons == 0 ? bob : ann, game.CurrentPlayer);
        }

        [Theory]
        [InlineData(typeof(PXWTestAI), 1, true)]
        [InlineData(typeof(PXWEasyAI), 1, true)]
        [InlineData(typeof(PXWHardAI), 1, true)]
        [InlineData(typeof(PXWTestAI), 3, false)]
        [InlineData(typeof(PXWEasyAI), 3, false)]
        [InlineData(typeof(PXWHardAI), 3, false)]
        public void EachLevelFindsTheOnlyPlaceAPieceFits(Type level, int orientation, bool flipped)
        {
            // The board is full but for a hole of the L's shape in one of its eight orientations.
            var ai = (IpxwAI)Activator.CreateInstance(level);
            var piece = new Piece { ID = 7, TimeCost = 1, ShapeCoordinates = Shapes.Of(0, 0, 1, 0, 2, 0, 0, 1) };
            // Example for orientation 1, flipped: turning the L gives (0,0),(0,-1),(0,-2),(1,0),
            // mirroring gives (0,0),(0,-1),(0,-2),(-1,0), and the shift by 4 gives the hole
            // (4,4),(4,3),(4,2),(3,4).
            HashSet<(int, int)> holeCells = PieceControllerTests.Expected(Shapes.Cells(piece), orientation, flipped)
                .Select(c => (c.Item1 + 4, c.Item2 + 4)).ToHashSet();
            GameBoard board = game.Players[ann].Board;
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    board.Fields[x, y].PieceID = holeCells.Contains((x, y)) ? 0 : 99;
            game.AllPieces[7] = piece;
            game.PieceToPlace = 7;

            ai.DoPlacePiece(game, game.Players[ann], mm);
            Assert.Equal("Place", mm.Request);
            mm.Apply(game);
            Assert.Equal(holeCells, Shapes.Taken(board, 7));
        }

        [Theory]
        [InlineData(typeof(PXWTestAI))]
        [InlineData(typeof(PXWEasyAI))]
        [InlineData(typeof(PXWHardAI))]
        public void EachLevelPlacesABonusPieceInATwoFieldGap(Type level)
        {
            // Either field scores below zero for the hard AI: three taken sides, and it encloses the other.
            var ai = (IpxwAI)Activator.CreateInstance(level);
            GameBoard board = game.Players[ann].Board;
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    board.Fields[x, y].PieceID = x == 4 && (y == 4 || y == 5) ? 0 : 99;
            // Piece 1000 is a bonus piece, which the asserts below expect to take a single field,
            // so either of the two free fields is legal.
            game.PieceToPlace = 1000;

            ai.DoPlacePiece(game, game.Players[ann], mm);
            mm.Apply(game);
            Assert.Single(Shapes.Taken(board, 1000));
        }

        [Fact]
        public void TwoAIsPlayAGameToItsEnd()
        {
            var ais = new Dictionary<Guid, IpxwAI> { [ann] = new PXWTestAI(), [bob] = new PXWHardAI() };
            // The 500-step cap stops a stalled game from looping forever; the assert below then
            // fails instead.
            for (int step = 0; step < 500 && !game.MetaGameInfos.GameEnded; step++)
            {
                PXWPlayer player = game.Players[game.CurrentPlayer];
                // PieceToPlace is -1 when no piece is pending, so any other value means the
                // current player must place before taking a turn.
                if (game.PieceToPlace != -1)
                    ais[player.Id].DoPlacePiece(game, player, mm);
                else
                    ais[player.Id].DoPlayerTurn(game, player, mm);
                mm.Apply(game);
            }

            Assert.True(game.MetaGameInfos.GameEnded);
            // A finished game has both players standing on the end space.
            Assert.All(game.Players.Values, p => Assert.Equal(game.EndTimeIndex, p.TimeIndex));
            Assert.StartsWith("End ", mm.Calls.Last());
        }
    }
}
