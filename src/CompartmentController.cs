using UnityEngine;

/// <summary>
/// A coach's walking point behind the engine. connected_items[1] is the next point back; the
/// engine's TrainController moves it and keeps current_position and direction up to date.
/// </summary>
public class CompartmentController : MonoBehaviour {

    public TrackItem[] connected_items = new TrackItem[2];
    public Direction direction;
    public float current_position;
    public CoachModel coachmodeltype;
}
