/// <summary>
/// How much of the route to the target a train holds: none, up to a platform on the way, or all.
/// </summary>
public enum PathFinderState
{
    no_path, half_path, full_path
}
