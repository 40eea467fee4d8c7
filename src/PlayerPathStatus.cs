/// <summary>
/// How the player keeps to the route: no route yet, on it, or after missing the station or a
/// red signal.
/// </summary>
public enum PlayerPathStatus
{
    no_path, in_path, station_missed, signal_missed
}
