/*
 * Exposes three game commands as methods. Each one passes its signal to
 * garvoVoSignalRHubRunner.Execute along with this hub instance, the command name as a string and a
 * new Guid, and returns a promise of GameCommandReplySignal. The hub name string reaches
 * GameHubBase through the constructor.
 */
using System;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.Logic.PXW.Messages.Signals;
using garvoVo.Logic.PXW.Model;
using Promises;

namespace Assets.Scripts.Net
{
    public class garvoVoGamePXWHub : GameHubBase<GameReplySignal<garvoVo.Logic.PXW.Model.PXWGame>, MyGamesReplySignal<garvoVo.Logic.PXW.Model.PXWGame>>
    {
        #region CTORS

        public garvoVoGamePXWHub() : base("garvoVoGamePXWHub")
        {
        }

        #endregion
        #region METHODS

        public Promise<GameCommandReplySignal> AdvanceAndEarn(AdvanceAndEarnSignal signal)
        {
            // A fresh Guid is made on every call, so sending the same signal object twice still
            // produces two distinct identifiers.
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, AdvanceAndEarnSignal>(this, "AdvanceAndEarn", signal, Guid.NewGuid());
        }

        public Promise<GameCommandReplySignal> BuyPiece(BuyPieceSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, BuyPieceSignal>(this, "BuyPiece", signal, Guid.NewGuid());
        }

        public Promise<GameCommandReplySignal> PlacePiece(PlacePieceSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, PlacePieceSignal>(this, "PlacePiece", signal, Guid.NewGuid());
        }

        #endregion

    }
}
