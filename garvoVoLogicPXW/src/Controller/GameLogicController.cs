/*
 * Runs a two-player game in which each player's counter moves along a shared time track from 0 up
 * to EndTimeIndex. On a turn the player either advances past the opponent for buttons
 * (AdvanceAndEarn) or buys one of the first three entries of PiecesLeft (BuyPiece) and then places
 * it (PlacePiece). PieceToPlace is -1 when nothing is pending; otherwise it blocks both
 * AdvanceAndEarn and BuyPiece until PlacePiece clears it. Both paths move the counter through
 * MoveCounter, which pays income and grants bonus pieces for crossed track indexes, and then call
 * CheckPlayerChange, which passes the turn and scores the game once both counters sit at
 * EndTimeIndex.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.Model;

namespace garvoVo.Logic.PXW.Controller
{
  public class GameLogicController : IGameLogicController<PXWGame, PXWPlayer, PXWStatistics>
  {
    #region garvoVo

    /// <summary>
    /// Exactly two invitees are required; the first and last of SortedPlayerNamePairs become player
    /// one and player two, and their image URLs are then copied onto the created players by id.
    /// </summary>
    public PXWGame CreateNewGame(CustomGameDescription gd)
    {
      if (gd.Invitees.Count != 2)
        throw new Exception("you need 2 players for LHB");
      
      PlayerIdNamePic playerOne = gd.SortedPlayerNamePairs.First();
      PlayerIdNamePic playerTwo = gd.SortedPlayerNamePairs.Last();

      PXWGame newGame = CreateNewGame(gd.GameType, playerOne.Name, playerTwo.Name, playerOne.Id, playerTwo.Id, gd.GameId, gd.TurnTimeInMinutes);
      newGame.Players[playerOne.Id].ImageUrl = playerOne.ImageUrl;
      newGame.Players[playerTwo.Id].ImageUrl = playerTwo.ImageUrl;
      return newGame;
    }

    /// <summary>
    /// CreateNewGame already set a deadline at creation time, so this moves it to count from the
    /// actual start.
    /// </summary>
    public void StartGame(PXWGame game)
    {
      game.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + game.MetaGameInfos.TimeForTurn; 
    }

    #endregion

    #region Actions

    /// <summary>
    /// Income indexes sit every 6 spaces from 5 to 53, the last one equal to EndTimeIndex;
    /// bonus-piece indexes sit every 6 spaces from 26 to 50. PiecesLeft is created empty here and
    /// handed to PieceController.CreateAllPieces while AllPieces is built.
    /// </summary>
    public static PXWGame CreateNewGame(GameType gameType, string PlayerOneName, string PlayerTwoName, Guid playerOneId,
      Guid playerTwoId, Guid gameid, int turnTimeInMinutes)
    {
      PXWGame g = new PXWGame
      {
        CurrentPlayer = Guid.Empty,
        Id = gameid,
        MetaGameInfos = new MetaGameInfos
        {
          GameType = gameType,
          TimeForTurn = TimeSpan.FromMinutes(turnTimeInMinutes),
          GameStartDate = DateTime.UtcNow,
        },
        EndTimeIndex = 53,
        IncomeIndexes = new List<int> {5, 11, 17, 23, 29, 35, 41, 47, 53},
        BonusPieceIndexes = new List<int> {26, 32, 38, 44, 50},
        PieceToPlace = -1,
        Bonus7x7 = Guid.Empty,
        TurnSteps = new List<TurnStep>(),
        PiecesLeft = new List<int>(),
        Players = new Dictionary<Guid, PXWPlayer>()
      };
      g.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + g.MetaGameInfos.TimeForTurn;

      g.PlayerOneID = playerOneId;
      g.PlayerTwoID = playerTwoId;

      g.TurnSteps.Add(new TurnStep());
      g.AllPieces = PieceController.CreateAllPieces(g.PiecesLeft);

      PXWPlayer player1 = PlayerController.CreatePlayer(PlayerOneName, playerOneId);
      g.Players.Add(player1.Id, player1);
      PXWPlayer player2 = PlayerController.CreatePlayer(PlayerTwoName, playerTwoId);
      g.Players.Add(player2.Id, player2);


      // CurrentPlayer stays Guid.Empty until both players exist; player one always moves first.
      g.CurrentPlayer = player1.Id;
      g.StartSeed = new Random().Next();

      return g;
    }

    /// <summary>
    /// Moves the current player to one space past the opponent, capped at EndTimeIndex, and pays
    /// one button per space. Example: player at 10, opponent at 14 gives a new index of 15 and
    /// amount 5, so 5 buttons plus any income indexes crossed between 11 and 15.
    /// </summary>
    public static void AdvanceAndEarn(PXWGame game, Guid playerID, IPXWMessageManager messageManager, IPXWAchievementManager achievementManager)
    {
      if (playerID != game.CurrentPlayer) throw new Exception("Wrong Player");
      if (game.PieceToPlace != -1) throw new Exception("Expecting piece placement");

      PXWPlayer player = game.Players[playerID];
      int playerOldPos = player.TimeIndex;

      int opponentCounter = (from p in game.Players
                             where p.Key != playerID
                             select p.Value.TimeIndex).First();

      int playerNewTimeIndex = opponentCounter + 1;

      if (playerNewTimeIndex > game.EndTimeIndex) playerNewTimeIndex = game.EndTimeIndex;

      int amount = playerNewTimeIndex - playerOldPos;

      // MoveCounter reads player.TimeIndex as its starting point, so the counter must still hold
      // the old position here and is only updated afterwards.
      MoveCounter(game, playerID, amount, messageManager, achievementManager);
      player.TimeIndex = playerNewTimeIndex;
      player.Buttons += amount;     // income is 1 button per space
      messageManager.DisplayButtonIncome(playerID, amount, -1);

      // A bonus piece earned in MoveCounter leaves PieceToPlace at 1000 or more, so the turn is
      // not checked until that piece is placed.
      if (game.PieceToPlace > -1)
        messageManager.InteractionPlacePiece(playerID, game.PieceToPlace, true);
      else
        CheckPlayerChange(game, messageManager);
    }

    /// <summary>
    /// Walks every index after the current one up to and including current plus amount. Income
    /// indexes pay the player's ButtonIncome. A bonus index only counts when it lies beyond the
    /// opponent's counter, meaning this player crosses it first. Notifications are queued so that
    /// DisplayPlayerMoved is sent before them.
    /// </summary>
    private static void MoveCounter(PXWGame game, Guid playerID, int amount, IPXWMessageManager messageManager, IPXWAchievementManager achievementManager)
    {
      PXWPlayer player = game.Players[playerID];
      var playerOldTimeIdx = player.TimeIndex;
      var playerNewTimeIdx = player.TimeIndex + amount;

      int bonuspiece = -1;
      var actions = new List<Action>();

      for (int i = playerOldTimeIdx + 1; i <= playerNewTimeIdx; i++)
      {
        if (game.IncomeIndexes.Contains(i))
        {
          if (player.ButtonIncome > 9 && achievementManager != null)
            achievementManager.UnlockVeryPretty(playerID);

          player.Buttons += player.ButtonIncome;
          // The for loop variable is shared across iterations, so it is copied to give each queued
          // lambda its own value.
          int index = i;
          actions.Add(() => messageManager.DisplayButtonIncome(playerID, player.ButtonIncome, game.IncomeIndexes.IndexOf(index)));
        }

        if (game.BonusPieceIndexes.Contains(i))
        {
          if (i > (from p in game.Players
                   where p.Key != playerID
                   select p.Value.TimeIndex).First())
          {
            bonuspiece = game.BonusPieceIndexes.IndexOf(i);
            int earnedBonusPiece = bonuspiece;
            // Bonus piece ids are 1000 plus the position in BonusPieceIndexes; crossing index 32
            // gives 1001.
            actions.Add(() => messageManager.DisplayEarnedBonusPiece(playerID, earnedBonusPiece + 1000));
          }
        }
      }

      Guid opponent = game.PlayerOneID;
      if (opponent == playerID)
        opponent = game.PlayerTwoID;
      // Landing exactly on the opponent's index unlocks the taunt achievement.
      if (game.Players[opponent].TimeIndex == playerNewTimeIdx && achievementManager != null)
      {
        achievementManager.UnlockTaunt(playerID);
      }
      messageManager.DisplayPlayerMoved(playerID, playerNewTimeIdx);
      foreach (Action action in actions)
      {
        action();
      }

      if (bonuspiece != -1)
      {
        game.PieceToPlace = bonuspiece + 1000;
      }
    }

    /// <summary>
    /// The piece must be among the first three in PiecesLeft and affordable. Each piece in front of
    /// it is rotated to the back, one at a time, so the bought piece ends up first. Example: buying
    /// 2 from [4,9,2,7] gives [9,2,7,4], then [2,7,4,9], and removing 2 leaves [7,4,9].
    /// </summary>
    public static void BuyPiece(PXWGame game, Guid playerID, int pieceID, IPXWMessageManager messageManager)
    {
      if (playerID != game.CurrentPlayer) throw new Exception("Wrong Player");

      PXWPlayer player = game.Players[playerID];

      if (!game.PiecesLeft.Contains(pieceID)) throw new Exception("Piece not available");
      if (game.PiecesLeft.IndexOf(pieceID) > 2) throw new Exception("Piece unreachable");
      if (game.AllPieces[pieceID].ButtonCost > player.Buttons) throw new Exception("Not enough buttons to afford piece");
      if (game.PieceToPlace != -1) throw new Exception("Expecting Piece placement");

      Piece piece = game.AllPieces[pieceID];
      int index = game.PiecesLeft.IndexOf(pieceID);
      for (int i = index; i > 0; i--)
      {
        int item = game.PiecesLeft[0];
        game.PiecesLeft.Remove(item);
        game.PiecesLeft.Add(item);
        messageManager.DisplayMovedPieceToBack(item);

      }
      game.PiecesLeft.Remove(pieceID);
      player.Buttons -= piece.ButtonCost;
      messageManager.DisplayButtonExpense(playerID, piece.ButtonCost);

      // The piece becomes the only one PlacePiece will accept; the buyer's counter moves later, in
      // PlacePiece.
      game.PieceToPlace = pieceID;
      messageManager.InteractionPlacePiece(playerID, pieceID, true);


    }

    /// <summary>
    /// Orientation counts clockwise quarter turns from the reset position, and flipping is applied
    /// after the turns. After the board placement, the piece's ButtonGain raises income and its
    /// TimeCost advances the counter, capped at EndTimeIndex.
    /// </summary>
    public static void PlacePiece(PXWGame game, Guid playerID, int pieceID, int orientation, bool flipped,
      Coordinate coordinate, IPXWMessageManager messageManager, IPXWAchievementManager achievementManager)
    {
      if (playerID != game.CurrentPlayer) throw new Exception("Wrong Player");
      PXWPlayer player = game.Players[playerID];

      if (game.PieceToPlace != pieceID) throw new Exception("Not expecting placement of " + pieceID + " but of " + game.PieceToPlace);

      Piece piece = game.AllPieces[pieceID];

      PieceController.ResetOrientation(piece);
      for (int i = 0; i < orientation; i++)
        PieceController.TurnClockwise(piece);
      if (flipped)
        PieceController.Flip(piece);

      BoardController.PlacePiece(game, playerID, piece, coordinate, false, messageManager, achievementManager);

      // This must be cleared before MoveCounter runs, since MoveCounter may set a new bonus piece
      // here that would otherwise be wiped.
      game.PieceToPlace = -1;
      player.ButtonIncome += piece.ButtonGain;     
      int playerOldPos = player.TimeIndex;
      int playerNewPos = playerOldPos + piece.TimeCost;
      if (playerNewPos > game.EndTimeIndex) playerNewPos = game.EndTimeIndex;

      var amount = playerNewPos - playerOldPos;
      // A zero move is skipped, because MoveCounter would only send a move notice with nothing
      // crossed.
      if (amount != 0)
        MoveCounter(game, playerID, playerNewPos - playerOldPos, messageManager, achievementManager);

      player.TimeIndex = playerNewPos;

      if (game.PieceToPlace > -1)
        messageManager.InteractionPlacePiece(playerID, game.PieceToPlace, true);
      else
        CheckPlayerChange(game, messageManager);
    }

    /// <summary>
    /// Returns true only when this call ended the game. The turn passes only when the opponent is
    /// strictly behind; if the counters are level, the current player moves again.
    /// </summary>
    public static bool CheckPlayerChange(PXWGame game, IPXWMessageManager messageManager)
    {
      bool gameEnded = false;
      if (game.PieceToPlace != -1) return false; //we are waiting for the player to place a piece

      PXWPlayer player = game.Players[game.CurrentPlayer];

      PXWPlayer opponent = (from p in game.Players
                            where p.Key != game.CurrentPlayer
                            select p.Value).First();

      if (opponent.TimeIndex < player.TimeIndex)
      {
        // new Turn for him
        game.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + game.MetaGameInfos.TimeForTurn;

        game.CurrentPlayer = opponent.Id;
      }

      game.PieceToPlace = -1;

      // The game ends only when both counters are at EndTimeIndex; one player reaching the end
      // just leaves the other to catch up.
      if (player.TimeIndex == game.EndTimeIndex && opponent.TimeIndex == game.EndTimeIndex) //end reached by both
      {
        gameEnded = true;
        DoEndGame(game, messageManager);
      }
      else
      {
        messageManager.DisplayPlayerTurn(game.CurrentPlayer);
      }

      return gameEnded;
    }

    /// <summary>
    /// For each player, Score is buttons plus 2 per filled board field, and ClassicScore is buttons
    /// minus 2 per empty field; holding Bonus7x7 adds 7 to both. Example: 20 buttons, the bonus and
    /// 30 filled fields give a Score of 87. Only Score decides the winner.
    /// </summary>
    private static void DoEndGame(PXWGame game, IPXWMessageManager messageManager)
    {


      foreach (PXWPlayer player in game.Players.Values)
      {
        int playerScore = player.Buttons;
        int playerClassicScore = playerScore;

        if (game.Bonus7x7 == player.Id)
        {
          playerScore += 7;
          playerClassicScore += 7;
          player.Stats.BonusScore = 7;
        }

        for (int x = 0; x < BoardController.BOARDLENGTH; x++)
        {
          for (int y = 0; y < BoardController.BOARDLENGTH; y++)
          {
            if (player.Board.Fields[x, y].PieceID != 0)
            {
              player.Stats.PatchScore += 2;
              playerScore += 2;
            }
            else
            {
              player.Stats.Holes++;
              player.Stats.HoleScore -= 2;
              playerClassicScore -= 2;
            }
          }
        }

        player.Score = playerScore;
        player.ClassicScore = playerClassicScore;
      }

      PXWPlayer p1 = game.Players[game.PlayerOneID];
      PXWPlayer p2 = game.Players[game.PlayerTwoID];
      Guid winner = Guid.Empty;

      if (p1.Score > p2.Score)
      {
        winner = p1.Id;
      }
      else if (p2.Score > p1.Score)
      {
        winner = p2.Id;
      }
      else
      {
        // On a tie the winner is the player who is not CurrentPlayer.
        winner = game.Players.Keys.First(g => g != game.CurrentPlayer); //current player pressed last bUtton
      }


      game.MetaGameInfos.GameEnded = true;
      game.MetaGameInfos.WinnerId = winner;
      game.MetaGameInfos.GameEndDate = DateTime.UtcNow;
      messageManager.DisplayEndGame(winner, true, false);

    }

    /// <summary>
    /// The winner is the player whose id differs from surrenderId. DisplayEndGame gets true as its
    /// third argument here, whereas DoEndGame and the due-time path pass false.
    /// </summary>
    public static void Surrender(PXWGame game, Guid surrenderId, IPXWMessageManager messageManager)
    {
      PXWPlayer winner = game.Players.Values.FirstOrDefault(player => player.Id != surrenderId);

      game.WinnerID = winner.Id;
      game.MetaGameInfos.WinnerId = winner.Id;
      game.MetaGameInfos.GameEnded = true;
      game.MetaGameInfos.GameEndDate = DateTime.UtcNow;
      messageManager.DisplayEndGame(winner.Id, true, true);
    }

    /// <summary>
    /// Restores players, current player, pieces left and the 7x7 bonus holder from the single
    /// stored snapshot, then drops the snapshot, so only one step can be undone. MetaGameInfos and
    /// AllPieces are left as they are. Returns whether the turn holder changed. With no snapshot,
    /// only the pending placement is cleared.
    /// </summary>
    public static bool SetGameToPreviousState(PXWGame game)
    {
      bool wasPlayerChange;
      if (game.PreviousState == null)
      {
        game.PieceToPlace = -1;
        return false;
      }
      else
      {
        wasPlayerChange = game.CurrentPlayer != game.PreviousState.CurrentPlayer;

        PXWGame prevState = game.PreviousState;

        game.Players = prevState.Players;
        game.CurrentPlayer = prevState.CurrentPlayer;
        game.PiecesLeft = prevState.PiecesLeft;
        game.Bonus7x7 = prevState.Bonus7x7;

        game.PreviousState = null;
        game.PieceToPlace = -1;
      }
      return wasPlayerChange;
    }

    /// <summary>
    /// The winner is supplied by the caller and no scores are computed; unlike DoEndGame, this also
    /// sets game.WinnerID.
    /// </summary>
    public static void EndGameBecauseOfDueTime(PXWGame game, Guid winner, IPXWMessageManager messageManager)
    {
      game.WinnerID = winner;
      game.MetaGameInfos.GameEnded = true;
      game.MetaGameInfos.WinnerId = winner;
      game.MetaGameInfos.GameEndDate = DateTime.UtcNow;
      messageManager.DisplayEndGame(winner, false, false);
    }

    #endregion
  }
}
