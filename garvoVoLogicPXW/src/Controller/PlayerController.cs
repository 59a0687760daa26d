/*
 * Builds a new player with a board from BoardController.CreateBoard, the given name and id, 5
 * starting buttons and a new PXWStatistics object. TimeIndex and any other fields are not set
 * here.
 */
using garvoVo.Logic.PXW.Model;
using System;

namespace garvoVo.Logic.PXW.Controller
{
    public static class PlayerController
    {
        public static PXWPlayer CreatePlayer(string name, Guid id)
        {
            var player = new PXWPlayer();
            player.Board = BoardController.CreateBoard();
            player.Id = id;
            player.Name = name;
            player.Buttons = 5;
            player.Stats = new PXWStatistics();
            return player;
        }
    }
}
