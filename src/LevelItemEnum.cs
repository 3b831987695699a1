/// <summary>
/// State of a level button on the map.
/// </summary>
public enum LevelItemEnum
{
    LOCK,
    PLAY,
    CLEAR
}
