/// <summary>
/// Texts shown in popups.
/// </summary>
public static class Language
{
    public static readonly string RESET_GAME = "Reset all progress?";
}
