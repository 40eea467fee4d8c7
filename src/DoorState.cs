/// <summary>
/// State of the player's train doors.
/// </summary>
public enum DoorState
{
    close, open
}
