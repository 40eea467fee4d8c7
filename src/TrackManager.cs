using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Registry of the track scene: the main tracks, their items in position order and the platforms.
/// It answers which platform of a station leads to another station and releases a train's
/// reservations.
/// </summary>
public class TrackManager : MonoBehaviour {

    public List<TrackType> tracks = new List<TrackType>();
    public List<PlatformController> platforms = new List<PlatformController>();

    /// <summary>
    /// True once every platform in the scene has registered and found its reachable platforms.
    /// </summary>
    public bool checkIfAllPlatformsInitialized()
    {
        PlatformController[] all = FindObjectsOfType<PlatformController>();
        for (int i = 0; i < all.Length; i++)
        {
            if (!all[i].IsPossible)
                return false;
        }
        return true;
    }

    public void calculateTargetsForAllPlatforms()
    {
        for (int i = 0; i < platforms.Count; i++)
            platforms[i].calculatePossibleTargets();
    }

    /// <summary>
    /// A platform of station from that takes this kind of train, leads to station to and has no
    /// train standing at it and no route holding it either way round (a new train is placed
    /// there). Null when there is none.
    /// </summary>
    public TrackItem getStation(int from, int to, PlatformType type)
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            PlatformController pc = platforms[i];
            if (pc.station_id != from || !pc.possible_targets_ids.Contains(to) || (pc.platformType != type && pc.platformType != PlatformType.both))
                continue;
            if (!isOccupied(pc.GetComponent<TrackItem>()))
                return pc.GetComponent<TrackItem>();
        }
        return null;
    }

    /// <summary>
    /// The platform with this id at station from that leads to station to (the same platform may
    /// exist once per direction).
    /// </summary>
    public TrackItem getStation(int from, int to, int platformId)
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            if (platforms[i].station_id == from && platforms[i].platform_id == platformId && platforms[i].possible_targets_ids.Contains(to))
                return platforms[i].GetComponent<TrackItem>();
        }
        return null;
    }

    private bool isOccupied(TrackItem station)
    {
        TrackType tt = station.connected_track != null ? station.connected_track.GetComponent<TrackType>() : null;
        if (tt == null)
            return false;
        for (int i = 0; i < tt.track_items.Count; i++)
        {
            TrackItem t = tt.track_items[i];
            if ((t.trackItemType == TrackItemType.Train || t.trackItemType == TrackItemType.Compartment || (t.trackItemType == TrackItemType.station && t.getSubscribedNumber() > 0)) && Mathf.Abs(t.track_position - station.track_position) < 100f)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Re-checks every train but the one given (null: all): a train holding its whole route
    /// repaints its signals at once, any other train searches (or re-ranks its candidates) again.
    /// </summary>
    public void refreshAllTrains(TrainController except)
    {
        TrainPathFinder[] all = FindObjectsOfType<TrainPathFinder>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].trainController == null || all[i].trainController == except)
                continue;
            if (all[i].selected_path == null || all[i].state != PathFinderState.full_path)
            {
                all[i].StartCoroutine(all[i].findAllPaths());
                continue;
            }
            try
            {
                all[i].refreshPath();
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Puts the item into its track's list by track_position and relinks the neighbours. An item
    /// already listed is moved.
    /// </summary>
    public void AddTrackItem(TrackItem item)
    {
        removeTrackItem(item);
        TrackType tt = item.connected_track != null ? item.connected_track.GetComponent<TrackType>() : null;
        if (tt == null)
            return;
        List<TrackItem> list = tt.track_items;
        int i = 0;
        while (i < list.Count && list[i].track_position <= item.track_position)
            i++;
        list.Insert(i, item);
        link(list, i - 1);
        link(list, i);
        link(list, i + 1);
    }

    public void removeTrackItem(TrackItem item)
    {
        TrackType tt = item.connected_track != null ? item.connected_track.GetComponent<TrackType>() : null;
        int i = tt != null ? tt.track_items.IndexOf(item) : -1;
        if (i >= 0)
        {
            tt.track_items.RemoveAt(i);
            link(tt.track_items, i - 1);
            link(tt.track_items, i);
        }
        item.adjacent_track_items[0] = null;
        item.adjacent_track_items[1] = null;
    }

    private void link(List<TrackItem> list, int i)
    {
        if (i < 0 || i >= list.Count)
            return;
        list[i].adjacent_track_items[(int)Direction.forward] = i + 1 < list.Count ? list[i + 1] : null;
        list[i].adjacent_track_items[(int)Direction.backward] = i > 0 ? list[i - 1] : null;
    }

    /// <summary>
    /// Takes the train off every station, signal and switch it holds and clears its route, so its
    /// next search starts afresh from the train.
    /// </summary>
    public void unsubscribeAll(TrainController train)
    {
        TrackItem me = train.GetComponent<TrackItem>();
        for (int t = 0; t < tracks.Count; t++)
        {
            if (tracks[t] == null)
                continue;
            for (int i = 0; i < tracks[t].track_items.Count; i++)
            {
                if (tracks[t].track_items[i].getSubscribedNumber() > 0)
                    tracks[t].track_items[i].removeSubscription(me, null);
            }
        }
        TrainPathFinder pf = train.pathFinder;
        if (pf != null)
        {
            pf.selected_path = null;
            pf.state = PathFinderState.no_path;
            pf.train_state = PathFinderStatus.no_path;
            pf.isPossibilitiesFound = false;
        }
    }
}
