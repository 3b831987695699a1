/// <summary>
/// Game states for GameContext.SetGameState; NORMAL is the menu state.
/// </summary>
public static class GameState
{
    public const int NORMAL = GameContext.MENU_GAME;
}
