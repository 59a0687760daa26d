/// <summary>
/// The screen the top panel shows: the main menu or a game.
/// </summary>
public enum GameState
{
    MainMenu,
    InGame
}
