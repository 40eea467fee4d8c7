using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves a train along the tracks. Each MyUpdate walks the engine point and every coupled
/// compartment point |current_speed| * deltaTime along its spline (the other way while isReverse),
/// onto a ConnectingTrack where a facing switch is set to turn and off it at the far end; the cars
/// behind take the switches the leading car took. Afterwards track_item/is_item_exist hold the
/// nearest switch, speed limit, station (facing the travel) and signal ahead, slot = TrackItemType,
/// and every item the engine passed is reported to the path finder.
/// </summary>
public class TrainController : MonoBehaviour {

    public delegate void TrainControllerDelegate(TrackItem _item);
    public event TrainControllerDelegate trainSignalCrossed;

    public TrackItem[] connected_items = new TrackItem[2];
    public Direction direction;
    public PlatformType platformType;
    public TrainType trainType;
    public int target_station = -1;
    public bool isPlayer;
    public bool isReverse;
    public bool isLog;
    public bool is_connecting_spline;
    public float current_speed;
    public float current_position;
    [System.NonSerialized]
    public CurvySpline current_track;
    [System.NonSerialized]
    public TrainPathFinder pathFinder;
    [System.NonSerialized]
    public SplineWalkerDistance mysplinewalkerdistance;
    public bool[] is_item_exist = new bool[4];
    public TrackItem[] track_item = new TrackItem[4];

    /// <summary>
    /// One walking point of the train; conn is the connector it runs on, entered at end entry.
    /// </summary>
    private class Car
    {
        public TrackItem item;
        public SplineWalkerDistance walker;
        public CompartmentController compartment;
        public CurvySpline track;
        public float pos, written;
        public ConnectingTrack conn;
        public int entry;
        public bool entryReverse;
    }

    private List<Car> cars;
    private Dictionary<TrackItem, bool> switchTaken;

    void Awake()
    {
        pathFinder = GetComponent<TrainPathFinder>();
        mysplinewalkerdistance = GetComponent<SplineWalkerDistance>();
    }

    private void buildCars()
    {
        if (pathFinder == null)
            Awake();
        cars = new List<Car>();
        switchTaken = new Dictionary<TrackItem, bool>();
        TrackItem item = GetComponent<TrackItem>();
        while (item != null)
        {
            Car c = new Car();
            c.item = item;
            c.walker = item.GetComponent<SplineWalkerDistance>();
            c.compartment = item.GetComponent<CompartmentController>();
            c.track = c.walker.Spline;
            c.pos = c.written = c.walker.InitialDistance;
            // The walker only places the car; all moving is done here.
            c.walker.Speed = 0f;
            cars.Add(c);
            TrackItem[] next = c.compartment != null ? c.compartment.connected_items : connected_items;
            item = next.Length > 1 ? next[1] : null;
        }
        current_track = cars[0].track;
        current_position = cars[0].pos;
    }

    private static Direction flip(Direction d)
    {
        return d == Direction.forward ? Direction.backward : Direction.forward;
    }

    private Direction facing(Car c)
    {
        return c.compartment != null ? c.compartment.direction : direction;
    }

    public void MyUpdate(bool findItems)
    {
        if (!enabled)
            return;
        if (cars == null)
            buildCars();
        float distance = Mathf.Abs(current_speed) * Time.deltaTime;
        List<TrackItem> crossed = new List<TrackItem>();
        for (int i = 0; i < cars.Count; i++)
        {
            Car c = cars[isReverse ? cars.Count - 1 - i : i];
            // A distance written from outside (TrainManager, PlayerTrainManager) is taken over,
            // unless the car is off the engine's track, where it would not fit.
            if (c.walker.Distance != c.written && c.conn == null && c.track == cars[0].track)
                c.pos = c.walker.Distance;
            if (distance > 0f && c.track != null)
                move(c, distance, i == 0, (c == cars[0] && !isReverse) ? crossed : null);
            place(c);
        }
        current_track = cars[0].track;
        current_position = cars[0].pos;
        is_connecting_spline = cars[0].conn != null;
        if (findItems)
            findNextTrackItems();
        for (int i = 0; i < crossed.Count; i++)
        {
            if (pathFinder != null)
            {
                pathFinder.itemCrossed(crossed[i]);
                pathFinder.track_item_crossed(crossed[i], cars[0].item);
            }
            if (crossed[i].trackItemType == TrackItemType.Signal && trainSignalCrossed != null)
                trainSignalCrossed(crossed[i]);
        }
    }

    /// <summary>
    /// Walks one car by distance. crossed collects the items passed (engine only); lead marks the
    /// car that sets the switch choices for the cars behind it.
    /// </summary>
    private void move(Car c, float distance, bool lead, List<TrackItem> crossed)
    {
        for (int guard = 0; distance > 0f && guard < 16; guard++)
        {
            if (c.conn != null)
            {
                float len = c.track.Length;
                float to = c.pos + (c.entry == 0 ? distance : -distance) * (isReverse == c.entryReverse ? 1f : -1f);
                if (to >= 0f && to <= len)
                {
                    c.pos = to;
                    return;
                }
                int end = to < 0f ? 0 : 1;
                distance = to < 0f ? -to : to - len;
                TrackItem exit = c.conn.connectedTrackItems[end];
                Direction moving = flip(c.conn.directionCompatible[end]);
                setFacing(c, isReverse ? flip(moving) : moving);
                c.track = exit.connected_track != null ? exit.connected_track : c.conn.tracks[end];
                c.pos = exit.track_position;
                c.conn = null;
                if (crossed != null)
                    crossed.Add(exit);
                continue;
            }
            Direction dir = isReverse ? flip(facing(c)) : facing(c);
            float sign = dir == Direction.forward ? 1f : -1f;
            float target = c.pos + sign * distance;
            distance = 0f;
            TrackType tt = c.track.GetComponent<TrackType>();
            int n = tt != null ? tt.track_items.Count : 0;
            for (int k = 0; k < n; k++)
            {
                TrackItem t = tt.track_items[sign > 0f ? k : n - 1 - k];
                float ahead = (t.track_position - c.pos) * sign;
                if (ahead <= 0f || ahead > (target - c.pos) * sign || t.trackItemType == TrackItemType.Train || t.trackItemType == TrackItemType.Compartment)
                    continue;
                if (crossed != null)
                    crossed.Add(t);
                ConnectingTrack ct = t.trackItemType == TrackItemType.trackchange && t.transform.parent != null ? t.transform.parent.GetComponent<ConnectingTrack>() : null;
                if (ct == null || ct.connectedTrackItems == null || ct.connectedTrackItems.Length < 2)
                    continue;
                int end = ct.connectedTrackItems[0] == t ? 0 : (ct.connectedTrackItems[1] == t ? 1 : -1);
                if (end < 0 || ct.directionCompatible[end] != dir)
                    continue;
                bool take;
                if (lead || !switchTaken.TryGetValue(t, out take))
                    take = ct.switchTracks;
                if (lead)
                    switchTaken[t] = take;
                if (!take)
                    continue;
                distance = Mathf.Abs(target - t.track_position);
                c.conn = ct;
                c.entry = end;
                c.entryReverse = isReverse;
                c.track = ct.GetComponent<CurvySpline>();
                c.pos = end == 0 ? 0f : c.track.Length;
                break;
            }
            if (c.conn == null)
                c.pos = Mathf.Clamp(target, 0f, c.track.Length);
        }
    }

    private void setFacing(Car c, Direction d)
    {
        if (c.compartment != null)
            c.compartment.direction = d;
        else
            direction = d;
    }

    /// <summary>
    /// Writes a car's place to its walker and track item, re-sorting the item when it changed
    /// track or passed a neighbour.
    /// </summary>
    private void place(Car c)
    {
        TrackItem it = c.item;
        bool resort = it.connected_track != c.track
            || (it.adjacent_track_items[0] != null && it.adjacent_track_items[0].track_position < c.pos)
            || (it.adjacent_track_items[1] != null && it.adjacent_track_items[1].track_position > c.pos);
        if (resort && GameController.trackManager != null)
            GameController.trackManager.removeTrackItem(it);
        it.connected_track = c.track;
        it.track_position = c.pos;
        if (resort && GameController.trackManager != null)
            GameController.trackManager.AddTrackItem(it);
        c.walker.Spline = c.track;
        c.walker.Distance = c.pos;
        c.written = c.pos;
        if (c.compartment != null)
            c.compartment.current_position = c.pos;
    }

    /// <summary>
    /// Fills the four item slots from the engine's track in the direction of travel. On a
    /// connector the slots keep what was ahead before it.
    /// </summary>
    private void findNextTrackItems()
    {
        if (cars == null || cars[0].conn != null || cars[0].track == null)
            return;
        FlushNextTrackItems();
        TrackType tt = cars[0].track.GetComponent<TrackType>();
        int i = tt != null ? tt.track_items.IndexOf(cars[0].item) : -1;
        if (i < 0)
            return;
        Direction dir = isReverse ? flip(direction) : direction;
        int step = dir == Direction.forward ? 1 : -1;
        for (i += step; i >= 0 && i < tt.track_items.Count; i += step)
        {
            TrackItem t = tt.track_items[i];
            int slot = (int)t.trackItemType;
            if (slot > 3 || is_item_exist[slot])
                continue;
            if (t.trackItemType == TrackItemType.station && t.GetComponent<PlatformController>() != null && t.GetComponent<PlatformController>().direction != dir)
                continue;
            is_item_exist[slot] = true;
            track_item[slot] = t;
        }
    }

    /// <summary>
    /// Another train's front or tail box met this train's (TrainManager.AddCrashCollider): both trains crash.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        TrackItem hit = other.GetComponent<TrackItem>();
        if (!enabled || hit == null || other.transform.parent == transform.parent)
            return;
        Game.crashManager.CrashEffect(gameObject);
        if (hit.getTrainController() != null && hit.getTrainController().enabled)
            Game.crashManager.CrashEffect(other.gameObject);
    }

    public void FlushNextTrackItems()
    {
        for (int i = 0; i < 4; i++)
        {
            is_item_exist[i] = false;
            track_item[i] = null;
        }
    }

    /// <summary>
    /// Switches between driving ahead and backing up; the train keeps facing the same way.
    /// </summary>
    public void reverseTrain()
    {
        isReverse = !isReverse;
        FlushNextTrackItems();
    }

    /// <summary>
    /// True while any car runs on a connector or the cars stand on different tracks.
    /// </summary>
    public bool checkIfConnectingSpline()
    {
        if (cars == null)
            return is_connecting_spline;
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].conn != null || cars[i].track != cars[0].track)
                return true;
        }
        return false;
    }
}
