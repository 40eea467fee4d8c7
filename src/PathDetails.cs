using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Rating of a candidate route: how many of its items other trains hold, the most holders on any
/// one item, the names of those trains and the switches taken in a row on one connector.
/// </summary>
public class PathDetails
{
    public PathSelectState path_state;
    public int total_subscription;
    public int max_subscriptions;
    public int track_changes;
    public List<string> trains = new List<string>();

    public void setMaxSubs(int subscriptions)
    {
        if (subscriptions > max_subscriptions)
            max_subscriptions = subscriptions;
    }

    public void makeDisticnt()
    {
        trains = trains.Distinct().ToList();
    }
}
