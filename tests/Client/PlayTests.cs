/*
 * Plays whole games on the example's scene, against the AI or between two players at one device,
 * and checks the game model (PXWGame, its players and boards) against the scene after each move.
 * Each test first calls Start, which resets the static EngineHost, builds the scene, opens a game
 * through a menu button and moves chosen pieces to the front of the circle; every helper then
 * reads the scene and game fields Start sets. BuyOnto, Press and TwoFingerTurn each end by
 * asserting Settle is true, so later assertions read a scene at rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Playing on the example's scene against the AI: pieces and time tokens are dragged and the manipulation
    /// buttons clicked as the event system does, frames are stepped until the scene rests.
    /// </summary>
    [Collection("Engine")]
    public class PlayTests
    {
        /// <summary>
        /// Set by Start and used by every helper, so Start must run before anything else in a test.
        /// </summary>
        private PlaceholderScene scene;

        /// <summary>
        /// The live model of the opened game; tests edit its PiecesLeft and board fields directly,
        /// then call Circle.Init where the scene must show the change.
        /// </summary>
        private PXWGame game;

        [Fact]
        public void HumanBuysTurnsFlipsAndPlacesAPiece()
        {
            this.Start(7);
            // Buying piece 7 onto anchor (2, 3) makes it the piece to place, and the board's place
            // button entering shows that placing is offered.
            var piece = this.BuyOnto(7, 2, 3);
            var handler = piece.GetComponent<PieceHandler>();
            var model = this.game.AllPieces[7];
            Assert.Equal(7, this.game.PieceToPlace);
            Assert.Equal("Enter", this.scene.Boards[0].PlaceButton.CurrentTransition);

            // Orientation goes up one step per turn: turn right takes 0 to 1, and a two-finger
            // turn of -30 degrees (clockwise) takes 1 to 2; model and handler must agree after
            // each step.
            this.Press(this.scene.Boards[0].TurnRightButton);
            Assert.Equal((1, false, 1, false), (model.Orientation, model.Flipped, handler.orientation, handler.flipped));
            this.TwoFingerTurn(-30f);
            Assert.Equal((2, false, 2, false), (model.Orientation, model.Flipped, handler.orientation, handler.flipped));
            // Flip leaves orientation 2 and sets flipped on model and handler alike; placing stays
            // offered.
            this.Press(this.scene.Boards[0].FlipButton);
            Assert.Equal((2, true, 2, true), (model.Orientation, model.Flipped, handler.orientation, handler.flipped));
            Assert.Equal("Enter", this.scene.Boards[0].PlaceButton.CurrentTransition);

            // Placing stores exactly one tuple on the human's board, holding the anchor,
            // orientation and flip the piece had.
            this.Press(this.scene.Boards[0].PlaceButton);
            var board = this.game.Players[this.game.PlayerOneID].Board;
            var tuple = Assert.Single(board.PieceTuples);
            Assert.Equal((7, 2, 3, 2, true), (tuple.PieceId, tuple.Coordinate.X, tuple.Coordinate.Y, tuple.Orientation, tuple.Flipped));
            // The expected cells come from a fresh piece 7 given the same two clockwise turns and
            // flip, shifted by the anchor: a shape coordinate (1, 0) lands on (3, 3); both sides
            // are in x-then-y order.
            var expected = PieceController.CreateAllPieces(new List<int>())[7];
            PieceController.TurnClockwise(expected);
            PieceController.TurnClockwise(expected);
            PieceController.Flip(expected);
            var cells = expected.ShapeCoordinates.Select(c => (2 + c.X, 3 + c.Y)).OrderBy(c => c);
            Assert.Equal(cells, this.Cells(board, 7));
            // The piece's object is reparented to the anchor cell and lies within 0.01 of it.
            var cell = this.scene.Boards[0].Coordinates[2, 3].transform;
            Assert.Same(cell, piece.transform.parent);
            Assert.True(Vector3.Distance(cell.position, piece.transform.position) < 0.01f);
        }

        [Fact]
        public void EachTimeTokenDragAdvancesOnce()
        {
            this.Start();
            // One drag must move the human just past the AI and pass the turn once.
            this.DragTimeToken2D();
            this.AssertHumanAdvancedOnce();

            // Settling lets the AI play its turn, which gives the turn back to the human; the 3D
            // token must then follow the same rule as the 2D one.
            Assert.True(this.scene.Settle());
            Assert.Equal(this.game.PlayerOneID, this.game.CurrentPlayer);
            this.scene.Drag(this.scene.Token3D, this.scene.ScreenPoint(this.scene.Token3D.transform),
                this.scene.ScreenPoint(this.scene.Drop3D.transform), this.scene.Drop3D);
            this.AssertHumanAdvancedOnce();
        }

        [Fact]
        public void AIAnswersAndThePanelsShowTheGamesPieces()
        {
            // The AI (5 buttons) buys piece 1, stands level with the human, buys piece 2 and passes him.
            this.Start(1, 2, 6);
            var ai = this.game.Players[this.game.PlayerTwoID];
            this.DragTimeToken2D();
            // Frames are stepped one at a time until the AI has placed a piece or the game waits
            // for a placement; the 5000-frame cap ends the loop if neither happens, and the
            // assertions below then fail.
            int frames = 0;
            while (ai.Board.PieceTuples.Count == 0 && this.game.PieceToPlace == -1 && frames++ < 5000)
            {
                EngineHost.Step();
            }

            // The loop stops mid-placement with piece 1 waiting, the AI's HUD marker playing and
            // the AI's board (index 1) entering.
            Assert.Equal(1, this.game.PieceToPlace);
            Assert.True(this.scene.Huds[1].MarkerAnimator.GetBool("Play"));
            Assert.Equal("Enter", this.scene.Boards[1].GetComponent<zfTransformTweener>().CurrentTransition);

            // Once settled, the human is on turn again with the human's marker playing, and the AI
            // sits on time space 3 with pieces 1 and 2 placed.
            Assert.True(this.scene.Settle());
            Assert.Equal(this.game.PlayerOneID, this.game.CurrentPlayer);
            Assert.Equal(3, ai.TimeIndex);
            Assert.Equal(new[] { 1, 2 }, ai.Board.PieceTuples.Select(t => t.PieceId));
            Assert.True(this.scene.Huds[0].MarkerAnimator.GetBool("Play"));
            // The AI's minimap holds one child per placed piece, named with the piece id before
            // '_'; they are sorted before comparing.
            var hudPieces = this.scene.Huds[1].Minimap.transform.GetChild(0).Cast<Transform>().Select(t => t.name.Split('_')[0]);
            Assert.Equal(new[] { "1", "2" }, hudPieces.OrderBy(n => n));

            // After the human buys piece 6, each of the three next-piece slots must show the
            // button and time cost of the piece at the same index of PiecesLeft.
            this.BuyOnto(6, 2, 2);
            var slots = this.scene.NextPieces.GetComponentsInChildren<MiniPiecePos>();
            Assert.Equal(3, slots.Length);
            for (int i = 0; i < slots.Length; i++)
            {
                var texts = slots[i].GetComponentsInChildren<Text>().ToDictionary(t => t.name, t => t.text);
                var next = this.game.AllPieces[this.game.PiecesLeft[i]];
                Assert.Equal((next.ButtonCost.ToString(), next.TimeCost.ToString()), (texts["ButtonCost"], texts["TimeCost"]));
            }
        }

        [Fact]
        public void SevenBySevenBonusOfAHumanIsReported()
        {
            this.Start(7);
            var human = this.game.Players[this.game.PlayerOneID];
            // Every cell of the human's board is marked with piece 1 except these four, which the
            // test expects piece 7 to fill when placed unturned at (2, 2).
            var gap = new[] { (2, 2), (3, 2), (4, 2), (2, 3) };
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 7; y++)
                {
                    human.Board.Fields[x, y].PieceID = gap.Contains((x, y)) ? 0 : 1;
                }
            }

            // Nothing may be reported while the piece is only bought; placing it completes the
            // board, sets the bonus and reports the progress shown with value 100.
            this.BuyOnto(7, 2, 2);
            Assert.Empty(EngineHost.ReportedProgress);
            this.Press(this.scene.Boards[0].PlaceButton);
            Assert.Equal(human.Id, this.game.Bonus7x7);
            Assert.Contains(("pxw.tosbb", 100.0), EngineHost.ReportedProgress);
        }

        [Fact]
        public void TwoPlayersAtThisDeviceSeeTheirButtonsOnTheirOwnHuds()
        {
            this.Start("TwoPlayerGameClicked", 1);
            PXWPlayer one = this.game.Players[this.game.PlayerOneID], two = this.game.Players[this.game.PlayerTwoID];
            // Each player's buttons must be shown on that player's own HUD text, checked after
            // every action.
            Action assertHuds = () => Assert.Equal((one.Buttons.ToString(), two.Buttons.ToString()), (this.scene.Huds[0].ButtonsText.text, this.scene.Huds[1].ButtonsText.text));
            // Each drag passes the turn; after three, player two is on turn, as checked below.
            for (int i = 0; i < 3; i++)
            {
                this.DragTimeToken2D();
                Assert.True(this.scene.Settle());
                assertHuds();
            }

            Assert.Equal(two.Id, this.game.CurrentPlayer);
            // Player two's board is full but for the cells of piece 1 at (4, 4), so placing it earns the 7x7 bonus.
            var cells = this.game.AllPieces[1].ShapeCoordinates.Select(c => (4 + c.X, 4 + c.Y)).ToList();
            // Player two's board is filled with piece id 2 outside the cells left free for piece
            // 1.
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
            {
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                {
                    two.Board.Fields[x, y].PieceID = cells.Contains((x, y)) ? 0 : 2;
                }
            }

            // Board 1 belongs to player two, so the piece is dropped there.
            this.BuyOnto(1, 4, 4, 1);
            Assert.Equal(1, this.game.PieceToPlace);
            assertHuds();
            this.Press(this.scene.Boards[1].PlaceButton);
            Assert.Equal(two.Id, this.game.Bonus7x7);
            // The 7x7 bonus tile moves from the timeline to two levels below player two's board.
            Assert.Same(this.scene.Boards[1].transform, this.scene.Timeline.Piece7X7.transform.parent.parent);
        }

        [Fact]
        public void TheLastTwoPiecesOfTheCircleCanBeBought()
        {
            this.Start(7, 1);
            // Only the first two pieces, 7 and 1, stay in the circle; Init and
            // EnablePurchaseDragging set the scene up again for the shorter list, and buying 7
            // leaves just 1.
            this.game.PiecesLeft.RemoveRange(2, this.game.PiecesLeft.Count - 2);
            this.scene.Circle.Init(this.game.PiecesLeft);
            this.scene.Circle.EnablePurchaseDragging();
            this.BuyOnto(7, 2, 3);
            Assert.Equal(7, this.game.PieceToPlace);
            Assert.Equal(new[] { 1 }, this.game.PiecesLeft);
        }

        /// <summary>
        /// Opens a game against the AI through the menu with the human (player one) on turn, puts the given
        /// pieces first in the circle (in that order) and lets the human buy from it.
        /// </summary>
        private void Start(params int[] first)
        {
            this.Start("AIGameClicked", first);
        }

        /// <summary>Opens a game through the menu's button and puts the given pieces first in the circle.</summary>
        private void Start(string button, params int[] first)
        {
            // EngineHost is static, so it is reset and given a fresh temporary data folder, which
            // keeps saved games of earlier tests out.
            EngineHost.Reset();
            EngineHost.PersistentDataPath = System.IO.Directory.CreateTempSubdirectory("pxw").FullName;
            this.scene = PlaceholderScene.Build();
            // This first result is not asserted; the scene only has to rest before the menu click.
            this.scene.Settle();
            this.scene.Click(button);
            Assert.True(this.scene.Settle());
            this.game = this.scene.Games.GetCurrentGameData().Data;
            // Removing and then inserting moves each chosen id to the front without a duplicate:
            // PiecesLeft [3, 7, 5] with first [7] becomes [7, 3, 5].
            this.game.PiecesLeft.RemoveAll(id => first.Contains(id));
            this.game.PiecesLeft.InsertRange(0, first);
            // The circle is rebuilt so the scene follows the reordered list.
            this.scene.Circle.Init(this.game.PiecesLeft);
            this.scene.Circle.EnablePurchaseDragging();
            this.scene.Parameters.DragDisplacement = Vector2.zero;
        }

        /// <summary>Drags a piece of the circle onto a cell of a board (the human's by default), buying it, and settles.</summary>
        private GameObject BuyOnto(int pieceId, int x, int y, int board = 0)
        {
            // Circle pieces are keyed by piece id.
            var piece = this.scene.Circle.PuzzlePieces[pieceId];
            // The drag runs between the screen points of the piece and the target cell and passes
            // no drop target, unlike the token drags.
            this.scene.Drag(piece.GetComponent<PuzzlePieceDragHandler>(), this.scene.ScreenPoint(piece.transform),
                this.scene.ScreenPoint(this.scene.Boards[board].Coordinates[x, y].transform));
            Assert.True(this.scene.Settle());
            return piece;
        }

        /// <summary>Drags the 2D time token along its track and drops it on the track.</summary>
        private void DragTimeToken2D()
        {
            var token = this.scene.Token2D;
            // The token's track ends are world positions passed as they are, not converted with
            // ScreenPoint.
            this.scene.Drag(token, token.FromTransform.position, token.ToTransform.position, this.scene.Drop2D);
        }

        /// <summary>Clicks a manipulation button and settles.</summary>
        private void Press(zfTransformTweener button)
        {
            // The handler is called directly with an empty event, as the event system would call
            // it.
            button.GetComponent<ManipulationButton>().OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
        }

        /// <summary>Turns two touches about the screen's centre by the angle (degrees, counter-clockwise positive).</summary>
        private void TwoFingerTurn(float degrees)
        {
            var centre = new Vector2(960f, 540f);
            // Two frames are sent: the fingers first lie level, then turned by the angle; for -30
            // degrees the arm is (86.6, -50), putting the fingers at (873.4, 590) and (1046.6,
            // 490).
            foreach (var angle in new[] { 0f, degrees * MathF.PI / 180f })
            {
                var arm = new Vector2(100f * Mathf.Cos(angle), 100f * Mathf.Sin(angle));
                EngineHost.SetTouches(
                    new Touch { fingerId = 0, position = centre - arm, phase = TouchPhase.Moved },
                    new Touch { fingerId = 1, position = centre + arm, phase = TouchPhase.Moved });
                EngineHost.Step();
            }

            // Clearing the touches ends the gesture before settling.
            EngineHost.SetTouches();
            Assert.True(this.scene.Settle());
        }

        /// <summary>The board's cells that hold the piece, in order.</summary>
        private IEnumerable<(int, int)> Cells(GameBoard board, int pieceId)
        {
            // x is the outer loop, so cells come in x-then-y order, the same order as the sorted
            // expected cells.
            for (int x = 0; x < BoardController.BOARDLENGTH; x++)
            {
                for (int y = 0; y < BoardController.BOARDLENGTH; y++)
                {
                    if (board.Fields[x, y].PieceID == pieceId)
                    {
                        yield return (x, y);
                    }
                }
            }
        }

        /// <summary>The human moved just past the AI and the turn went to the AI.</summary>
        private void AssertHumanAdvancedOnce()
        {
            Assert.Equal(this.game.PlayerTwoID, this.game.CurrentPlayer);
            // The human must be exactly one space ahead of the AI.
            Assert.Equal(this.game.Players[this.game.PlayerTwoID].TimeIndex + 1, this.game.Players[this.game.PlayerOneID].TimeIndex);
        }
    }
}
