/// <summary>
/// Kind of a track item. The first four values are also the slots of TrainController.track_item
/// and of the HUD distances (PlayerTrainManager casts the slot index), so their numbers are fixed.
/// </summary>
public enum TrackItemType
{
    trackchange = 0, speedlimit = 1, station = 2, Signal = 3, Train, Compartment
}
