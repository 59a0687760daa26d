/*
 * Tests the game screen's controls on the example's scene: opening games from the main menu, the
 * menu and chat panels, HUD and profile clicks, surrender, leaving to the menus, saving on quit
 * and reopening, and the tutorial's steps. Open resets the static EngineHost with a fresh data
 * folder and builds the scene; Click settles before and after each named button, so clicks act on
 * a scene at rest. The Game property looks up the current game on every read, so it follows a game
 * that was left and reopened or reloaded from its save. Saving is checked by reading the JSON file
 * back and by rebuilding the scene on the same data folder.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.GameScreen;
using Example;
using garvoVo.Logic.PXW.Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The game screen's buttons, leaving and saving a game, and the tutorial, on the example's scene: buttons are
    /// clicked and pieces dragged as the event system does, frames are stepped until the scene rests.
    /// </summary>
    [Collection("Engine")]
    public class ScreenTests
    {
        private PlaceholderScene scene;

        /// <summary>
        /// Read on every access, never cached, so after Reopen or a rebuilt scene it returns
        /// whatever game is current then.
        /// </summary>
        private GameData<PXWGame, PXWPlayer, PXWStatistics> Game
        {
            get { return this.scene.Games.GetCurrentGameData(); }
        }

        [Fact]
        public void MenuAndChatButtonsMoveTheirPanels()
        {
            this.Open("AIGameClicked");
            zfTransformTweener menu = this.ScreenTweener("Menu"), chat = this.ScreenTweener("Chat");
            // At the start the menu panel is in EnterOut and the chat panel in Exit.
            Assert.Equal(("EnterOut", "Exit"), (menu.CurrentTransition, chat.CurrentTransition));

            this.Click("ToggleMenu");
            Assert.Equal(("Enter", "Exit"), (menu.CurrentTransition, chat.CurrentTransition));
            this.Click("ToggleMenu");
            Assert.Equal(("EnterOut", "Exit"), (menu.CurrentTransition, chat.CurrentTransition));
            this.Click("ToggleChat");
            // Opening the chat sends the menu to Exit; closing the chat leaves both in EnterOut.
            Assert.Equal(("Exit", "Enter"), (menu.CurrentTransition, chat.CurrentTransition));
            this.Click("ToggleChat");
            Assert.Equal(("EnterOut", "EnterOut"), (menu.CurrentTransition, chat.CurrentTransition));
        }

        [Fact]
        public void HudSwitchesTheBoardInFrontExceptWhilePlacing()
        {
            this.Open("AIGameClicked");
            // The human's board (index 0) is in front and the AI's is out.
            Assert.Equal(("Enter", "Exit"), this.BoardStates());

            this.Click("PlayerMapClicked1");
            Assert.Equal(("Exit", "Enter"), this.BoardStates());
            this.Click("PlayerMapClicked0");
            Assert.Equal(("Enter", "Exit"), this.BoardStates());

            // While a piece is being placed the HUD click does not bring the AI's board in: the
            // human's board only goes to In.
            this.BuyOnto(2, 2);
            Assert.Equal(InteractionState.PiecePlacing, this.scene.Screen.InteractionState);
            this.Click("PlayerMapClicked1");
            Assert.Equal(("In", "Exit"), this.BoardStates());
        }

        [Fact]
        public void SmallProfileShowsThePlayerAndMarksTheAI()
        {
            this.Open("AIGameClicked");
            var card = this.scene.SmallProfile;

            // HUD index 1 is the AI, shown as "Computer" with its marker; index 0 is the human,
            // shown without it.
            this.Click("SmallProfileClicked1");
            Assert.True(card.Panel.activeSelf);
            Assert.Equal((this.Game.AiPlayers[0], "Computer", true), (card.PlayerId, card.NameText.text, card.AIMarker.activeSelf));
            this.Click("SmallProfileClicked0");
            Assert.Equal((this.Game.LocalPlayers[0], "Player 1", false), (card.PlayerId, card.NameText.text, card.AIMarker.activeSelf));
        }

        [Fact]
        public void SurrenderAsksFirstAndYesMakesTheOpponentWin()
        {
            this.Open("AIGameClicked");

            this.Click("SurrenderClicked");
            Assert.True(this.scene.YesNo.Panel.activeSelf);
            // No closes the question and the game goes on; Yes ends it with the opponent as
            // winner.
            this.Click("NoClicked");
            Assert.False(this.scene.YesNo.Panel.activeSelf);
            Assert.False(this.Game.Data.MetaGameInfos.GameEnded);
            Assert.False(this.scene.EndScreen.Panel.activeSelf);

            this.Click("SurrenderClicked");
            this.Click("YesClicked");
            Assert.True(this.Game.Data.MetaGameInfos.GameEnded);
            Assert.True(this.scene.EndScreen.Panel.activeSelf);
            Assert.Equal("Computer wins!", this.scene.EndScreen.WinnerText.text);
            Assert.Equal("The game was given up.", this.scene.EndScreen.EndReasonText.text);
        }

        [Fact]
        public void ToMainMenuShowsTheMainMenuWithNoGameCurrent()
        {
            this.Open("AIGameClicked");

            this.Click("ToMainMenuClicked");
            Assert.True(this.scene.Menu.MainMenuPanel.activeSelf);
            // Guid.Empty means that no game is current.
            Assert.Equal(Guid.Empty, this.scene.Games.CurrentGameGuid);
            Assert.False(this.scene.Screen.gameObject.activeSelf);
        }

        [Fact]
        public void ToRunningGamesListsTheGameAndItsEntryOpensIt()
        {
            this.Open("AIGameClicked");
            var id = this.scene.Games.CurrentGameGuid;

            this.Click("ToRunningGamesClicked");
            Assert.True(this.scene.Menu.RunningGamesPanel.activeSelf);
            Assert.Equal(Guid.Empty, this.scene.Games.CurrentGameGuid);
            // Exactly one entry is expected, labelled with both players' names.
            var entry = Assert.Single(this.scene.Menu.RunningGamesList.GetComponentsInChildren<Button>());
            Assert.Equal("Player 1 vs Computer", entry.GetComponentInChildren<Text>().text);

            entry.OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
            Assert.Equal(id, this.scene.Games.CurrentGameGuid);
            Assert.True(this.scene.Screen.gameObject.activeSelf);
            Assert.False(this.scene.Menu.RunningGamesPanel.activeSelf);
            Assert.Equal(("Enter", "Exit"), this.BoardStates());
        }

        [Fact]
        public void ReopeningAGameInPlacementOffersThePieceAgainWithoutMovingTheMarker()
        {
            this.Open("AIGameClicked");
            // After buying, the piece is turned once, so its orientation is 1 when the game is
            // left.
            this.BuyOnto(2, 2);
            int piece = this.Game.Data.PieceToPlace;
            this.scene.Boards[0].TurnRightButton.GetComponent<ManipulationButton>().OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());

            this.Reopen();
            // After reopening, placing goes on with the piece back on the bonus place, its turn
            // undone (orientation 0, not flipped) and Place disabled until it is dropped on the
            // board again.
            Assert.Equal(InteractionState.PiecePlacing, this.scene.Screen.InteractionState);
            Assert.Equal(this.scene.Boards[0].bonusPiecePlace, this.scene.Circle.PuzzlePieces[piece].transform.parent);
            // The time marker must still sit on the circle's last spot.
            var lastSpot = this.scene.Circle.GetComponentsInChildren<CircleSpot>().Last().transform;
            Assert.StartsWith("TimeMarker", lastSpot.GetChild(0).name);
            var model = this.Game.Data.AllPieces[piece];
            var handler = this.scene.Circle.PuzzlePieces[piece].GetComponent<PieceHandler>();
            Assert.Equal((0, false, 0, false), (model.Orientation, model.Flipped, handler.orientation, handler.flipped));
            Assert.False(this.scene.Boards[0].PlaceButton.GetComponent<BoxCollider>().enabled);

            // A bonus piece waiting to be placed comes from its space of the time track to the board's bonus place again.
            this.PlaceOnto(piece, 2, 2);
            // The AI is put on time space 25 before the human's token drag; the test expects bonus
            // piece 1000 to be waiting afterwards.
            this.Game.Data.Players[this.Game.Data.PlayerTwoID].TimeIndex = 25;
            this.scene.Drag(this.scene.Token2D, this.scene.Token2D.FromTransform.position, this.scene.Token2D.ToTransform.position, this.scene.Drop2D);
            Assert.True(this.scene.Settle());
            Assert.Equal(1000, this.Game.Data.PieceToPlace);
            this.Reopen();
            var bonus = this.scene.Circle.PuzzlePieces[1000];
            Assert.Equal(this.scene.Boards[0].bonusPiecePlace, bonus.transform.parent);
            this.PlaceOnto(1000, 6, 6);
            // The field at (6, 6) must hold 1000 once the bonus piece is placed there.
            Assert.Equal(1000, this.Game.Data.Players[this.Game.Data.PlayerOneID].Board.Fields[6, 6].PieceID);
        }

        [Fact]
        public void QuitSavesTheLocalGame()
        {
            this.Open("AIGameClicked");
            var game = this.Game.Data;

            // Quitting saves the game as games/<id>.gam in the data folder; the JSON read back
            // must keep the ids, the player on turn, the AI's name and the pieces left.
            EngineHost.SendApplicationQuit();
            var saved = JsonConvert.DeserializeObject<PXWGame>(File.ReadAllText(Path.Combine(EngineHost.PersistentDataPath, "games", game.Id + ".gam")));
            Assert.Equal((game.Id, game.PlayerOneID, game.CurrentPlayer), (saved.Id, saved.PlayerOneID, saved.CurrentPlayer));
            Assert.Equal("Computer", saved.Players[game.PlayerTwoID].Name);
            Assert.Equal(game.PiecesLeft, saved.PiecesLeft);
        }

        [Fact]
        public void ASavedGameIsListedAfterAStartAndContinuesWhereItStood()
        {
            this.Open("AIGameClicked");
            this.BuyOnto(2, 2);
            var game = this.Game.Data;
            // Quitting saves the game while a piece waits to be placed.
            EngineHost.SendApplicationQuit();

            // No new data folder is set here, so the test relies on the rebuilt scene reading the
            // saved file from the same folder.
            EngineHost.Reset();
            this.scene = PlaceholderScene.Build();
            this.Click("RunningClicked");
            var entry = Assert.Single(this.scene.Menu.RunningGamesList.GetComponentsInChildren<Button>());
            entry.OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
            Assert.Equal((game.Id, game.PieceToPlace), (this.Game.Data.Id, this.Game.Data.PieceToPlace));
            // The local and AI player lists are restored from the save, and placing goes on.
            Assert.Equal(new[] { game.PlayerOneID }, this.Game.LocalPlayers);
            Assert.Equal(new[] { game.PlayerTwoID }, this.Game.AiPlayers);
            Assert.Equal(InteractionState.PiecePlacing, this.scene.Screen.InteractionState);
            Assert.Equal(this.scene.Boards[0].bonusPiecePlace, this.scene.Circle.PuzzlePieces[game.PieceToPlace].transform.parent);
        }

        [Fact]
        public void TutorialAdvancesOnNextAndOnTheGamesEvents()
        {
            this.Open("TutorialClicked");
            var tutorial = this.scene.Tutorial;
            // The tutorial opens on step 1 of 19.
            Assert.Equal((1, "1 / 19"), (this.scene.Screen.TutorialStep, tutorial.StepText.text));

            // Six Next clicks reach step 7, which asks for a purchase and hides Next.
            for (int i = 0; i < 6; i++)
            {
                this.Click("NextClicked");
            }

            Assert.Equal((7, "7 / 19", "Drag one of these pieces to your board to buy it."), (this.scene.Screen.TutorialStep, tutorial.StepText.text, tutorial.CardText.text));
            Assert.False(tutorial.NextButton.activeSelf);

            // Buying advances the tutorial to step 8; placing then jumps to step 10, skipping 9,
            // and shows Next again.
            this.BuyOnto(2, 2);
            Assert.Equal((8, "8 / 19"), (this.scene.Screen.TutorialStep, tutorial.StepText.text));

            this.scene.Boards[0].PlaceButton.GetComponent<ManipulationButton>().OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
            Assert.Equal((10, "10 / 19"), (this.scene.Screen.TutorialStep, tutorial.StepText.text));
            Assert.True(tutorial.NextButton.activeSelf);
        }

        /// <summary>Builds the scene and opens a game from a main menu button.</summary>
        private void Open(string button)
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("pxw").FullName;
            this.scene = PlaceholderScene.Build();
            this.Click(button);
        }

        /// <summary>Clicks a button and lets the scene come to rest.</summary>
        private void Click(string button)
        {
            // This result is not asserted; a click only needs a scene at rest before it.
            this.scene.Settle();
            this.scene.Click(button);
            Assert.True(this.scene.Settle());
        }

        /// <summary>
        /// The human (player one) buys the first piece that can be dragged, dropping it on a cell of its board. The
        /// pieces lie in random order: when none of those on offer is affordable, the human gets the buttons for one.
        /// </summary>
        private void BuyOnto(int x, int y)
        {
            this.scene.Parameters.DragDisplacement = Vector2.zero;
            // A piece counts as draggable when its drag is triggered vertically.
            Func<GameObject, bool> draggable = p => p.GetComponent<PuzzlePieceDragHandler>().DragTriggerDir == DragTriggerDir.Vertical;
            // When no piece can be dragged, the human gets 20 buttons and dragging is enabled
            // again, so some piece becomes draggable.
            if (!this.scene.Circle.PuzzlePieces.Values.Any(draggable))
            {
                this.Game.Data.Players[this.Game.Data.PlayerOneID].Buttons = 20;
                this.scene.Circle.EnablePurchaseDragging();
            }

            var piece = this.scene.Circle.PuzzlePieces.Values.First(draggable);
            var target = this.scene.Boards[0].Coordinates[x, y].transform;
            this.scene.Drag(piece.GetComponent<PuzzlePieceDragHandler>(), this.scene.ScreenPoint(piece.transform), this.scene.ScreenPoint(target));
            Assert.True(this.scene.Settle());
            // The piece to place must be the piece that was dragged.
            Assert.Equal(piece.GetComponent<PieceHandler>().PieceIndex, this.Game.Data.PieceToPlace);
        }

        /// <summary>Leaves the game to the running games and opens it again from its entry.</summary>
        private void Reopen()
        {
            this.Click("ToRunningGamesClicked");
            // The first entry is clicked, since these tests have just one running game.
            this.scene.Menu.RunningGamesList.GetComponentInChildren<Button>().OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
        }

        /// <summary>Drags the piece to place onto a cell of the human's board and clicks Place.</summary>
        private void PlaceOnto(int piece, int x, int y)
        {
            var handler = this.scene.Circle.PuzzlePieces[piece].GetComponent<PuzzlePieceDragHandler>();
            this.scene.Drag(handler, this.scene.ScreenPoint(handler.transform), this.scene.ScreenPoint(this.scene.Boards[0].Coordinates[x, y].transform));
            Assert.True(this.scene.Settle());
            // The drop onto the board must enable Place before it is clicked.
            Assert.True(this.scene.Boards[0].PlaceButton.GetComponent<BoxCollider>().enabled);
            this.scene.Boards[0].PlaceButton.GetComponent<ManipulationButton>().OnPointerClick(new PointerEventData());
            Assert.True(this.scene.Settle());
        }

        /// <summary>The tweener of the game screen's child of that name.</summary>
        private zfTransformTweener ScreenTweener(string name)
        {
            // Single throws unless exactly one tweener under the game screen has that name.
            return this.scene.Screen.GetComponentsInChildren<zfUGUITweener>().Single(t => t.name == name);
        }

        /// <summary>The boards' tweener states.</summary>
        private (string, string) BoardStates()
        {
            // The human's board comes first, then the other player's.
            return (this.scene.Boards[0].GetComponent<zfTransformTweener>().CurrentTransition, this.scene.Boards[1].GetComponent<zfTransformTweener>().CurrentTransition);
        }
    }
}
