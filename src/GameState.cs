/// <summary>
/// The game's stage, read by Scene.Status: menu, in play or over.
/// </summary>
public enum GameState
{
    MainMenu,
    InGame,
    GameOver
}
