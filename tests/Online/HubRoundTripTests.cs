using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using Assets.Scripts.Net;
using Example;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.Messages.Signals;
using garvoVo.Logic.PXW.Model;
using Promises;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    /// <summary>
    /// A command round trip through the client's hub proxy against the server stand-in.
    /// </summary>
    [Collection("Engine")]
    public class HubRoundTripTests
    {
        [Fact]
        public void BuyPieceIsAppliedByTheServerAndRefusedForTheWrongPlayer()
        {
            var server = StartServer();
            try
            {
                var hub = new garvoVoGamePXWHub();
                Guid one = Guid.NewGuid(), two = Guid.NewGuid();
                // Await steps frames until the reply arrives.
                PXWGame game = Await(hub.CreateGame(Description(one, two))).Game;
                PXWGame onServer = GameServer.GameStore.Games[game.Id];
                // Buttons are set on the server's copy, since that copy decides whether the buy is
                // accepted.
                onServer.Players[one].Buttons = 20; // every piece is affordable
                int piece = game.PiecesLeft[2];

                Assert.True(Await(hub.BuyPiece(new BuyPieceSignal(one, piece) { GameId = game.Id })).Accepted);
                Assert.Equal(piece, onServer.PieceToPlace);
                // The client copy still holds AllPieces, so the cost read from it must match what
                // the server charged.
                Assert.Equal(20 - game.AllPieces[piece].ButtonCost, onServer.Players[one].Buttons);

                // After the buy the turn is still with player one, so a buy by player two is
                // refused.
                var refused = Await(hub.BuyPiece(new BuyPieceSignal(two, onServer.PiecesLeft[0]) { GameId = game.Id }));
                Assert.False(refused.Accepted);
                Assert.Equal("Wrong Player", refused.Reason);
            }
            finally
            {
                GameServer.GameServerHost.Stop(server);
                EngineHost.Reset();
            }
        }

        [Fact]
        public void PushedBuyAndPlacementHandledInOneFrameTakeEffectInTheirOrder()
        {
            var server = StartServer();
            try
            {
                // The engine state is reset and given its own temporary data folder before the
                // scene is built.
                EngineHost.Reset();
                EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("pxw").FullName;
                var scene = PlaceholderScene.Build();
                scene.Settle();
                Guid me = AccountInformationHolder.Instance.Id, other = Guid.NewGuid();
                var otherClient = new garvoVoGamePXWHub();
                // The other user creates the game and moves first, so the client only receives
                // that user's commands as pushes.
                PXWGame created = Await(otherClient.CreateGame(Description(other, me))).Game;
                PXWGame onServer = GameServer.GameStore.Games[created.Id];
                onServer.Players[other].Buttons = 20;
                int piece = created.PiecesLeft[0];

                scene.Click("OnlineGamesClicked");
                Until(() => scene.Menu.RunningGamesPanel.activeSelf);
                // Opens the first listed running game, which is the one just created.
                scene.Menu.RunningGamesList.GetComponentInChildren<Button>().OnPointerClick(new PointerEventData());
                Until(() => scene.Games.CurrentGameGuid == created.Id);
                Assert.True(scene.Settle());

                // No frame runs until the server has pushed both commands, then one frame handles them.
                otherClient.BuyPiece(new BuyPieceSignal(other, piece) { GameId = created.Id });
                // Without stepping a frame, the client cannot handle the pushed buy before the
                // placement is sent.
                Until(() => onServer.PieceToPlace == piece, false);
                otherClient.PlacePiece(new PlacePieceSignal(other, piece, 0, false, new Coordinate { X = 4, Y = 4 }) { GameId = created.Id });
                // Reads the private static queue of actions waiting for the main thread, to see
                // what the next frame will handle.
                var pending = (ICollection)typeof(garvoVoSignalRHubRunner).Assembly.GetType("Assets._GarvoVoLibs.Net.SignalRHubs.garvoVoMainThreadDispatcher")
                    .GetField("actions", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // The frame only runs once four actions are queued, so both pushed commands are
                // handled within one frame.
                Until(() => pending.Count == 4, false);
                Assert.True(scene.Settle());

                var game = scene.Games.GetCurrentGameData().Data;
                // After the frame the client must match the server: nothing pending, the same
                // current player and the same buttons.
                Assert.Equal((-1, onServer.CurrentPlayer, onServer.Players[other].Buttons), (game.PieceToPlace, game.CurrentPlayer, game.Players[other].Buttons));
                Assert.Equal(piece, Assert.Single(game.Players[other].Board.PieceTuples).PieceId);
            }
            finally
            {
                GameServer.GameServerHost.Stop(server);
                EngineHost.Reset();
            }
        }

        /// <summary>Starts the server stand-in on a free loopback port and points the client at it.</summary>
        private static Microsoft.AspNetCore.Builder.WebApplication StartServer()
        {
            // Binding to port 0 lets the system choose a free port; the listener is stopped again
            // so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The client connects to the URL set here, so it must be set before any hub is used.
            garvoVoSignalRHubRunner.ServerUrl = url;
            return GameServer.GameServerHost.Start(url);
        }

        /// <summary>An online game of two users; the first moves first.</summary>
        private static CustomGameDescription Description(Guid one, Guid two)
        {
            return new CustomGameDescription
            {
                GameId = Guid.NewGuid(),
                GameType = GameType.Online,
                TurnTimeInMinutes = 60,
                Invitees = new List<Guid> { one, two },
                SortedPlayerNamePairs = new List<PlayerIdNamePic> { new PlayerIdNamePic { Id = one, Name = "One" }, new PlayerIdNamePic { Id = two, Name = "Two" } }
            };
        }

        /// <summary>Waits until the condition holds (at most about 10 s), stepping frames unless told not to.</summary>
        private static void Until(Func<bool> condition, bool step = true)
        {
            // Checks up to 1000 times, 10 ms apart, which gives the 10 s limit, and stops as soon
            // as the condition holds.
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                if (step)
                {
                    EngineHost.Step();
                }

                Thread.Sleep(10);
            }

            // The condition is checked once more so that a timeout fails the test.
            Assert.True(condition());
        }

        /// <summary>Steps frames until the promise resolves (at most about 10 s).</summary>
        private static T Await<T>(Promise<T> promise)
        {
            T result = default(T);
            bool done = false;
            // The callback runs during the frames that Until steps.
            promise.Done(reply =>
            {
                result = reply;
                done = true;
            });
            Until(() => done);
            return result;
        }
    }
}
