using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on each main track spline. track_items holds the items on the track ordered by
/// track_position; TrackManager keeps the order and the neighbour links.
/// </summary>
public class TrackType : MonoBehaviour {

    public List<TrackItem> track_items = new List<TrackItem>();
}
