/// <summary>
/// Travel direction along a track: forward runs towards higher spline distances. The value is the
/// index into TrackItem.adjacent_track_items, so forward is 0 and backward 1.
/// </summary>
public enum Direction
{
    forward = 0, backward = 1
}
