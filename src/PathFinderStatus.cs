/// <summary>
/// What a train's route search reports about the train (TrainPathFinder.train_state).
/// </summary>
public enum PathFinderStatus
{
    no_path, running, train_stop, subscription_stop, track_change_stop
}
