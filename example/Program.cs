/*
 * Runs one complete game with the AI controlling both seats and prints what the screen shows along
 * the way. Main first builds and settles the scene and, in online mode, can point the hub runner
 * at another server URL. It then clicks a menu button to start the game and steps the engine frame
 * by frame. After each frame, ScreenWatch compares the turn marker, HUD texts and piece parents
 * with what it last printed. The run stops when the end-screen panel becomes active or FrameCap
 * frames pass, and the exit code is 0 only if the game ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the client on the engine stand-in and lets the AI play one whole game through the game's menu,
    /// printing what the screen shows. "online [url]" plays it through the game-server stand-in instead.
    /// </summary>
    internal static class Program
    {
        /// <summary>Frames after which a game that has not ended counts as stuck (about 55 minutes of game time).</summary>
        private const int FrameCap = 200000;

        private static int Main(string[] args)
        {
            // Standard output shows the screen; the engine's log (Debug.Log) goes to standard error.
            var screen = Console.Out;
            // The original writer is kept in screen, so everything later written through Console
            // goes to standard error while screen still writes to standard output.
            Console.SetOut(Console.Error);
            bool online = args.Length > 0 && args[0] == "online";
            if (online && args.Length > 1)
            {
                // The second argument is read only when the first is "online"; otherwise the
                // runner's existing URL stays.
                garvoVoSignalRHubRunner.ServerUrl = args[1];
            }

            var scene = PlaceholderScene.Build();
            scene.Settle();
            scene.AI.AlwaysAI = true;
            if (online)
            {
                screen.WriteLine("Online game through " + garvoVoSignalRHubRunner.ServerUrl + ", the AI plays both seats");
                scene.Menu.OpponentId = Guid.NewGuid().ToString();
                scene.Click("OnlineGameClicked");
            }
            else
            {
                screen.WriteLine("Game against the computer, the AI plays both seats");
                scene.Click("AIGameClicked");
            }

            var watch = new ScreenWatch(scene, screen);
            int frame = 0;
            // The end-screen check comes first, so a finished game takes no extra step. The
            // post-increment allows frame values 0 to 199999, which is exactly FrameCap steps.
            while (!scene.EndScreen.Panel.activeSelf && frame++ < FrameCap)
            {
                EngineHost.Step();
                watch.Look();
                if (online)
                {
                    Thread.Sleep(1);
                }
            }

            // Checking the panel again tells a finished game apart from one that hit the frame
            // cap.
            bool ended = scene.EndScreen.Panel.activeSelf;
            if (ended)
            {
                screen.WriteLine("End screen: " + scene.EndScreen.WinnerText.text + " " + scene.EndScreen.EndReasonText.text);
                screen.WriteLine("  " + scene.EndScreen.PlayerOneScoreText.text);
                screen.WriteLine("  " + scene.EndScreen.PlayerTwoScoreText.text);
            }
            else
            {
                screen.WriteLine("The game did not end within " + FrameCap + " frames.");
            }

            screen.WriteLine(string.Format("{0} frames, {1:0} s of game time", Time.frameCount, Time.time));
            EngineHost.SendApplicationQuit();
            return ended ? 0 : 1;
        }

        /// <summary>Prints what changed on the screen since the last look: the turn marker, the HUDs, pieces landing on
        /// a board cell.</summary>
        private class ScreenWatch
        {
            private readonly PlaceholderScene scene;
            private readonly TextWriter screen;
            private readonly string[] hudLines = new string[2];
            private readonly HashSet<GameObject> landed = new HashSet<GameObject>();
            /// <summary>
            /// -1 matches neither seat, so the first active marker is always printed.
            /// </summary>
            private int marker = -1;

            public ScreenWatch(PlaceholderScene scene, TextWriter screen)
            {
                this.scene = scene;
                this.screen = screen;
            }

            public void Look()
            {
                for (int i = 0; i < 2; i++)
                {
                    var hud = this.scene.Huds[i];
                    // A marker that stays on for many frames prints once, and a message appears
                    // again only when it moves to the other seat.
                    if (hud.MarkerAnimator.GetBool("Play") && this.marker != i)
                    {
                        this.marker = i;
                        this.screen.WriteLine("Turn: " + hud.NameText.text);
                    }

                    var line = string.Format("{0}: {1} buttons, income {2}, time {3}", hud.NameText.text, hud.ButtonsText.text, hud.IncomeText.text, hud.TimeText.text);
                    // HUDs whose name is still empty are skipped, and a line prints only when some
                    // value differs from the last printed one.
                    if (hud.NameText.text.Length > 0 && line != this.hudLines[i])
                    {
                        this.hudLines[i] = line;
                        this.screen.WriteLine("  HUD " + line);
                    }
                }

                foreach (var piece in this.scene.Circle.PuzzlePieces.Values)
                {
                    var cell = piece.transform.parent == null ? null : piece.transform.parent.GetComponent<BoardPieceCollider>();
                    // HashSet.Add returns false for a piece already recorded, so each piece is
                    // reported only on its first landing, even if it later moves to another cell.
                    if (cell != null && this.landed.Add(piece))
                    {
                        int board = Array.IndexOf(this.scene.Boards, cell.transform.parent.GetComponent<PlayerBoardManager>());
                        // The zero-based board index is printed plus one, so Boards[0] appears as
                        // "Board 1".
                        this.screen.WriteLine(string.Format("  Board {0}: piece {1} lands on cell ({2}, {3})", board + 1, piece.name, cell.X, cell.Y));
                    }
                }
            }
        }
    }
}
