/// <summary>
/// Whether a train's route was re-checked in the current refresh period.
/// </summary>
public enum RefreshState
{
    recently_refreshed, not_refreshed
}
