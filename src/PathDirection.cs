/// <summary>
/// One entry of PathType.directions, index-aligned with PathType.path: the direction the train
/// travels at that item and whether its engine has passed the item already.
/// </summary>
public class PathDirection
{
    public Direction direction;
    public bool isCrossed;

    public PathDirection(Direction _direction, bool _isCrossed = false)
    {
        direction = _direction;
        isCrossed = _isCrossed;
    }
}
