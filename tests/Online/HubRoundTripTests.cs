using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using Assets.Scripts.Net;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.Messages.Signals;
using garvoVo.Logic.PXW.Model;
using Promises;
using UnityEngine;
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
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = GameServer.GameServerHost.Start(url);
            try
            {
                garvoVoSignalRHubRunner.ServerUrl = url;
                var hub = new garvoVoGamePXWHub();
                Guid one = Guid.NewGuid(), two = Guid.NewGuid();
                PXWGame game = Await(hub.CreateGame(new CustomGameDescription
                {
                    GameId = Guid.NewGuid(),
                    GameType = GameType.Online,
                    TurnTimeInMinutes = 60,
                    Invitees = new List<Guid> { one, two },
                    SortedPlayerNamePairs = new List<PlayerIdNamePic> { new PlayerIdNamePic { Id = one, Name = "One" }, new PlayerIdNamePic { Id = two, Name = "Two" } }
                })).Game;
                PXWGame onServer = GameServer.GameStore.Games[game.Id];
                onServer.Players[one].Buttons = 20; // every piece is affordable
                int piece = game.PiecesLeft[2];

                Assert.True(Await(hub.BuyPiece(new BuyPieceSignal(one, piece) { GameId = game.Id })).Accepted);
                Assert.Equal(piece, onServer.PieceToPlace);
                Assert.Equal(20 - game.AllPieces[piece].ButtonCost, onServer.Players[one].Buttons);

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

        /// <summary>Steps frames until the promise resolves (at most about 10 s).</summary>
        private static T Await<T>(Promise<T> promise)
        {
            T result = default(T);
            bool done = false;
            promise.Done(reply =>
            {
                result = reply;
                done = true;
            });
            for (int frame = 0; frame < 1000 && !done; frame++)
            {
                EngineHost.Step();
                Thread.Sleep(10);
            }

            Assert.True(done);
            return result;
        }
    }
}
