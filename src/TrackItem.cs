using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Anything on a track: a switch end ("CPnnn" of a ConnectingTrack), speed limit, platform,
/// signal, engine point or compartment point. Its track and position come from its SplineAlign
/// (or SplineWalkerDistance) and it registers with the track manager, which links the
/// neighbours: adjacent_track_items[0] is the next item forward, [1] the next backward.
/// Trains reserve stations and signals here; a switch end hands reservations to its connector.
/// </summary>
public class TrackItem : MonoBehaviour {

    public TrackItemType trackItemType;
    public float track_position;
    [System.NonSerialized]
    public CurvySpline connected_track;
    public TrackItem[] adjacent_track_items = new TrackItem[2];

    private List<TrackItem> subscribers;

    void Awake()
    {
        subscribers = new List<TrackItem>();
    }

    IEnumerator Start()
    {
        while (GameController.trackManager == null)
            yield return null;
        if (connected_track == null)
        {
            SplineAlign align = GetComponent<SplineAlign>();
            SplineWalkerDistance walker = GetComponent<SplineWalkerDistance>();
            if (align != null)
            {
                connected_track = align.Spline;
                track_position = align.Distance;
            }
            else if (walker != null)
            {
                connected_track = walker.Spline;
                track_position = walker.InitialDistance;
            }
        }
        if (connected_track != null)
            GameController.trackManager.AddTrackItem(this);
    }

    /// <summary>
    /// The connector of a switch end; null for every other item.
    /// </summary>
    private ConnectingTrack connector()
    {
        if (trackItemType != TrackItemType.trackchange || transform.parent == null)
            return null;
        return transform.parent.GetComponent<ConnectingTrack>();
    }

    /// <summary>
    /// Queues the train on this item. For a switch end, next is the route item after it, which
    /// tells the connector which way to set the switch.
    /// </summary>
    public void subscribe(TrackItem train, TrackItem next)
    {
        ConnectingTrack ct = connector();
        if (ct != null)
            ct.Subscribe(this, next, train);
        else if (!subscribers.Contains(train))
            subscribers.Add(train);
    }

    public int getSubscribedNumber()
    {
        ConnectingTrack ct = connector();
        return ct != null ? ct.subscription.Count : subscribers.Count;
    }

    public TrackItem getSubscribedItem(int id)
    {
        ConnectingTrack ct = connector();
        if (ct != null)
            return ct.getSubscribedItem(id);
        return id >= 0 && id < subscribers.Count ? subscribers[id] : null;
    }

    public void removeSubscription(TrackItem train, TrackItem next)
    {
        ConnectingTrack ct = connector();
        if (ct != null)
            ct.removeSubscription(train, next);
        else
            subscribers.Remove(train);
    }

    /// <summary>
    /// The train this engine or compartment point belongs to; null for other items.
    /// </summary>
    public TrainController getTrainController()
    {
        if (trackItemType == TrackItemType.Train)
            return GetComponent<TrainController>();
        if (trackItemType == TrackItemType.Compartment && transform.parent != null)
            return transform.parent.GetComponentInChildren<TrainController>();
        return null;
    }
}
