/*
 * Drives GameLogicController directly on a local game and checks each rule: buying, placing, the
 * time track's income and bonus spaces, advancing, scoring at the end, surrender and undo. Every
 * rule is checked both through the game state and through the message strings that
 * RecordingMessageManager records, so the asserts pin down the order of the messages too. The
 * tests count Ann's buttons from 5 and use the four-cell L as piece 7. Shapes turns coordinates
 * and board contents into sets of (X, Y) so that cells can be compared without regard to order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using Xunit;

namespace Tests.Logic
{
    public class GameLogicControllerTests
    {
        private readonly Guid ann = Guid.NewGuid();
        private readonly Guid bob = Guid.NewGuid();
        private readonly RecordingMessageManager mm = new RecordingMessageManager();
        private readonly PXWGame game;

        public GameLogicControllerTests()
        {
            game = GameLogicController.CreateNewGame(GameType.Local, "Ann", "Bob", ann, bob, Guid.NewGuid(), 5);
            // Numbering the offered pieces 1..33 lets the tests name the first, second and third
            // offered piece.
            game.PiecesLeft = Enumerable.Range(1, 33).ToList();
            // An L of four cells: no two of its eight orientations take the same cells.
            game.AllPieces[7] = new Piece { ID = 7, ButtonCost = 3, TimeCost = 2, ButtonGain = 1, ShapeCoordinates = Shapes.Of(0, 0, 1, 0, 2, 0, 0, 1) };
        }

        private PXWPlayer Ann => game.Players[ann];
        private PXWPlayer Bob => game.Players[bob];

        [Fact]
        public void ANewGameFromADescriptionSeatsTheSortedPlayersAndStartsTheTurnClock()
        {
            var gd = new CustomGameDescription
            {
                GameId = Guid.NewGuid(), GameType = GameType.Online, TurnTimeInMinutes = 60,
                Invitees = new List<Guid> { ann, bob },
                SortedPlayerNamePairs = new List<PlayerIdNamePic>
                {
                    new PlayerIdNamePic { Id = ann, Name = "Ann", ImageUrl = "a.png" },
                    new PlayerIdNamePic { Id = bob, Name = "Bob", ImageUrl = "b.png" }
                }
            };
            var controller = new GameLogicController();
            // The sorted name pairs decide the seating: the first pair becomes player one and also
            // moves first.
            PXWGame g = controller.CreateNewGame(gd);

            Assert.Equal(gd.GameId, g.Id);
            Assert.Equal((ann, bob, ann), (g.PlayerOneID, g.PlayerTwoID, g.CurrentPlayer));
            Assert.Equal(("Bob", "b.png", 5), (g.Players[bob].Name, g.Players[bob].ImageUrl, g.Players[bob].Buttons));

            // The due time is cleared first so that the range check can only pass if StartGame
            // sets it to about now plus the 60-minute turn time.
            g.MetaGameInfos.NextTurnDueTime = DateTime.MinValue;
            controller.StartGame(g);
            Assert.InRange(g.MetaGameInfos.NextTurnDueTime, DateTime.UtcNow.AddMinutes(59), DateTime.UtcNow.AddMinutes(61));
        }

        [Theory]
        [InlineData(1)]
        public void ANewGameNeedsTwoInvitees(int count)
        {
            var gd = new CustomGameDescription { Invitees = Enumerable.Range(0, count).Select(i => Guid.NewGuid()).ToList() };
            // A description with a single invitee must be rejected.
            Assert.Throws<Exception>(() => new GameLogicController().CreateNewGame(gd));
        }

        [Fact]
        public void BuyingTheThirdOfferedPieceSendsThePiecesInFrontToTheBack()
        {
            // Ann starts with 5 buttons, so buying piece 3 at a cost of 4 leaves her 1 button.
            game.AllPieces[3].ButtonCost = 4;
            GameLogicController.BuyPiece(game, ann, 3, mm);

            // The two pieces in front of the bought one go to the back in their order: 32 pieces
            // remain, so the list reads 4..33 and then 1, 2.
            Assert.Equal(new[] { 4, 5 }, game.PiecesLeft.Take(2));
            Assert.Equal(new[] { 1, 2 }, game.PiecesLeft.Skip(30));
            Assert.Equal((1, 3), (Ann.Buttons, game.PieceToPlace));
            Assert.Equal(new[] { "ToBack 1", "ToBack 2", "Expense 4", "Place 3" }, mm.Calls);
        }

        [Theory]
        [InlineData("wrong player")]
        [InlineData("not offered")]
        [InlineData("out of reach")]
        [InlineData("too expensive")]
        [InlineData("placement pending")]
        public void BuyingIsRefused(string why)
        {
            Guid player = ann;
            int piece = 1;
            // At a cost of 5, piece 1 is just affordable with Ann's 5 buttons, so each case below
            // breaks exactly one condition.
            game.AllPieces[1].ButtonCost = 5;
            if (why == "wrong player") player = bob;
            if (why == "not offered") game.PiecesLeft.Remove(1);
            // Piece 4 is the fourth offered piece, one beyond the three within reach.
            if (why == "out of reach") piece = 4;
            if (why == "too expensive") Ann.Buttons = 4;
            if (why == "placement pending") game.PieceToPlace = 1000;
            List<int> before = game.PiecesLeft.ToList();
            int buttons = Ann.Buttons;

            Assert.Throws<Exception>(() => GameLogicController.BuyPiece(game, player, piece, mm));
            Assert.Equal(before, game.PiecesLeft);
            Assert.Equal(buttons, Ann.Buttons);
            // A refused buy must leave the offer order and the buttons untouched and send no
            // message at all.
            Assert.Empty(mm.Calls);
        }

        [Fact]
        public void PlacingTakesTheCellsOfTheTurnedAndFlippedShapeAndPassesTheTurn()
        {
            game.PieceToPlace = 7;
            GameLogicController.PlacePiece(game, ann, 7, 1, true, new Coordinate { X = 4, Y = 4 }, mm, null);

            // Turned once clockwise (X, Y) -> (Y, -X), then mirrored (X, Y) -> (-X, Y).
            Assert.Equal(Shapes.Set(4, 4, 4, 3, 4, 2, 3, 4), Shapes.Taken(Ann.Board, 7));
            PieceCoordinateTuple tuple = Ann.Board.PieceTuples.Single();
            Assert.Equal((7, 1, true), (tuple.PieceId, tuple.Orientation, tuple.Flipped));
            // Time moves from 0 by the L's time cost of 2, income rises by its button gain of 1,
            // and -1 marks that nothing is left to place.
            Assert.Equal((2, 1, -1), (Ann.TimeIndex, Ann.ButtonIncome, game.PieceToPlace));
            Assert.Equal(bob, game.CurrentPlayer);
            Assert.Equal(new[] { "Placed 7 1 True", "Moved 2", "Turn " + bob }, mm.Calls);
        }

        [Theory]
        [InlineData("off the board")]
        [InlineData("cell taken")]
        public void PlacingIsRefusedWhereThePieceDoesNotFit(string why)
        {
            game.PieceToPlace = 7;
            // From a start of (4, 1) the turned and flipped L would need (4, -1), which lies off
            // the board.
            int y = why == "off the board" ? 1 : 4;
            // (3, 4) is one of the four cells the L takes when it starts at (4, 4).
            if (why == "cell taken") Ann.Board.Fields[3, 4].PieceID = 99;

            Assert.Throws<Exception>(() => GameLogicController.PlacePiece(game, ann, 7, 1, true, new Coordinate { X = 4, Y = y }, mm, null));
            Assert.Empty(Shapes.Taken(Ann.Board, 7));
            // A refused placement keeps the piece pending, the turn with Ann and her time
            // unchanged.
            Assert.Equal((7, ann, 0), (game.PieceToPlace, game.CurrentPlayer, Ann.TimeIndex));
        }

        [Fact]
        public void PassingAnIncomeSpacePaysTheIncomeWithTheNewGain()
        {
            // Moving from 4 by 2 passes the first income space, shown by index 0 in the message.
            // The income paid is the old 3 plus the new gain of 1, which makes 4.
            Ann.TimeIndex = 4;
            Ann.ButtonIncome = 3;
            game.PieceToPlace = 7;
            GameLogicController.PlacePiece(game, ann, 7, 0, false, new Coordinate { X = 0, Y = 0 }, mm, null);

            Assert.Equal(5 + 4, Ann.Buttons);
            Assert.Contains("Income 4 0", mm.Calls);
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(26, false)]
        public void OnlyTheFirstToPassABonusSpaceEarnsABonusPieceWhichMustBePlaced(int bobIndex, bool earned)
        {
            // Ann moves from 25 to 27 and passes a bonus space. With Bob at 10 he is behind her,
            // and with Bob at 26 the test expects that he already claimed it.
            Ann.TimeIndex = 25;
            Bob.TimeIndex = bobIndex;
            game.PieceToPlace = 7;
            GameLogicController.PlacePiece(game, ann, 7, 0, false, new Coordinate { X = 0, Y = 0 }, mm, null);

            // An earned bonus piece 1000 becomes the pending piece, and the last message asks Ann
            // to place it.
            Assert.Equal(earned ? 1000 : -1, game.PieceToPlace);
            Assert.Equal(earned, mm.Calls.Contains("BonusPiece 1000") && mm.Calls.Last() == "Place 1000");
            if (!earned)
                return;
            Assert.Equal(ann, game.CurrentPlayer);
            GameLogicController.PlacePiece(game, ann, 1000, 0, false, new Coordinate { X = 8, Y = 8 }, mm, null);
            // Placing the bonus piece leaves Ann's time at 27 and only then passes the turn to
            // Bob.
            Assert.Equal((27, 1000, bob), (Ann.TimeIndex, Ann.Board.Fields[8, 8].PieceID, game.CurrentPlayer));
        }

        [Fact]
        public void TheFirstPlayerToFillASevenBySevenSquareGetsTheBonus()
        {
            // Both boards get the same 7x7 square at x 2..8, y 1..7, full except for (8, 7), so
            // one bonus piece there completes it.
            foreach (PXWPlayer p in game.Players.Values)
            {
                for (int x = 0; x < 7; x++)
                    for (int y = 0; y < 7; y++)
                        p.Board.Fields[x + 2, y + 1].PieceID = x == 6 && y == 6 ? 0 : 99;
                // A run of 7 in the column before the square, sharing too few of its rows.
                for (int y = 0; y < 7; y++)
                    p.Board.Fields[1, y].PieceID = 99;
            }

            game.PieceToPlace = 1000;
            // Ann completes her square first and wins the bonus.
            GameLogicController.PlacePiece(game, ann, 1000, 0, false, new Coordinate { X = 8, Y = 7 }, mm, null);
            Assert.Equal(ann, game.Bonus7x7);
            Assert.Contains("7x7", mm.Calls);

            mm.Calls.Clear();
            game.CurrentPlayer = bob;
            game.PieceToPlace = 1001;
            // Bob then completes an equal square, but the bonus stays with Ann and no second 7x7
            // message is sent.
            GameLogicController.PlacePiece(game, bob, 1001, 0, false, new Coordinate { X = 8, Y = 7 }, mm, null);
            Assert.Equal(ann, game.Bonus7x7);
            Assert.DoesNotContain("7x7", mm.Calls);
        }

        [Fact]
        public void AdvancingMovesOnePastTheOpponentAndEarnsOneButtonASpace()
        {
            // Ann moves to 13, one past Bob's 12. She earns 13 buttons for 13 spaces plus her
            // income of 2 at each of the two income spaces she passes: 5 + 13 + 4 = 22.
            Bob.TimeIndex = 12;
            Ann.ButtonIncome = 2;
            GameLogicController.AdvanceAndEarn(game, ann, mm, null);

            Assert.Equal((13, 5 + 13 + 2 * 2, bob), (Ann.TimeIndex, Ann.Buttons, game.CurrentPlayer));
            // The one-button-a-space earning is shown as income with index -1, after the
            // income-space payments.
            Assert.Equal(new[] { "Moved 13", "Income 2 0", "Income 2 1", "Income 13 -1", "Turn " + bob }, mm.Calls);
        }

        [Theory]
        [InlineData(2, "ann")]
        [InlineData(1, "bob")] // a tie (10 each): the player who did not make the last move wins
        [InlineData(0, "bob")]
        public void TheGameEndsWhenBothStandOnTheLastSpace(int annButtons, string winner)
        {
            // Ann advances from 52 onto the last space, where Bob already stands, and earns 1
            // button.
            Ann.TimeIndex = 52;
            Bob.TimeIndex = 53;
            Ann.Buttons = annButtons;
            Bob.Buttons = 3;
            for (int x = 0; x < 4; x++)
                Ann.Board.Fields[x, 0].PieceID = 99;
            // Bob holds the 7x7 bonus, worth 7, while Ann has 4 filled fields.
            game.Bonus7x7 = bob;
            GameLogicController.AdvanceAndEarn(game, ann, mm, null);

            Guid winnerId = winner == "ann" ? ann : bob;
            // From these numbers, Score is buttons plus the bonus plus 2 per filled field, and
            // ClassicScore is buttons plus the bonus minus 2 per empty field of 81. For Ann with 2
            // buttons that gives 3 + 8 = 11 against Bob's 10.
            Assert.Equal((annButtons + 1 + 8f, annButtons + 1 - 2 * 77f), (Ann.Score, Ann.ClassicScore));
            Assert.Equal((3 + 7 + 0f, 3 + 7 - 2 * 81f), (Bob.Score, Bob.ClassicScore));
            Assert.True(game.MetaGameInfos.GameEnded);
            Assert.Equal(winnerId, game.MetaGameInfos.WinnerId);
            // The flags of a regular end read True for a regular win and False for surrender.
            Assert.Equal("End " + winnerId + " True False", mm.Calls.Last());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SurrenderOrThePassedDueTimeEndsTheGame(bool surrender)
        {
            if (surrender)
                GameLogicController.Surrender(game, ann, mm);
            else
                GameLogicController.EndGameBecauseOfDueTime(game, bob, mm);
            Assert.Equal((bob, bob, true), (game.WinnerID, game.MetaGameInfos.WinnerId, game.MetaGameInfos.GameEnded));
            // Both flags of the end message are expected to equal the surrender flag: True True
            // after a surrender and False False after the due time has passed.
            Assert.Equal(new[] { $"End {bob} {surrender} {surrender}" }, mm.Calls);
        }

        [Fact]
        public void UndoRestoresTheStoredStateOnce()
        {
            var players = new Dictionary<Guid, PXWPlayer>();
            // The stored state has its own players dictionary, so the assert below can check that
            // undo takes over that same instance.
            game.PreviousState = new PXWGame { Players = players, CurrentPlayer = bob, PiecesLeft = new List<int> { 9 }, Bonus7x7 = bob };
            game.PieceToPlace = 7;

            Assert.True(GameLogicController.SetGameToPreviousState(game));
            Assert.Same(players, game.Players);
            // Undo also clears a pending piece, even though the stored state never set
            // PieceToPlace.
            Assert.Equal((bob, 9, bob, -1), (game.CurrentPlayer, game.PiecesLeft.Single(), game.Bonus7x7, game.PieceToPlace));
            Assert.Null(game.PreviousState);

            game.PieceToPlace = 7;
            // The stored state is used up after one undo, so a second undo reports false. The test
            // still expects the pending piece to be cleared to -1.
            Assert.False(GameLogicController.SetGameToPreviousState(game));
            Assert.Equal((bob, -1), (game.CurrentPlayer, game.PieceToPlace));
        }

        [Fact]
        public void StatisticsCombineIntoANewSet()
        {
            var first = new PXWStatistics { PlayedMatches = 2, WonMatches = 1, HighestELOScore = 1300, PatchScore = 10, Holes = 3 };
            var second = new PXWStatistics { PlayedMatches = 1, LostMatches = 1, HighestELOScore = 1200, HoleScore = -4, Holes = 2 };
            var c = (PXWStatistics)first.Combine(first, second);

            // Matches and holes are added up, the highest ELO is the larger one, and the current
            // ELO comes from the second set.
            Assert.Equal((3, 1, 1, 1300, 1200), (c.PlayedMatches, c.WonMatches, c.LostMatches, c.HighestELOScore, c.CurrentELOScore));
            // The first set keeps its 2 played matches, so Combine builds a new object instead of
            // adding into the first.
            Assert.Equal((10, -4, 5, 2), (c.PatchScore, c.HoleScore, c.Holes, first.PlayedMatches));
        }

        [Fact]
        public void AGameSentOverTheNetworkLeavesThePiecesOut()
        {
            game.PreviousState = new PXWGame { AllPieces = new Dictionary<int, Piece>() };
            // Stripping removes the piece dictionary from the game and from its stored previous
            // state alike.
            game.StripGameForSending();
            Assert.Null(game.AllPieces);
            Assert.Null(game.PreviousState.AllPieces);

            List<TurnStep> steps = game.GetAllTurnSteps();
            Assert.Equal(game.TurnSteps, steps);
            steps.Add(new TurnStep());
            Assert.Single(game.TurnSteps);
        }
    }

    /// <summary>Shapes and taken cells as sets of (X, Y).</summary>
    public static class Shapes
    {
        /// <summary>
        /// Reads flat X, Y pairs; an odd trailing value is dropped by the integer division.
        /// </summary>
        public static List<Coordinate> Of(params int[] xy) =>
            Enumerable.Range(0, xy.Length / 2).Select(i => new Coordinate { X = xy[2 * i], Y = xy[2 * i + 1] }).ToList();

        public static HashSet<(int, int)> Set(params int[] xy) => Of(xy).Select(c => (c.X, c.Y)).ToHashSet();

        public static HashSet<(int, int)> Cells(Piece piece) => piece.ShapeCoordinates.Select(c => (c.X, c.Y)).ToHashSet();

        /// <summary>
        /// Scans the whole board and collects every field that holds the given piece ID, so an
        /// empty set means the piece was not placed.
        /// </summary>
        public static HashSet<(int, int)> Taken(GameBoard board, int pieceId)
        {
            var taken = new HashSet<(int, int)>();
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                    if (board.Fields[x, y].PieceID == pieceId)
                        taken.Add((x, y));
            return taken;
        }
    }
}
