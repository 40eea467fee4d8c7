/// <summary>
/// Rating of a candidate route. TrainPathFinder.setPathState only raises it, so the order runs
/// from best to worst and no_way is last.
/// </summary>
public enum PathSelectState
{
    free, subscription, train, no_way
}
