/// <summary>
/// Whether the drive is still going on or has ended.
/// </summary>
public enum GameState
{
    playing, gameover
}
