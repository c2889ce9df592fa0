/// <summary>
/// The ways a game can be played; Career is the only one.
/// </summary>
public enum GameMode
{
    Career
}
