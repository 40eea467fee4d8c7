/*
 * Collects platforms by a breadth-first walk: nodes and directions are parallel lists that grow
 * while the loop reads them, so each switch exit found becomes a later starting point. The visited
 * set stops any switch exit from being queued twice, which also ends loops in the network. Each
 * walk follows one track's track_items, which the track manager keeps sorted by position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the platforms reachable from a track item: it walks the item's track in the given
/// direction, branches across every switch that can be entered that way, and ends each branch at
/// the first platform of another station facing the same way. (Routes for trains are the work of
/// TrainPathFinder.)
/// </summary>
public class PathFinder : MonoBehaviour {

    public List<PlatformController> getAllPossibleStations(TrackItem start, Direction direction)
    {
        List<PlatformController> found = new List<PlatformController>();
        PlatformController own = start.GetComponent<PlatformController>();
        List<TrackItem> nodes = new List<TrackItem> { start };
        List<Direction> directions = new List<Direction> { direction };
        HashSet<TrackItem> visited = new HashSet<TrackItem> { start };
        // The bound is re-read on every pass, so exits appended further down are walked in this
        // same loop.
        for (int b = 0; b < nodes.Count; b++)
        {
            Direction dir = directions[b];
            TrackType tt = nodes[b].connected_track != null ? nodes[b].connected_track.GetComponent<TrackType>() : null;
            int i = tt != null ? tt.track_items.IndexOf(nodes[b]) : -1;
            // An item with no track, or one not yet listed on it, starts no walk.
            if (i < 0)
                continue;
            int step = dir == Direction.forward ? 1 : -1;
            // Starts one item past the node. Forward counts up the sorted list and backward counts
            // down, stopping at either end of the track.
            for (i += step; i >= 0 && i < tt.track_items.Count; i += step)
            {
                TrackItem item = tt.track_items[i];
                if (item.trackItemType == TrackItemType.station)
                {
                    PlatformController pc = item.GetComponent<PlatformController>();
                    if (pc != null && pc.direction == dir && (own == null || pc.station_id != own.station_id))
                    {
                        if (!found.Contains(pc))
                            found.Add(pc);
                        // This branch ends at the first platform that matches. Platforms of the
                        // start's own station, or ones facing the other way, are passed over.
                        break;
                    }
                }
                else if (item.trackItemType == TrackItemType.trackchange && item.transform.parent != null)
                {
                    ConnectingTrack ct = item.transform.parent.GetComponent<ConnectingTrack>();
                    if (ct == null || ct.connectedTrackItems == null || ct.connectedTrackItems.Length < 2)
                        continue;
                    // Which end of the connector this item is. Entering at end 0 leaves at end 1,
                    // and the reverse.
                    int end = ct.connectedTrackItems[0] == item ? 0 : (ct.connectedTrackItems[1] == item ? 1 : -1);
                    if (end < 0 || ct.directionCompatible[end] != dir)
                        continue;
                    TrackItem exit = ct.connectedTrackItems[1 - end];
                    if (exit != null && visited.Add(exit))
                    {
                        nodes.Add(exit);
                        // A swapped connector flips the direction used for the walk on the other
                        // track.
                        directions.Add(ct.isSwappedDirection ? (dir == Direction.forward ? Direction.backward : Direction.forward) : dir);
                    }
                }
            }
        }
        return found;
    }
}
