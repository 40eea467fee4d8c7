/// <summary>
/// Whether the player's train is moving (PlayerTrainManager.state).
/// </summary>
public enum PlayerState
{
    stopping, running
}
