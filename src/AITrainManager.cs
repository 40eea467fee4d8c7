using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a computer train. It runs at cruise_speed along the route its TrainPathFinder holds,
/// brakes to stop at a red signal on the route and at the end of the route, waits at its target
/// station and then heads for a neighbouring city in cityDirection (1 next cities, 0 previous),
/// turning round when that platform faces the other way. Speeds are km/h as on the player's train.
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
    /// Distance the train may still run: to the end of its route, or to 10 units before a red
    /// signal on it; 0 without a route.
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
        float distance = pf.getDistanceToStation();
        TrackItem signal = pf.getNextSignalItem();
        if (signal != null && signal.GetComponent<SignalController>().state == SignalState.Red)
            distance = Mathf.Min(distance, pf.getDistanceToSignal() - 10f);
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
        yield return new WaitForSeconds(wait_time);
        TrackItem from = null;
        int next = -1;
        while (from == null)
        {
            next = nextStation();
            if (next != -1)
                from = GameController.trackManager.getStation(current_station, next, here.platform_id);
            if (from == null)
                yield return new WaitForSeconds(5f);
        }
        if (from.GetComponent<PlatformController>().direction != trainController.direction)
            Game.trainManager.SwappingTrainOnepoint(GetComponent<TrackItem>());
        trainController.target_station = next;
        GameController.trackManager.unsubscribeAll(trainController);
        StartCoroutine(trainController.pathFinder.findAllPaths());
        isWaiting = false;
    }

    private int nextStation()
    {
        CityClass city = MenuITS.allAssetManager.GetCityClassFromID(current_station);
        if (city == null)
            return -1;
        List<CityClass> cities = cityDirection == 1 ? MenuITS.allAssetManager.GetNextCities(city) : MenuITS.allAssetManager.GetPreviousCities(city);
        if (cities.Count == 0)
        {
            cityDirection = 1 - cityDirection;
            cities = cityDirection == 1 ? MenuITS.allAssetManager.GetNextCities(city) : MenuITS.allAssetManager.GetPreviousCities(city);
        }
        return cities.Count == 0 ? -1 : cities[Random.Range(0, cities.Count)].stationid;
    }
}
