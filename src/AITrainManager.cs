using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a computer train. It runs at cruise_speed along the route its TrainPathFinder holds and
/// brakes to stop 10 units before the first route item it may not pass (a red signal, or a switch,
/// platform or signal that another train holds, or one with another train's car just beyond it)
/// and at the end of the route. At its target platform it does what the player's train does on
/// arrival: picks the next city in cityDirection (1 next cities, 0 previous; the other way when no
/// platform here leads there), turns round when that platform faces the other way and books the
/// new route; it leaves wait_time seconds later, sounding the horn while it is the train in the
/// waiting view (soundActive). Where no platform leads on (the end of the line) it goes out of
/// service after its stop. Speeds are km/h as on the player's train.
/// </summary>
public class AITrainManager : MonoBehaviour {

    public int cityDirection;
    public string expressName;
    public int no_of_compartments;
    public int current_station;
    public int ai_train_id;
    [System.NonSerialized]
    public GameObject last_AI_Compart;
    public bool soundActive;
    public float cruise_speed = 60f;
    public float wait_time = 10f;

    private TrainController trainController;
    private TrackItem targetItem;
    private float speed;
    private bool isWaiting;
    private int nextStation = -1;

    void Update()
    {
        // The engine prefab brings one AITrainManager and Game adds a second; only the first one
        // drives, and none on the player's train.
        if (GetComponent<AITrainManager>() != this || GetComponent<PlayerTrainManager>() != null)
            return;
        if (trainController == null)
            trainController = GetComponent<TrainController>();
        if (trainController == null || !trainController.enabled || isWaiting)
            return;
        // 0.205 turns km/h into track units per second, as in PlayerTrainManager.ApplySpeeds;
        // braking at 1.4 units/s² stops the train in time.
        float allowed = Mathf.Min(cruise_speed * 0.205f, Mathf.Sqrt(2f * 1.4f * Mathf.Max(0f, stopDistance())));
        speed = Mathf.MoveTowards(speed, allowed, (allowed > speed ? 0.5f : 3f) * Time.deltaTime);
        trainController.current_speed = trainController.direction == Direction.forward ? speed : -speed;
        trainController.MyUpdate(true);
        if (speed < 0.01f && targetItem != null && targetItem.connected_track == trainController.current_track
            && Mathf.Abs(targetItem.track_position - trainController.current_position) < 5f)
            StartCoroutine(WaitAtStation());
    }

    /// <summary>
    /// Distance the train may still run along its route; 0 without a route.
    /// </summary>
    private float stopDistance()
    {
        TrainPathFinder pf = trainController.pathFinder;
        if (pf == null || pf.selected_path == null || pf.selected_path.path.Count == 0)
            return 0f;
        List<TrackItem> path = pf.selected_path.path;
        TrackItem last = path[path.Count - 1];
        if (pf.state == PathFinderState.full_path && last.GetComponent<PlatformController>() != null
            && last.GetComponent<PlatformController>().station_id == trainController.target_station)
            targetItem = last;
        TrackItem me = GetComponent<TrackItem>();
        for (int i = 0; i < path.Count; i++)
        {
            TrackItem item = path[i];
            TrackItem holder = item.getSubscribedNumber() > 0 ? item.getSubscribedItem(0) : null;
            TrackItem beyond = item.adjacent_track_items[(int)pf.selected_path.directions[i].direction];
            bool blocked = (item.trackItemType == TrackItemType.Signal && item.GetComponent<SignalController>().state == SignalState.Red)
                || (holder != null && holder != me && item.trackItemType != TrackItemType.speedlimit
                    && (item.trackItemType != TrackItemType.trackchange || !item.transform.parent.GetComponent<ConnectingTrack>().compareWithFirstElement(me, item)))
                || (beyond != null && beyond.getTrainController() != null && beyond.getTrainController() != trainController);
            if (blocked)
                return distanceTo(path, i) - 10f;
        }
        return distanceTo(path, path.Count - 1);
    }

    /// <summary>
    /// Route distance to path item index, summed as TrainPathFinder.getDistanceToStation does.
    /// </summary>
    private float distanceTo(List<TrackItem> path, int index)
    {
        float distance = 0f;
        CurvySpline track = trainController.current_track;
        float position = trainController.current_position;
        int start = 0;
        if (trainController.is_connecting_spline)
        {
            distance = trainController.direction == Direction.forward ? Mathf.Abs(track.Length - position) : position;
            track = path[0].connected_track;
            position = path[0].track_position;
            start = 1;
        }
        for (int i = start; i <= index; i++)
        {
            if (path[i].connected_track == track)
                distance += Mathf.Abs(position - path[i].track_position);
            else
            {
                distance += path[i].transform.parent.GetComponent<CurvySpline>().Length;
                track = path[i].connected_track;
            }
            position = path[i].track_position;
        }
        return distance;
    }

    IEnumerator WaitAtStation()
    {
        isWaiting = true;
        speed = 0f;
        trainController.current_speed = 0f;
        PlatformController here = targetItem.GetComponent<PlatformController>();
        targetItem = null;
        current_station = trainController.target_station;
        TrackItem from = nextPlatform(here.platform_id);
        if (from == null)
        {
            // The end of the line: after its stop the train goes out of service and leaves the
            // track, so it blocks no platform.
            yield return new WaitForSeconds(wait_time);
            GameController.trackManager.unsubscribeAll(trainController);
            foreach (TrackItem item in transform.parent.GetComponentsInChildren<TrackItem>())
                GameController.trackManager.removeTrackItem(item);
            Game.AITrains.Remove(gameObject);
            transform.parent.gameObject.SetActive(false);
            yield break;
        }
        trainController.target_station = nextStation;
        if (from.GetComponent<PlatformController>().direction != trainController.direction)
            Game.trainManager.SwappingTrainOnepoint(GetComponent<TrackItem>());
        GameController.trackManager.unsubscribeAll(trainController);
        StartCoroutine(trainController.pathFinder.findAllPaths());
        yield return new WaitForSeconds(wait_time);
        if (soundActive && Game.playerTrainManager != null)
            Game.playerTrainManager.soundManager.AIsoundHorn();
        isWaiting = false;
    }

    /// <summary>
    /// This platform (by id, either way round) leading to a city in cityDirection, or, when there
    /// is none, to one the other way (cityDirection then turns). Sets nextStation.
    /// </summary>
    private TrackItem nextPlatform(int platformId)
    {
        CityClass city = MenuITS.allAssetManager.GetCityClassFromID(current_station);
        for (int turn = 0; city != null && turn < 2; turn++, cityDirection = 1 - cityDirection)
        {
            List<CityClass> cities = cityDirection == 1 ? MenuITS.allAssetManager.GetNextCities(city) : MenuITS.allAssetManager.GetPreviousCities(city);
            int first = cities.Count > 0 ? Random.Range(0, cities.Count) : 0;
            for (int k = 0; k < cities.Count; k++)
            {
                nextStation = cities[(first + k) % cities.Count].stationid;
                TrackItem from = GameController.trackManager.getStation(current_station, nextStation, platformId);
                if (from != null)
                    return from;
            }
        }
        return null;
    }
}
