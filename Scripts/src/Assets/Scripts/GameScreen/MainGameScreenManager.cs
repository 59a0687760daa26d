/*
 * Turns the events of a two-player match into on-screen animation. InitGameScreen builds the
 * screen: HUDs, chat, the piece circle, the timeline and both boards. The Display methods,
 * InteractionPlacePiece, DoPatchAnimation and ShowPrice each return a promise that resolves when
 * their tween chain completes, so callers can run events one after another. Most of these resolve
 * at once when SkipAnimations is set or no current game exists. Each method reads the current game
 * from the GameHolder singleton. Board and bonus slots follow seat order, while HUD slots depend
 * on which seats are local. The class also saves local games to disk and steps a tutorial state
 * machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.Profile;
using Assets._GarvoVoLibs.Net;
using Assets.Scripts.AIBehaveRuntime;
using UnityEngine;
using Plane = UnityEngine.Plane;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Model;
using I2.Loc;
using UnifiedIO;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// It derives from zfMonoBehaviourSingleton, the same base through whose Instance it reaches
    /// every other screen manager. All state is per screen, and InitGameScreen resets most of it
    /// for each new game.
    /// </summary>
    internal class MainGameScreenManager : zfMonoBehaviourSingleton<MainGameScreenManager>
    {
        /// <summary>
        /// Two entries indexed by seat: 0 is PlayerOne's board and 1 is PlayerTwo's. Every method
        /// finds the other board with (n + 1) % 2, so exactly two entries are expected.
        /// </summary>
        public PlayerBoardManager[] PlayerBoardManagers;
        /// <summary>
        /// These follow the same seat indexing as PlayerBoardManagers. The bonus marker of the
        /// player on the move enters and the other one exits.
        /// </summary>
        public zfTransformTweener[] Bonus7x7Transforms;
        public zfTransformTweener Bonus7x7CenterTransform;
        /// <summary>
        /// Running sum of the rotation gesture's deltaRotation. It returns to 0 when it crosses
        /// ±22.5 and a turn fires, and also when a gesture completes.
        /// </summary>
        private float acumgesturerotation;

        /// <summary>
        /// Two HUD slots. With exactly one local player, slot 0 shows that player. Otherwise slot 0
        /// shows PlayerOne, so slot index and seat index can differ.
        /// </summary>
        [SerializeField]
        private HUDPlayer[] playerHuds;

        /// <summary>
        /// Set to PlayerTurn when a turn is shown and to PiecePlacing when a bought piece is being
        /// placed. PlayerMapClicked ignores clicks while a piece is being placed.
        /// </summary>
        public InteractionState InteractionState;
        /// <summary>
        /// The horizontal plane y = 0, built in Start from three points.
        /// </summary>
        public Plane GroundPlane;

        /// <summary>
        /// Set by InitGameScreen. While true, the advance interaction is not offered, SaveLocalGame
        /// does nothing and the surrender button just returns to the main menu.
        /// </summary>
        public bool Reloading { get; set; }
        /// <summary>
        /// InitGameScreen assigns this only when the game is local. SaveLocalGame serializes this
        /// object, and EndGame and OnApplicationQuit test it for null before saving.
        /// </summary>
        private PXWGame gameToSave;

        [SerializeField]
        private zfUGUITweener Menu;
        /// <summary>
        /// Tracks whether the menu is open. ToggleMenu and ToggleChat keep it and chatShown from
        /// both being true.
        /// </summary>
        private bool menuShown;

        [SerializeField]
        private zfUGUITweener Chat;
        private bool chatShown;

        /// <summary>
        /// These are set by InitGameScreen. TutorialStep is the case AdvanceTutorial shows next,
        /// and the event handlers compare it to fixed step numbers before advancing.
        /// </summary>
        [HideInInspector]
        public bool InTutorial;
        [HideInInspector]
        public int TutorialStep;

        [SerializeField]
        private GameObject ChatButton;
        [SerializeField]
        private GameObject AvailableChatMessageImage;
        [SerializeField]
        private GameObject PlaceEffect;

        /// <summary>
        /// Each placement adds its particle object here. InitGameScreen destroys the listed objects
        /// when a game screen is set up again.
        /// </summary>
        private List<GameObject> placedEffects = new List<GameObject>();

        public GameObject Blocker;

        /// <summary>
        /// When true, the Display methods and InteractionPlacePiece return an already resolved
        /// promise without touching the scene.
        /// </summary>
        public bool SkipAnimations;

        /// <summary>
        /// Set to true while a Display or placement chain runs and back to false at its end.
        /// PlayerMapClicked refuses clicks while it is set.
        /// </summary>
        private bool blockInterface;

        public void Start()
        {
            // All three points have y = 0. Cross((5,0,5), (10,0,0)) is (0,50,0), so the normal
            // points up along +y.
            GroundPlane = new Plane(
                new Vector3(-5, 0, 0),
                new Vector3(0, 0, 5),
                new Vector3(5, 0, 0));
            // The screen stays inactive until a game is opened. EndGame deactivates it again at
            // the end of its teardown.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets up the screen for the current game and returns a promise. The promise resolves only
        /// after both boards have been rebuilt piece by piece and the final board, bonus and
        /// timeline transitions have started.
        /// </summary>
        public Promises.Promise InitGameScreen(bool reload, bool tutorial, Guid gameid)
        {
            var def = new Promises.Deferred();

            zfMonoBehaviourSingleton<ReplayManager>.Instance.ToggleControls(false);
            // The animation speed is set here and again below, with 0 in the tutorial and 99
            // otherwise, for the whole board rebuild. It is set to -1 once the rebuild finishes.
            zfMonoBehaviourSingleton<OptionsManager>.Instance.SetSpeed(99);

            // Removes the particle objects left by the previous game's placements before new ones
            // are created.
            foreach (var effect in placedEffects)
            {
                Destroy(effect);
            }

            Reloading = reload;
            zfMonoBehaviourSingleton<PriceTagsManager>.Instance.Clear();

            InTutorial = tutorial;
            TutorialStep = 0;

            zfMonoBehaviourSingleton<NextPiecesManager>.Instance.Hide();

            if (InTutorial)
            {
                zfMonoBehaviourSingleton<OptionsManager>.Instance.SetSpeed(0);
            }
            else
            {
                zfMonoBehaviourSingleton<OptionsManager>.Instance.SetSpeed(99);
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            // gameToSave is assigned only in this branch. Online games are never written by
            // SaveLocalGame.
            if (game.IsLocal)
            {
                gameToSave = game.Data;
            }

            // The unread-chat marker is cleared and the chat is marked as not shown before any
            // history loads.
            zfMonoBehaviourSingleton<GameChatManager>.Instance.AvailableCharMessageImage.gameObject.SetActive(false);
            zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = false;

            // no chat for local games
            if (!game.IsLocal)
            {
                if (game.LocalPlayers.Count > 0)
                {
                    //get the index of the local player in the game, 0 is the first one, 1 the second one
                    var localPlayerIndex = 0;
                    // Two seats only: if the first local player is not PlayerOne, it must sit in
                    // seat 1. This index is passed to the chat so its own messages are drawn on
                    // the right side.
                    if (game.Data.PlayerOneID != game.LocalPlayers[0])
                    {
                        localPlayerIndex = 1;
                    }
                    zfMonoBehaviourSingleton<GameChatManager>.Instance.Setup(game.Data.Players[game.LocalPlayers[0]].Name, game.Data.Id, localPlayerIndex, true, game.LocalPlayers[0]);
                }
                zfMonoBehaviourSingleton<GameChatManager>.Instance.Clear();
                // The history arrives asynchronously, so setup goes on without waiting. Each
                // message is given side 1 if its sender is PlayerTwo and side 0 otherwise, which
                // is seat order regardless of which seat is local.
                MessageManager.GameHub.RequestChatThreadForGame(new GuidSignal(gameid)).Done(signal =>
                {
                    foreach (var message in signal.ChatThread.ChatMessages)
                    {
                        var player = game.Data.Players[message.Sender];
                        var index = 0;
                        if (game.Data.PlayerTwoID == player.Id)
                            index = 1;
                        zfMonoBehaviourSingleton<GameChatManager>.Instance.AddChat(message.Message, index, player.Name);
                    }
                });
            }

            // The circle is built from PiecesLeft of the current game before any board is
            // arranged. ArrangeBoard takes pieces from PuzzleCircleManager.PuzzlePieces.
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.Init(zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.PiecesLeft);
            //both local
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) && game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID]);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID]);
                playerHuds[1].SetColor(1);
            }

            //player one is me
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID]);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID]);
                playerHuds[1].SetColor(1);
            }
            else if (game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerTwoID]);
                playerHuds[0].SetColor(1);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerOneID]);
                playerHuds[1].SetColor(0);
            }
            else
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID]);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID]);
                playerHuds[1].SetColor(1);
            }

            // Menu and chat start in their "EnterOut" state. In local games the chat fully exits,
            // since there is no chat there.
            Menu.StartTransition("EnterOut");
            if (!game.IsLocal)
            {
                Chat.StartTransition("EnterOut");
            }
            else
            {
                Chat.StartTransition("Exit");
            }
            menuShown = false;

            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Init(game.Data);

            // The chain is strictly serial: board 0 enters, its pieces are placed, then board 1
            // enters and is placed. Only after the second arrangement is the final layout chosen
            // and the promise resolved.
            PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
            {
                ArrangeBoard(game.Data.Players[game.Data.PlayerOneID], 0, game.Data.CurrentPlayer, () =>
                {
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
                    {
                        ArrangeBoard(game.Data.Players[game.Data.PlayerTwoID], 1, game.Data.CurrentPlayer, () =>
                        {
                            Blocker.SetActive(false);
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                            // In the tutorial the circle is turned to the marker and the first
                            // tutorial page (step 0) is shown. Interaction is then set to
                            // PlayerTurn directly, since no DisplayPlayerTurn has run yet.
                            if (InTutorial)
                            {
                                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.RotateToMarker();
                                AdvanceTutorial();
                                zfMonoBehaviourSingleton<TopPanelManager>.Instance.ChangeState(GameState.InGame);
                                InteractionState = InteractionState.PlayerTurn;
                            }
                            else
                            {
                                zfMonoBehaviourSingleton<TopPanelManager>.Instance.ChangeState(GameState.InGame);
                            }

                            zfMonoBehaviourSingleton<ReplayManager>.Instance.gameObject.SetActive(game.Data.MetaGameInfos.GameType == GameType.Replay);
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PreparePatchesToAnimate();
                            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter");
                            Bonus7x7CenterTransform.StartTransition("Enter");

                            // The board of the player on the move enters and the other exits,
                            // picked by seat. Example: CurrentPlayer is PlayerTwo, so board 1 and
                            // Bonus7x7Transforms[1] enter while index 0 exits.
                            var boardnumber = 0;
                            if (game.Data.CurrentPlayer != game.Data.PlayerOneID)
                            {
                                boardnumber = 1;
                            }

                            PlayerBoardManagers[boardnumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
                            PlayerBoardManagers[(boardnumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit");
                            Bonus7x7Transforms[boardnumber].StartTransition("Enter");
                            Bonus7x7Transforms[(boardnumber + 1) % 2].StartTransition("Exit");

                            // Leftover drag state and effects are cleared, normal speed is
                            // restored and interface blocking is lifted before the caller is told
                            // setup is done.
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearDragging();
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearEffects(false);
                            zfMonoBehaviourSingleton<OptionsManager>.Instance.SetSpeed(-1);
                            blockInterface = false;
                            // The 7x7 piece's InOutToggler is switched off here, and
                            // DisplayEarned7x7Bonus does the same.
                            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7.GetComponent<InOutToggler>().enabled = false;
                            def.Resolve();
                        });
                    });
                });
            });

            return def.Promise();
        }

        /// <summary>
        /// Rebuilds one player's board from its PieceTuples: each piece is moved onto its grid
        /// cell, parented there, turned and flipped by DoOrientation, and given a placement effect.
        /// A counter calls afterarrangement once, after the last DoOrientation callback. The
        /// minimap and the timeline piece are updated first, whether or not the board is empty.
        /// </summary>
        private void ArrangeBoard(PXWPlayer player, int boardnumber, Guid currentPlayer, Action afterarrangement)
        {
            playerHuds[boardnumber].Minimap.UpdateMap(player.Board);
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.SetPiece(player.Id, player.TimeIndex, currentPlayer != player.Id);

            var tuplescount = player.Board.PieceTuples.Count;
            // With no tuples, no DoOrientation callback would ever run and the counter would never
            // reach its total. The callback is therefore invoked directly so InitGameScreen's
            // chain keeps going.
            if (tuplescount == 0)
            {
                afterarrangement();
                return;
            }

            var tuplesdone = 0;
            foreach (var tuple in player.Board.PieceTuples)
            {
                var piecego = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[tuple.PieceId];
                // DoOrientation applies turns relative to the current state, so the rotation must
                // start from identity. Otherwise a piece left rotated from an earlier state would
                // end up with the wrong orientation.
                piecego.transform.rotation = Quaternion.identity;
                var coordinate = PlayerBoardManagers[boardnumber].Coordinates[tuple.Coordinate.X, tuple.Coordinate.Y];
                piecego.transform.position = coordinate.transform.position;
                // Parenting to the cell makes the piece move with its board when the board tweens
                // in and out.
                piecego.transform.SetParent(coordinate.transform);

                // The flip axis is chosen from the target orientation: odd orientations (1, 3)
                // pass true and even ones pass false. It is fixed before any turns run.
                DoOrientation(piecego.GetComponent<PieceHandler>(), tuple.Orientation, tuple.Flipped, (tuple.Orientation % 2 == 1), () =>
                {
                    var effect = (GameObject)Instantiate(PlaceEffect, piecego.transform.position, piecego.transform.rotation);
                    effect.transform.SetParent(piecego.transform);
                    var particles = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
                    // Lifetime shrinks as the animation speed rises. Example: a multiplier of 2
                    // gives 1.2 / 2 = 0.6 seconds.
                    particles.lifetime = 1.2f / zfMonoBehaviourSingleton<OptionsManager>.Instance.CurrentAnimationSpeedMultiplier;
                    placedEffects.Add(effect);

                    // Emission sources are replaced by the piece's own effect transforms, five
                    // particles for each. Example: a piece with 4 effect transforms emits 20
                    // particles.
                    particles.sourceTransforms.Clear();
                    foreach (var particleTransform in piecego.GetComponent<PieceHandler>().EffectTransforms)
                    {
                        particles.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC() { transform = particleTransform.transform });
                    }

                    particles.particleCount = piecego.GetComponent<PieceHandler>().EffectTransforms.Length * 5;
                    // The collider on a placed piece is switched off, so a board piece cannot be
                    // picked up again. InteractionPlacePiece turns it back on for the piece being
                    // placed.
                    piecego.GetComponent<BoxCollider>().enabled = false;

                    // Callbacks may finish in any order; only the count matters. Example: with 3
                    // tuples, afterarrangement runs when the third finished callback brings
                    // tuplesdone to 3.
                    tuplesdone++;
                    if (tuplesdone == tuplescount)
                    {
                        afterarrangement();
                    }
                });
            }
        }

        /// <summary>
        /// Each call registers a new TouchKit rotation recognizer for the piece being placed.
        /// DisplayPlacedPiece removes it through DisableGestures. The gesture turns the piece at
        /// AllPieces[PieceToPlace] in the game model first, then animates the matching scene
        /// object.
        /// </summary>
        public void ActivateGestures(int playernumber)
        {
            var recognizer = new TKRotationRecognizer();
            recognizer.gestureRecognizedEvent += (r) =>
            {
                // While a turn animation is running, incoming deltas are dropped rather than
                // saved, so a fast twist cannot queue several turns.
                if (ManipulationButton.Manipulating)
                    return;
                acumgesturerotation = acumgesturerotation + recognizer.deltaRotation;
                // Example: deltas of 10, 8 and 6 sum to 24, which is over 22.5, so one clockwise
                // turn fires and the sum goes back to 0. A sum of -23 fires a counter-clockwise
                // turn instead.
                if (acumgesturerotation > 22.5f)
                {
                    acumgesturerotation = 0;
                    ManipulationButton.Manipulating = true;
                    var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
                    var pieceGO = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
                    // The model is turned before the view. CheckAndUpdateUI then reads the already
                    // turned model data when the animation finishes.
                    garvoVo.Logic.PXW.Controller.PieceController.TurnClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);

                    pieceGO.GetComponent<PieceHandler>().TurnClockwise().Done(() =>
                    {
                        ManipulationButton.CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
                        // Manipulating is cleared only in the completion callback, so the next
                        // turn waits for this animation.
                        ManipulationButton.Manipulating = false;
                    });
                }
                else if (acumgesturerotation < -22.5f)
                {
                    acumgesturerotation = 0;
                    ManipulationButton.Manipulating = true;
                    var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
                    var pieceGO = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
                    garvoVo.Logic.PXW.Controller.PieceController.TurnCounterClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
                    pieceGO.GetComponent<PieceHandler>().TurnCounterClockwise().Done(() =>
                    {
                        ManipulationButton.CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
                        ManipulationButton.Manipulating = false;
                    });
                }
            };
            recognizer.gestureCompleteEvent += (r) =>
            {
                // Resetting at the end of the gesture keeps a part-way rotation from carrying over
                // into the next gesture.
                acumgesturerotation = 0;
            };
            TouchKit.addGestureRecognizer(recognizer);
        }

        /// <summary>
        /// This removes every TouchKit recognizer, not only the one ActivateGestures added.
        /// </summary>
        public void DisableGestures()
        {
            TouchKit.removeAllGestureRecognizers();
        }

        /// <summary>
        /// Shows that the turn passed to playerId. It moves the turn marker to the right HUD,
        /// brings that player's board and bonus forward, turns the circle to the marker, and then
        /// either enables buying (local player) or clears drag state (remote player).
        /// </summary>
        public Promises.Promise DisplayPlayerTurn(Guid playerId)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            // InteractionState is set before the null-game check, so it changes even when nothing
            // is animated.
            InteractionState = InteractionState.PlayerTurn;

            zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.Exit();
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.DraggedParent = null;
            zfMonoBehaviourSingleton<AdvanceInteractionManager>.Instance.Hide();

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            if (game == null)
            {
                def.Resolve();
                return def.Promise();
            }

            blockInterface = true;

            // The action is built and then run at once below. It is the same wrapper pattern
            // DisplayButtonIncome uses for work that may be deferred.
            var afteraction = new Action(() =>
            {
                // Only a local human turn offers the advance interaction. It is not offered while
                // reloading or when the AI holder reports AlwaysAI.
                if (game.LocalPlayers.Contains(playerId) && !Reloading && !zfMonoBehaviourSingleton<AIHolder<IAIObject<IpxwAI>, IpxwAI>>.Instance.AlwaysAI)
                {
                    zfMonoBehaviourSingleton<AdvanceInteractionManager>.Instance.Show();
                }

                // Both HUDs are refreshed with nocoins = true. The button counts are left alone
                // here because the income and expense animations change them.
                UpdatePlayerHUD(game.Data.PlayerOneID, false, true);
                UpdatePlayerHUD(game.Data.PlayerTwoID, false, true);

                var hudnumber = 0;
                // With one local player, HUD 0 belongs to the local player. The marker therefore
                // goes to HUD 1 whenever the turn belongs to someone else. With none or two local
                // players the HUDs follow seat order.
                if (game.LocalPlayers.Count == 1)
                {
                    if (!game.LocalPlayers.Contains(playerId))
                    {
                        hudnumber = 1;
                    }
                }
                else if (game.Data.PlayerTwoID == playerId)
                {
                    hudnumber = 1;
                }

                // The board always follows seat, unlike hudnumber. Example: only PlayerTwo is
                // local and it is PlayerTwo's turn, so the marker goes to HUD 0 while board 1
                // enters.
                var boardnumber = 0;
                if (game.Data.PlayerOneID != playerId)
                {
                    boardnumber = 1;
                }

                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();

                Bonus7x7CenterTransform.StartTransition("Enter");
                zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter",
                    () =>
                    {
                        playerHuds[hudnumber].MarkerAnimator.SetBool("Play", true);
                        playerHuds[(hudnumber + 1) % 2].MarkerAnimator.SetBool("Play", false);

                        Bonus7x7Transforms[boardnumber].StartTransition("Enter");
                        PlayerBoardManagers[boardnumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
                        {
                            Blocker.SetActive(false);
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                        });

                        Bonus7x7Transforms[(boardnumber + 1) % 2].StartTransition("Exit");
                        PlayerBoardManagers[(boardnumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit");

                        // Purchase dragging is enabled only after the circle has finished turning,
                        // so a local player cannot grab a piece mid-turn.
                        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.RotateToMarker().Done(() =>
                        {
                            if (game.LocalPlayers.Contains(playerId))
                            {
                                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.EnablePurchaseDragging();
                            }
                            else
                            {
                                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearEffects(false);
                                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearDragging();
                            }

                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowPriceTags();

                            if (InTutorial)
                            {
                                // With && binding tighter than ||, steps 8, 9, 11 and 16 advance
                                // on any turn, but step 15 advances only when the current player
                                // is local.
                                if (TutorialStep == 8
                                    || TutorialStep == 9
                                    || TutorialStep == 11
                                    || TutorialStep == 16
                                    || (TutorialStep == 15) && game.LocalPlayers.Contains(game.Data.CurrentPlayer))
                                {
                                    AdvanceTutorial();
                                }
                            }
                            // blockInterface is cleared only at the very end of the chain, after
                            // the marker, boards and circle have settled.
                            blockInterface = false;
                            def.Resolve();
                        });
                    });
            });

            afteraction();

            return def.Promise();
        }

        /// <summary>
        /// Moves amount buttons from the bag to the receiving player's HUD and raises that HUD's
        /// count on arrival. The promise resolves only then. When buttonincomeindex is not -1, an
        /// animation of that timeline button and the board's button animation are played first.
        /// </summary>
        public Promises.Promise DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            blockInterface = true;

            var afteraction = new Action(() =>
            {
                blockInterface = false;
                // HUD 0 is the local player's side. With exactly one local player the receiver is
                // mapped to a side. With none, and with two local players, seat order is used.
                if (game.LocalPlayers.Contains(game.Data.PlayerOneID) && !game.LocalPlayers.Contains(game.Data.PlayerTwoID) ||
                    game.LocalPlayers.Count == 0)
                {
                    if (playerId == game.Data.PlayerOneID)
                    {
                        zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromBagToPlayer(0, amount, () =>
                        {
                            playerHuds[0].ChangeButtonCount(amount);
                            def.Resolve();
                        });
                    }
                    else
                    {
                        zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromBagToPlayer(1, amount, () =>
                        {
                            playerHuds[1].ChangeButtonCount(amount);
                            def.Resolve();
                        });
                    }
                }
                else if (game.LocalPlayers.Contains(game.Data.PlayerTwoID) && !game.LocalPlayers.Contains(game.Data.PlayerOneID))
                {
                    if (playerId == game.Data.PlayerOneID)
                    {
                        zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromBagToPlayer(1, amount, () =>
                        {
                            playerHuds[1].ChangeButtonCount(amount);
                            def.Resolve();
                        });
                    }
                    else
                    {
                        zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromBagToPlayer(0, amount, () =>
                        {
                            playerHuds[0].ChangeButtonCount(amount);
                            def.Resolve();
                        });
                    }
                }
                else
                {
                    // This branch covers the remaining cases, mainly when both seats are local,
                    // and maps the receiver straight to its seat.
                    var hudnumber = playerId == game.Data.PlayerOneID ? 0 : 1;
                    zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromBagToPlayer(hudnumber, amount, () =>
                    {
                        playerHuds[hudnumber].ChangeButtonCount(amount);
                        def.Resolve();
                    });
                }
            });

            // buttonincomeindex = -1 means no animation
            if (buttonincomeindex != -1)
            {
                // The board that plays its button animation is chosen by seat, independent of the
                // HUD mapping used above.
                int playerindex = 0;
                if (game.Data.PlayerTwoID == playerId)
                    playerindex = 1;
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter",
                    () =>
                {
                    MonoBehaviourSingleton<SoundManager>.Instance.Play("ButtonCount");
                    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.AnimateButton(buttonincomeindex).Done(() =>
                    {
                        MonoBehaviourSingleton<SoundManager>.Instance.Play("ButtonCount");
                        PlayerBoardManagers[playerindex].AnimateButtons();
                        // The button transfer waits 1 / CurrentAnimationSpeedMultiplier after the
                        // timeline and board button animations, so it starts sooner at higher
                        // speeds.
                        Run.After((1 / zfMonoBehaviourSingleton<OptionsManager>.Instance.CurrentAnimationSpeedMultiplier), afteraction);
                    });
                });
            }
            else
            {
                afteraction();
            }

            return def.Promise();
        }

        /// <summary>
        /// Shows a payment. The count on the HUD goes down at once, and the promise resolves when
        /// the buttons reach the bag. The only local payer is drawn on HUD 0 and any other payer on
        /// HUD 1; with none or two local players the HUDs follow seat order.
        /// </summary>
        public Promises.Promise DisplayButtonExpense(Guid playerId, int amount)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            // The price tag's button animation starts at once and is stopped in whichever transfer
            // callback fires, just before resolving.
            zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.AnimateButtons();

            // With exactly one local player, the test is whether the payer is local. Otherwise the
            // test is seat. Example: PlayerTwo is the only local player and pays 3, so HUD 0 drops
            // by 3 at once and 3 buttons fly from slot 0 to the bag.
            if (game.LocalPlayers.Count == 1 ? game.LocalPlayers.Contains(playerId) : playerId == game.Data.PlayerOneID)
            {
                playerHuds[0].ChangeButtonCount(-amount);
                zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromPlayerToBag(0, amount, () =>
                {
                    zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.StopAnimations();
                    def.Resolve();
                });
            }
            else
            {
                playerHuds[1].ChangeButtonCount(-amount);
                zfMonoBehaviourSingleton<ButtonMover>.Instance.MoveButtonFromPlayerToBag(1, amount, () =>
                {
                    zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.StopAnimations();
                    def.Resolve();
                });
            }

            return def.Promise();
        }

        /// <summary>
        /// Redraws one player's HUD in the slot that player occupies. The slot is 0 for the only
        /// local player and 1 for the opponent; with none or two local players it follows seat.
        /// onlymap = true refreshes just the minimap. nocoins is handed to HUDPlayer.SetupValues,
        /// and callers pass true during animations that change the count themselves.
        /// </summary>
        public void UpdatePlayerHUD(Guid playerId, bool onlymap, bool nocoins = false)
        {
            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            if (game == null)
                return;

            // Example: PlayerOne is the only local player, so PlayerOne's map goes to HUD 0 and
            // PlayerTwo's to HUD 1. If only PlayerTwo were local, the next branch would swap them.
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) && !game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                if (playerId == game.Data.PlayerOneID)
                {
                    playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                        playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
                }
                else
                {
                    playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                        playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
                }
            }
            else if (game.LocalPlayers.Contains(game.Data.PlayerTwoID) && !game.LocalPlayers.Contains(game.Data.PlayerOneID))
            {
                if (playerId == game.Data.PlayerOneID)
                {
                    playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                        playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
                }
                else
                {
                    playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                        playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
                }
            }
            else if (playerId == game.Data.PlayerOneID)
            {
                playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                if (!onlymap)
                    playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
            }
            else
            {
                playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                if (!onlymap)
                    playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
            }
        }

        /// <summary>
        /// Animates a piece onto playerId's board at startCoordinate with the given orientation and
        /// flip. It adds a placement effect, refreshes the minimap, waits, and re-enters the board
        /// before resolving. ClearEffects runs before the SkipAnimations check, so effects are
        /// cleared even when placements are skipped.
        /// </summary>
        public Promises.Promise DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate)
        {
            Promises.Deferred def = new Promises.Deferred();

            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearEffects(false);

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            if (game == null)
            {
                def.Resolve();
                return def.Promise();
            }

            // Manipulation buttons are removed and gestures turned off here, which ends the
            // placing interaction started by InteractionPlacePiece.
            foreach (var boardManager in PlayerBoardManagers)
            {
                boardManager.ExitAllButtons();
            }

            DisableGestures();

            blockInterface = true;
            UpdatePlayerHUD(game.Data.PlayerOneID, false, true);
            UpdatePlayerHUD(game.Data.PlayerTwoID, false, true);
            zfMonoBehaviourSingleton<NextPiecesManager>.Instance.Hide();

            // The target board follows seat: 1 for PlayerTwo and 0 for anyone else.
            var playernumber = 0;

            if (playerId == game.Data.PlayerTwoID)
            {
                playernumber = 1;
            }

            var piece = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceId];
            var originalParent = piece.transform.parent;
            // SetParent(null, true) keeps the world position, so the tweens below move the piece
            // in world space from wherever it stands.
            piece.transform.SetParent(null, true);

            var afteraction = new Action(() =>
            {
                // Turning off the collider means the piece can no longer be dragged once placed,
                // the same as for pieces ArrangeBoard rebuilds.
                piece.GetComponent<BoxCollider>().enabled = false;
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowPriceTags();
                blockInterface = false;
                def.Resolve();
            });

            var aftermovement = new Action(() =>
            {
                // worldPositionStays is true, so the piece keeps its position and attaches to the
                // cell. From then on it moves with the board.
                piece.transform.SetParent(
                    PlayerBoardManagers[playernumber].Coordinates[startCoordinate.X, startCoordinate.Y].transform, true);

                var piecehandler = piece.GetComponent<PieceHandler>();

                // If the handler already has the target orientation and flip, no DoOrientation
                // runs. This happens when a local player turned the piece during placement. The
                // effect then plays straight away.
                if (piecehandler.orientation == orientation && piecehandler.flipped == flipped)
                {
                    UpdatePlayerHUD(playerId, true, true);
                    var effect = (GameObject)Instantiate(PlaceEffect, piece.transform.position, piece.transform.rotation);
                    effect.transform.SetParent(piece.transform);
                    var particles = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
                    particles.lifetime = 1.2f / zfMonoBehaviourSingleton<OptionsManager>.Instance.CurrentAnimationSpeedMultiplier;
                    placedEffects.Add(effect);
                    particles.sourceTransforms.Clear();
                    foreach (var particleTransform in piecehandler.EffectTransforms)
                    {
                        particles.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC() { transform = particleTransform.transform });
                    }

                    particles.particleCount = piecehandler.EffectTransforms.Length * 5;
                    MonoBehaviourSingleton<SoundManager>.Instance.Play("Sewing");
                    // The effect and the sewing sound get three GUI movement durations before the
                    // board zooms back to "Enter" and the promise resolves.
                    Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 3f, () =>
                    {
                        MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
                        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                        PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
                        {
                            afteraction();
                        });
                    });
                }
                else
                {
                    // The remaining turns and the flip are applied before the effect. As in
                    // ArrangeBoard, the flip axis comes from whether the target orientation is
                    // odd.
                    DoOrientation(piecehandler, orientation, flipped, (orientation % 2 == 1), () =>
                    {
                        UpdatePlayerHUD(playerId, true, true);
                        MonoBehaviourSingleton<SoundManager>.Instance.Play("Sewing");
                        var effect = (GameObject)Instantiate(PlaceEffect, piece.transform.position, piece.transform.rotation);
                        effect.transform.SetParent(piece.transform);
                        var particles = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
                        particles.lifetime = 1.2f / zfMonoBehaviourSingleton<OptionsManager>.Instance.CurrentAnimationSpeedMultiplier;
                        placedEffects.Add(effect);

                        particles.sourceTransforms.Clear();
                        foreach (var particleTransform in piecehandler.EffectTransforms)
                        {
                            particles.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC() { transform = particleTransform.transform });
                        }

                        particles.particleCount = piecehandler.EffectTransforms.Length * 5;
                        Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 3f, () =>
                        {
                            MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
                            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                            PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
                            {
                                afteraction();
                            });
                        });
                    });
                }
            });

            // A local human player has already dragged the piece onto the board, so it is attached
            // in place. AI moves, remote moves and pieces leaving the board's bonusPiecePlace are
            // tweened over instead.
            if (game.LocalPlayers.Contains(playerId) && !zfMonoBehaviourSingleton<AIHolder<IAIObject<IpxwAI>, IpxwAI>>.Instance.AlwaysAI && originalParent != PlayerBoardManagers[playernumber].bonusPiecePlace)
            {
                aftermovement();
            }
            else
            {
                // The tween is an arc in two legs of half a GUI movement duration each, through
                // the midpoint raised one unit. Example: from (0,0,0) to (4,0,2), the midpoint is
                // (2,0,1) and the arc peak is (2,1,1).
                var middle = piece.transform.position + ((PlayerBoardManagers[playernumber].Coordinates[startCoordinate.X, startCoordinate.Y].transform.position - piece.transform.position) / 2f);
                middle = new Vector3(middle.x, middle.y + 1, middle.z);
                Go.to(piece.transform,
                    zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2,
                    new GoTweenConfig()
                        .position(middle)
                        .setEaseType(GoEaseType.SineOut)
                        .onComplete(t2 =>
                        {
                            Go.to(piece.transform,
                                zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 2,
                                new GoTweenConfig()
                                    .position(PlayerBoardManagers[playernumber].Coordinates[startCoordinate.X, startCoordinate.Y].transform.position)
                                    .setEaseType(GoEaseType.SineOut)
                                    .onComplete(t3 =>
                                    {
                                        aftermovement();
                                    }));
                        }));
            }

            return def.Promise();
        }

        /// <summary>
        /// Brings a piece from identity to the target state one animated step at a time, recursing
        /// from each step's Done. Orientation 3 becomes one counter-clockwise turn. Other positive
        /// values become that many clockwise turns. The flip comes last, and onDone runs once the
        /// state is orientation 0 and not flipped.
        /// </summary>
        private void DoOrientation(PieceHandler piece, int orientation, bool flipped, bool flipxaxis, Action onDone)
        {
            if (!flipped && orientation == 0)
            {
                onDone();
            }
            else
            {
                // Example: orientation 3 with flip becomes counter-clockwise, then flip, then
                // onDone: two animations instead of three clockwise turns and a flip.
                if (orientation == 3)
                    piece.TurnCounterClockwise().Done(() =>
                    {
                        DoOrientation(piece, 0, flipped, flipxaxis, onDone);
                    });
                else
                {
                    if (orientation > 0)
                    {
                        // Example: orientation 2 without flip takes two clockwise turns, 2 then 1
                        // then 0, and the call with 0 and not flipped runs onDone.
                        piece.TurnClockwise().Done(() =>
                        {
                            DoOrientation(piece, orientation - 1, flipped, flipxaxis, onDone);
                        });
                    }
                    else
                    {
                        if (flipped)
                        {
                            // flipped is cleared before the recursive call so the next pass sees
                            // orientation 0 and not flipped and finishes. flipxaxis is passed
                            // unchanged on every pass.
                            flipped = false;
                            piece.Flip(flipxaxis).Done(() =>
                            {
                                DoOrientation(piece, orientation, flipped, flipxaxis, onDone);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Animates playerId's time marker to destination on the centre timeline. The timeline
        /// zooms "In", the circle's blocker covers it, and the marker advances. The price tag's
        /// time animation runs for the whole sequence.
        /// </summary>
        public Promises.Promise DisplayPlayerMoved(Guid playerId, int destination)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            blockInterface = true;

            // Effects and price tags are removed before the timeline zooms in, since the circle is
            // covered during the move.
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearEffects(false);
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HidePriceTags();
            zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.AnimateTime();

            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("In", () =>
            {
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowBlocker();

                zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.AdvancePiece(playerId, destination).Done(() =>
                {
                    if (InTutorial)
                    {
                        // Step 14 is the only tutorial step a time move advances.
                        if (TutorialStep == 14)
                        {
                            AdvanceTutorial();
                        }
                    }
                    blockInterface = false;
                    def.Resolve();
                    zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.StopAnimations();
                });
            });

            return def.Promise();
        }

        /// <summary>
        /// Shows an earned bonus piece going onto playerId's board. The timeline enters, that board
        /// enters while the other exits, and then the board's PieceAnimation runs. The promise
        /// resolves after the animation and after the piece's local rotation is reset.
        /// </summary>
        public Promises.Promise DisplayEarnedBonusPiece(Guid playerId, int pieceIndex)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            blockInterface = true;

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            var playernumber = 0;

            if (playerId == game.Data.PlayerTwoID)
            {
                playernumber = 1;
            }

            MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
            // The ZoomOut sound plays a second time only when the timeline is not already in its
            // "Enter" state.
            if (zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
            {
                MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
            }
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
            {
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowPriceTags();
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
                PlayerBoardManagers[(playernumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
                {
                    MonoBehaviourSingleton<SoundManager>.Instance.Play("LeatherPatch");
                    // The argument slots that InteractionPlacePiece fills with moveTimepiece and
                    // movepiece get false and true here, and the dragged-parent slot gets null.
                    PlayerBoardManagers[playernumber].PieceAnimation(pieceIndex, false, true, null).Done(() =>
                    {
                        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].transform.localRotation =
                            Quaternion.identity;
                        blockInterface = false;
                        def.Resolve();
                    });
                });
            });
            return def.Promise();
        }

        /// <summary>
        /// Starts the placing phase for a bought piece. It sets InteractionState to PiecePlacing
        /// and removes the piece's price tag. Then it animates the piece onto the buyer's board,
        /// zooms that board "In" and, for a local buyer, turns on gestures, next-piece preview,
        /// manipulation buttons and place-dragging. The promise resolves once the board is zoomed
        /// in.
        /// </summary>
        public Promises.Promise InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            if (game == null)
            {
                def.Resolve();
                return def.Promise();
            }

            blockInterface = true;

            zfMonoBehaviourSingleton<AdvanceInteractionManager>.Instance.Hide();

            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.RemovePriceTag(pieceIndex);

            InteractionState = InteractionState.PiecePlacing;

            var playernumber = 0;
            if (playerId == zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.PlayerTwoID)
            {
                playernumber = 1;
            }

            // canplace is passed on to EnterManipulationButtons. The animation callback sends
            // !movepiece, so canplace is true only when the piece already sat on a board-layer
            // parent.
            var afteranim = new Action<bool>((canplace) =>
            {
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].transform.rotation = Quaternion.identity;
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HidePriceTags();
                MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomIn");
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("In", () =>
                {
                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowBlocker();

                    if (game.LocalPlayers.Contains(playerId))
                    {
                        ActivateGestures(playernumber);
                        zfMonoBehaviourSingleton<NextPiecesManager>.Instance.Show();
                        PlayerBoardManagers[playernumber].EnterManipulationButtons(canplace);
                        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.EnablePlaceDragging(pieceIndex);
                        // ArrangeBoard and DisplayPlacedPiece turn colliders off. The piece being
                        // placed gets its collider back so it can be dragged.
                        zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].GetComponent<BoxCollider>().enabled = true;
                    }
                    // SetPlane runs for local and remote placers alike, unlike the input setup
                    // above.
                    PlayerBoardManagers[playernumber].SetPlane();
                    if (InTutorial)
                    {
                        if (TutorialStep == 7)
                        {
                            AdvanceTutorial();
                        }
                    }

                    Blocker.SetActive(false);
                    blockInterface = false;
                    def.Resolve();
                });
            });

            // The zoom-out sound plays only when the timeline or the board is not already in
            // "Enter", so no sound is played for a transition that is already in place.
            if (zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
            {
                MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
            }
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
            {
                if (PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
                {
                    MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
                }
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
                PlayerBoardManagers[(playernumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
               {
                   // For indices of 1000 or more, the timeline marker is not moved. Just below,
                   // the piece is not moved during the animation either, and movepiece is set back
                   // to true afterwards so canplace comes out false.
                   if (pieceIndex >= 1000)
                   {
                       moveTimepiece = false;
                   }

                   MonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
                   // movepiece is true when the piece has no parent or its parent is not on the
                   // "Board" layer, meaning it still sits off the board. Example: a piece bought
                   // from the circle gives movepiece = true and canplace = false. A piece already
                   // under a board cell gives canplace = true.
                   bool movepiece = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].transform.parent == null ||
                                          zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].transform.parent.gameObject.layer != LayerMask.NameToLayer("Board");

                   if (zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].GetComponent<PieceHandler>().PieceIndex >= 1000)
                   {
                       movepiece = false;
                   }

                   // DraggedParent is handed to the animation. DisplayPlayerTurn clears it to null
                   // at each turn start.
                   PlayerBoardManagers[playernumber].PieceAnimation(pieceIndex, moveTimepiece, movepiece,
                       zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.DraggedParent).Done(() =>
                       {
                           if (zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[pieceIndex].GetComponent<PieceHandler>().PieceIndex >= 1000)
                           {
                               movepiece = true;
                           }

                           afteranim(!movepiece);
                       });
                   });
            });

            return def.Promise();
        }

        /// <summary>
        /// Animates a piece being sent to the back of the circle, then resolves. ClearEffects is
        /// called with true here, while every other caller in this class passes false.
        /// </summary>
        public Promises.Promise DisplayMovedPieceToBack(int pieceId)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
            blockInterface = true;
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ClearEffects(true);

            MonoBehaviourSingleton<SoundManager>.Instance.Play("Move");
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.MoveToBack(pieceId).Done(() =>
            {
                blockInterface = false;
                def.Resolve();
            });
            return def.Promise();
        }

        /// <summary>
        /// Plays the 7x7 bonus animation on playerId's board. The promise resolves when
        /// Piece7X7Animation finishes. The board's own "Enter" callback only shows price tags and
        /// does not gate the promise.
        /// </summary>
        public Promises.Promise DisplayEarned7x7Bonus(Guid playerId)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            // The toggler is turned off before the boards move, as InitGameScreen also does once
            // setup ends.
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7.GetComponent<InOutToggler>().enabled = false;

            blockInterface = true;

            var playernumber = 0;

            if (playerId == zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.PlayerTwoID)
            {
                playernumber = 1;
            }

            if (PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
            {
                MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomOut");
            }
            PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
            {
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowPriceTags();
            });
            // The bonus animation starts only after the other board has finished exiting.
            PlayerBoardManagers[(playernumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
            {

                PlayerBoardManagers[playernumber].Piece7X7Animation().Done(() =>
                {
                    blockInterface = false;
                    def.Resolve();
                });
            });

            return def.Promise();
        }

        /// <summary>
        /// Refreshes both HUDs including coins (nocoins = false) and hands over to the end-game
        /// screen. The promise resolves right away without waiting for that screen.
        /// </summary>
        public Promises.Promise DisplayEndGame(Guid winnerid, bool regularwin, bool surrender)
        {
            Promises.Deferred def = new Promises.Deferred();

            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

            if (game == null)
            {
                def.Resolve();
                return def.Promise();
            }

            UpdatePlayerHUD(game.Data.PlayerOneID, false, false);
            UpdatePlayerHUD(game.Data.PlayerTwoID, false, false);

            zfMonoBehaviourSingleton<EndGameScreenManager>.Instance.Init(winnerid, regularwin, surrender);

            def.Resolve();
            return def.Promise();
        }

        /// <summary>
        /// Menu and chat share the screen edge. Opening the menu sends the chat fully out. Closing
        /// it brings the chat back to "EnterOut" for online games only, since local games have no
        /// chat.
        /// </summary>
        public void ToggleMenu()
        {
            if (menuShown)
            {
                Menu.StartTransition("EnterOut");
                menuShown = false;
                if (!zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().IsLocal)
                {
                    Chat.StartTransition("EnterOut");
                    chatShown = false;
                }
            }
            else
            {
                Menu.StartTransition("Enter");
                menuShown = true;
                Chat.StartTransition("Exit");
                chatShown = false;
            }
        }

        /// <summary>
        /// Opening the chat stops the chat button's "Running" animation, hides the unread marker
        /// and tells GameChatManager the chat is shown. Closing it returns both panels to their
        /// "EnterOut" state.
        /// </summary>
        public void ToggleChat()
        {
            if (chatShown)
            {
                Chat.StartTransition("EnterOut");
                zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = false;
                chatShown = false;
                Menu.StartTransition("EnterOut");
                menuShown = false;
            }
            else
            {
                Chat.StartTransition("Enter");
                zfMonoBehaviourSingleton<GameChatManager>.Instance.ChatButton.GetComponent<Animator>().SetBool("Running", false);
                zfMonoBehaviourSingleton<GameChatManager>.Instance.AvailableCharMessageImage.gameObject.SetActive(false);
                zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = true;
                chatShown = true;
                Menu.StartTransition("Exit");
                menuShown = false;
            }
        }

        /// <summary>
        /// index is the HUD slot clicked. The click brings the board of the player shown in that
        /// slot forward and sends the other board out.
        /// </summary>
        public void PlayerMapClicked(int index)
        {
            if (InteractionState == InteractionState.PiecePlacing || blockInterface)
                return;

            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            MonoBehaviourSingleton<SoundManager>.Instance.Play("ZoomIn");

            // When PlayerOne is local or nobody is, slot and seat match. When only PlayerTwo is
            // local, slot 0 is PlayerTwo, so board 1 enters. If the local list holds neither seat,
            // nothing moves.
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) || game.LocalPlayers.Count == 0)
            {
                if (index == 0)
                {
                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter");
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                }
                else
                {
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter");
                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                }
            }
            else
            {
                if (game.LocalPlayers.Contains(game.Data.PlayerTwoID))
                {
                    if (index == 0)
                    {
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter");
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    }
                    else
                    {
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter");
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    }
                }
            }
        }

        /// <summary>
        /// Both menu buttons pause any replay first. They differ only in the flag passed to
        /// RequestBackToMenu.
        /// </summary>
        public void ToRunningGamesClicked()
        {
            zfMonoBehaviourSingleton<ReplayManager>.Instance.Pause();
            zfMonoBehaviourSingleton<MessageManager>.Instance.RequestBackToMenu(true);
        }

        public void ToMainMenuClicked()
        {
            zfMonoBehaviourSingleton<ReplayManager>.Instance.Pause();
            zfMonoBehaviourSingleton<MessageManager>.Instance.RequestBackToMenu(false);
        }

        /// <summary>
        /// While reloading, surrender is replaced by a plain return to the main menu. Otherwise the
        /// player is asked to confirm, and on "Yes" a surrender request is sent for one chosen
        /// local player.
        /// </summary>
        public void SurrenderClicked()
        {
            if (Reloading)
            {
                ToMainMenuClicked();
                return;
            }
            zfMonoBehaviourSingleton<YesNoActionPanelManager>.Instance.Init(ScriptLocalization.Get("Surrender Popup"), () =>
            {
                var playerToConfirm = Guid.Empty;
                var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();

                // In a local game without AI, both seats are local and the player on the move is
                // the one surrendering. With an AI opponent, the first local id is used. Online,
                // the first local id is used. With no local player, the request is not sent.
                if (game.IsLocal)
                {
                    // confirm that I surrender
                    if (game.AiPlayers.Count == 0)
                    {
                        playerToConfirm = game.Data.CurrentPlayer;
                    }
                    else // if I have a bot we just use one of my id's, doesn't matter
                    {
                        playerToConfirm = game.LocalPlayers[0];
                    }
                }
                else if (game.LocalPlayers.Count > 0)
                {
                    playerToConfirm = game.LocalPlayers[0];
                }
                else
                {
                    global::_GarvoVoLibs.Db.Log("Dont know who is surrendering");
                    return;
                }

                zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSurrenderAction(playerToConfirm, zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.CurrentGameGuid);
            }, () => { }, ScriptLocalization.Get("Yes"), ScriptLocalization.Get("No"));
        }

        /// <summary>
        /// Writes gameToSave as JSON through UnifiedIO to "/games/&lt;game id&gt;.gam". It does
        /// nothing without a game to save, without a current game, for online games, in the
        /// tutorial, or while reloading. The directory is created before the file is written.
        /// </summary>
        public void SaveLocalGame()
        {
            if (gameToSave == null ||
                zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.CurrentGameGuid == Guid.Empty ||
                !zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().IsLocal ||
                InTutorial || Reloading)
            {
                return;
            }
            var json = JsonHelper.Serialize(gameToSave);
            const string directory = "/games";

            Directory.Create(directory);

            File.WriteText(directory + "/" + gameToSave.Id + ".gam", json);
        }

        /// <summary>
        /// Saves a local non-tutorial game, then tears the screen down behind the "ToLoadingScreen"
        /// transition and reports back to the menu screen. The two branches differ only in the flag
        /// passed to FullyLoaded and in opening the running-games list afterwards.
        /// </summary>
        public void EndGame(bool toRunning)
        {
            if (gameToSave != null &&
                zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[gameToSave.Id].IsLocal && !InTutorial)
            {
                // The save must come before CurrentGameGuid is cleared just below, because
                // SaveLocalGame returns early when that guid is empty.
                SaveLocalGame();
            }

            Blocker.SetActive(false);

            zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide();
            zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.DisableAnims();
            zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.CurrentGameGuid = Guid.Empty;

            Menu.StartTransition("Exit");

            if (!toRunning)
            {
                MonoBehaviourSingleton<SoundManager>.Instance.StopPlayingGameMusic();
                // Boards, buttons, bonus markers and the 7x7 space all exit inside the transition
                // callback. The game object is then deactivated, so no part of this screen stays
                // visible under the menu.
                zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ToLoadingScreen", () =>
                {
                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.Clear();
                    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
                    {
                        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitSideBars", () =>
                        {
                            zfMonoBehaviourSingleton<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>.Instance.FullyLoaded(true);
                        });
                    });

                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[0].ExitAllButtons();
                    PlayerBoardManagers[1].ExitAllButtons();

                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                    Bonus7x7Transforms[0].StartTransition("Exit");
                    Bonus7x7Transforms[1].StartTransition("Exit");
                    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Exit");
                    gameObject.SetActive(false);
                });
            }
            else
            {
                MonoBehaviourSingleton<SoundManager>.Instance.StopPlayingGameMusic();
                zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ToLoadingScreen", () =>
                {
                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.Clear();
                    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
                    {
                        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitSideBars", () =>
                        {
                            zfMonoBehaviourSingleton<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>.Instance.FullyLoaded(false);
                            zfMonoBehaviourSingleton<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>.Instance.RunningClicked();
                        });
                    });

                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[0].ExitAllButtons();
                    PlayerBoardManagers[1].ExitAllButtons();

                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
                    Bonus7x7Transforms[0].StartTransition("Exit");
                    Bonus7x7Transforms[1].StartTransition("Exit");
                    zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Exit");
                    gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// This is a Unity callback on quit. SaveLocalGame makes its own checks, so only local,
        /// non-tutorial, non-reload games are written.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (gameToSave == null)
                return;
            SaveLocalGame();
        }

        /// <summary>
        /// Losing focus while a game is current triggers a save, covering platforms where the app
        /// can be suspended without a quit.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
            global::_GarvoVoLibs.Db.Log("Focus changed. Focusstatus: " + focusStatus);
            if (!focusStatus && zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.CurrentGameGuid != Guid.Empty)
            {
                SaveLocalGame();
            }
        }

        /// <summary>
        /// Shows the tutorial page for the current step and then advances the step, because
        /// TutorialStep++ passes the old value to Show. Within this class, step 0 is advanced by
        /// InitGameScreen, 7 by InteractionPlacePiece, 8, 9, 11, 15 and 16 by DisplayPlayerTurn,
        /// and 14 by DisplayPlayerMoved. Case 19 only hides and does not increment, so later calls
        /// keep hiding. Values above 19 do nothing.
        /// </summary>
        public void AdvanceTutorial()
        {
            switch (TutorialStep)
            {
                case 0:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, string.Empty);
                    break;
                case 1:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    break;
                case 2:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, string.Empty);
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowPointsExplenation();
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowButtonExplenation();
                    break;
                case 3:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowPointsExplenation();
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowButtonExplenation();
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowHolesExplenation();
                    break;
                case 4:
                    // The current tutorial page is hidden before step 4's page is shown.
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide();

                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, string.Empty);
                    break;
                case 5:
                    // Buying is unlocked at step 5, before DisplayPlayerTurn would normally enable
                    // it.
                    zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.EnablePurchaseDragging();
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, "TopRight");
                    break;
                case 6:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, false, "TopLeft");
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowBuyAnim();
                    break;
                case 7:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, false, "BottomLeft");
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowNextPiecesExplenation();
                    break;
                case 8:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, true, "BottomRight");
                    break;
                case 9:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    break;
                case 10:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, false, "TopLeft");
                    break;
                case 11:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, string.Empty);
                    break;
                case 12:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    break;
                case 13:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, false, "TopLeft");
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowUseAnim();
                    break;
                case 14:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, true, "BottomRight");
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowIncomeExplenation();
                    break;
                case 15:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, false, false, "TopLeft");
                    break;
                case 16:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowBonusExplenation();
                    break;
                case 17:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, false, string.Empty);
                    break;
                case 18:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Show(TutorialStep++, 19, true, true, string.Empty);
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.ShowMenuExplenation();
                    break;
                case 19:
                    zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide();
                    break;
            }
        }

        /// <summary>
        /// Opens the small profile of the player shown in HUD slot index, using the same
        /// slot-to-seat mapping as PlayerMapClicked. For games that are not local, it first loads
        /// the viewer's friend list to decide which friend buttons to show.
        /// </summary>
        public void SmallProfileClicked(int index)
        {
            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            var playerid = Guid.Empty;
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) || game.LocalPlayers.Count == 0)
            {
                if (index == 0)
                {
                    playerid = game.Data.PlayerOneID;
                }
                else
                {
                    playerid = game.Data.PlayerTwoID;
                }
            }
            else
            {
                if (index == 0)
                {
                    playerid = game.Data.PlayerTwoID;
                }
                else
                {
                    playerid = game.Data.PlayerOneID;
                }
            }

            var player = game.Data.Players[playerid];
            var isown = game.LocalPlayers.Contains(playerid);

            if (game.Data.MetaGameInfos.GameType != GameType.Local)
            {
                var myid = zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id;

                zfMonoBehaviourSingleton<ProfileRepo>.Instance.Friends(myid).Done(infos =>
                {
                    FriendInfo info;
                    infos.TryGetValue(player.Id, out info);
                    // The add-friend button appears for players not in the friend list, except
                    // oneself. Accept/reject appears for a listed friend whose AcceptedSelf is
                    // false. TryGetValue leaves info null when the player is missing.
                    var showfriendbutton = info == null && player.Id != zfMonoBehaviourSingleton<ProfileManagerBase>.Instance.myID;
                    var showAcceptRejectFriend = !showfriendbutton && info != null && !info.AcceptedSelf;
                    zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterSmallProfile", () =>
                    {
                        zfMonoBehaviourSingleton<SmallProfileManager>.Instance.Init(false, false, player.Id, player.Name, player.ImageUrl, isown, showfriendbutton, showAcceptRejectFriend);
                    });
                });
            }
            else
            {
                zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterSmallProfile", () =>
                {
                    // In local games, the profile is told whether this seat is an AI, and both
                    // friend options are off.
                    zfMonoBehaviourSingleton<SmallProfileManager>.Instance.Init(game.AiPlayers.Contains(playerid), true, player.Id, player.Name, player.ImageUrl, true, false, false);
                });
            }
        }

        /// <summary>
        /// Cancels a zoom-in: timeline, 7x7 space and any board in its "In" state return to
        /// "Enter". The static InOutToggler.moving flag keeps repeated clicks out until one GUI
        /// movement duration has passed. Price tags reappear after that delay.
        /// </summary>
        public void BlockerClicked()
        {
            if (InOutToggler.moving)
                return;
            InOutToggler.moving = true;
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Enter");
            zfMonoBehaviourSingleton<CenterTimelineManager>.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter");
            foreach (var board in PlayerBoardManagers)
            {
                var transformTweener = board.GetComponent<zfTransformTweener>();
                if (transformTweener.CurrentTransition != "In")
                    continue;
                transformTweener.StartTransition("Enter", null);
            }

            Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, () =>
            {
                InOutToggler.moving = false;
                zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.ShowPriceTags();
            });

            Blocker.SetActive(false);
            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.HideBlocker();
        }

        /// <summary>
        /// Wraps the circle's patch animation in a new promise. It does not check SkipAnimations.
        /// </summary>
        public Promises.Promise DoPatchAnimation()
        {
            Promises.Deferred def = new Promises.Deferred();

            zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.AnimatePatches().Done(() =>
            {
                def.Resolve();
            });

            return def.Promise();
        }

        /// <summary>
        /// Shows the button and time cost of the piece at pieceId on the current price tag and
        /// resolves when the tag has entered. Ids of 1000 or more and a missing game resolve at
        /// once, so AllPieces is never indexed with them.
        /// </summary>
        public Promises.Promise ShowPrice(int pieceId)
        {
            Promises.Deferred def = new Promises.Deferred();
            var game = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData();
            if (game == null || pieceId >= 1000)
            {
                def.Resolve();
                return def.Promise();
            }

            Debug.Log("Game: " + game);
            Debug.Log("Game.data: " + game.Data);
            Debug.Log("Game.data.Allpieces" + game.Data.AllPieces);
            var piece = game.Data.AllPieces[pieceId];
            zfMonoBehaviourSingleton<CurrentPriceTagManager>.Instance.Enter(piece.ButtonCost, piece.TimeCost).Done(() =>
            {
                def.Resolve();
            });

            return def.Promise();
        }
    }
}
