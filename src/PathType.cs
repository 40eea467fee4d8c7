using System.Collections.Generic;

/// <summary>
/// A route: the track items in travel order with the direction at each. The copy constructor
/// copies the lists, so each search branch owns its own route.
/// </summary>
public class PathType
{
    public List<TrackItem> path = new List<TrackItem>();
    public List<PathDirection> directions = new List<PathDirection>();
    public bool isFullyFound;
    public PathDetails path_details = new PathDetails();
    public List<TrackItem> stations = new List<TrackItem>();

    public PathType()
    {
    }

    public PathType(PathType other)
    {
        path = new List<TrackItem>(other.path);
        for (int i = 0; i < other.directions.Count; i++)
            directions.Add(new PathDirection(other.directions[i].direction, other.directions[i].isCrossed));
        isFullyFound = other.isFullyFound;
        path_details = other.path_details;
        stations = new List<TrackItem>(other.stations);
    }

    public void Add(TrackItem item, Direction direction)
    {
        path.Add(item);
        directions.Add(new PathDirection(direction));
    }

    /// <summary>
    /// Drops engine and compartment points, with their directions, so only track items remain.
    /// </summary>
    public void removeTrains()
    {
        for (int i = path.Count - 1; i >= 0; i--)
        {
            if (path[i].trackItemType == TrackItemType.Train || path[i].trackItemType == TrackItemType.Compartment)
            {
                path.RemoveAt(i);
                directions.RemoveAt(i);
            }
        }
    }
}
