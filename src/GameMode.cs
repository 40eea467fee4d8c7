/// <summary>
/// Mode of the current drive, kept in Game.gamemode.
/// </summary>
public enum GameMode
{
    playnow, career_mode, express_mode, custom_mode
}
