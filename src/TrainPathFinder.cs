/*
 * Finds routes for one train across a graph of track items to its target station, ranks them by
 * how busy their items are, reserves the chosen one and colours the signals along it. Start waits
 * for Game.isInitialised and then starts refreshTimer, which every few seconds calls refreshPath
 * and, when the route is missing or partial, findAllPaths. findAllPaths launches FindPathInLoop
 * walks that fork at switches through handleTrackChangeItem and are counted in pathFinder_threads.
 * Once that count reaches zero, shortListPaths sorts the candidates in paths, selectPath picks
 * one, getPermissionForPath subscribes the train to its items and refreshPath paints the signals.
 * As the train passes items, track_item_crossed releases their subscriptions, drops them from
 * selected_path and raises search_round to end any search in progress, while the distance and
 * next-item queries measure along selected_path from the train's current track position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class would take care of finding path for the train
/// and deciding on which path to take
/// </summary>
public class TrainPathFinder : MonoBehaviour
{
    /// <summary>
    /// Raised once a route has been selected and refreshPath has run on it.
    /// </summary>
    public delegate void FindPathDelegate();
    public event FindPathDelegate pathFoundEvent;
    /// <summary>
    /// trackItemCrossed is raised for every item passed to track_item_crossed;
    /// trackItemCrossedInPath only for items that were in selected_path, before they are removed
    /// from it.
    /// </summary>
    public delegate void TrackItemCrossed(TrackItem _item);
    public event TrackItemCrossed trackItemCrossed;
    public event TrackItemCrossed trackItemCrossedInPath;

    /// <summary>
    /// Candidate routes from the latest search. They are cleared when a search starts, filled by
    /// the walks, reordered by shortListPaths and pruned by selectPath; the selected entry is then
    /// shared with selected_path_temp.
    /// </summary>
    public List<PathType> paths = new List<PathType>();
    public bool isTempTarget;
    public int temp_target;
    public TrainController trainController;

    /// <summary>
    /// Handshake with refreshTimer: any value other than recently_refreshed makes its next pass do
    /// work.
    /// </summary>
    public RefreshState refreshState;
    /// <summary>
    /// no_path: nothing selected; half_path: the route ends at a platform that only lists the
    /// target among its possible targets; full_path: the route ends at a platform of the target
    /// station.
    /// </summary>
    public PathFinderState state;
    /// <summary>
    /// Current route. path and directions are parallel lists; entry i of directions belongs to item
    /// i, and every removal takes both at the same index.
    /// </summary>
    public PathType selected_path;
    /// <summary>
    /// Latest selection with its start item removed; in half_path it is appended to selected_path
    /// instead of replacing it.
    /// </summary>
    public PathType selected_path_temp;
    /// <summary>
    /// Number of live search walks. It is set to 1 for the first walk, raised before each fork
    /// starts and lowered when a walk ends; findAllPaths waits for it to reach zero.
    /// </summary>
    private int pathFinder_threads;
    /// <summary>
    /// True once a finished search has filled paths; findAllPaths then skips searching and only
    /// ranks and selects. It is cleared by a successful selection and by every crossing.
    /// </summary>
    public bool isPossibilitiesFound;
    /// <summary>
    /// Blocks a second findAllPaths from starting while one is running.
    /// </summary>
    public bool isFindingPath;
    /// <summary>
    /// Status read by other trains' refreshPath: set to running after a selection, and to
    /// train_stop when another train is found close ahead.
    /// </summary>
    public PathFinderStatus train_state;
    /// <summary>
    /// Name of the last train found next to the route by refreshPath.
    /// </summary>
    public string reason = string.Empty;
    /// <summary>
    /// Train this one is waiting on, as found by refreshPath, shortListPaths or selectPath; it is
    /// null when the route is free to its end.
    /// </summary>
    public TrainController dependantTrain;
    /// <summary>
    /// True while shortListPaths runs; findAllPaths waits on it and refuses to start a search while
    /// it is set.
    /// </summary>
    private bool shortListingPath;
    // Raised when a crossing stops the running search; a search, or a branch of it, begun in an
    // earlier round ends at its next step and leaves the list, the count and the flags alone.
    private int search_round;

    /// <summary>
    /// Sets the idle states and caches the TrainController. It then waits one frame and until
    /// Game.isInitialised before starting the refresh loop, so the track graph is ready before the
    /// first search.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
       
        refreshState = RefreshState.recently_refreshed;
        train_state = PathFinderStatus.no_path;
        state = PathFinderState.no_path;
        
        trainController = gameObject.GetComponent<TrainController>();
        yield return null;
        while (!Game.isInitialised)
            yield return null;

        StartCoroutine(refreshTimer());
    }
    private Coroutine pathFinderCoroutine;
    /// <summary>
    /// Endless refresh loop. A pass that has work chooses by state: full_path only repaints
    /// signals, half_path repaints and may extend the route, and no_path searches.
    /// </summary>
    private System.Collections.IEnumerator refreshTimer()
    {
        
        while (true)
        {
			if (refreshState != RefreshState.recently_refreshed)
			{
				// A full route already reaches the target, so only its signals are repainted.
				if (state == PathFinderState.full_path)
				{
					refreshPath();
				}
				else if (state == PathFinderState.half_path)
				{
					refreshPath();
					// A superfast train extends a partial route on every pass; other trains only
					// when fewer than 7 items remain. Example: 5 items left starts a search, while
					// 9 items left only repaints.
					if (this.trainController.trainType == TrainType.superfast)
					{
						StartCoroutine(findAllPaths());
					}
					else if (this.selected_path.path.Count < 7)
						StartCoroutine(findAllPaths());
				}
				else
				{
					// findAllPaths runs as its own coroutine, so this loop does not wait for the
					// search to finish.
					StartCoroutine(findAllPaths());
				}
			}

			// Marked after every pass. The first pass after Start does nothing because Start set
			// this same value.
			refreshState = RefreshState.recently_refreshed;

            yield return new WaitForSeconds(4f);
            // If nothing changed the value during the 4 seconds, it becomes not_refreshed, which
            // makes the next pass do work. If something did change it, the wait below is skipped.
            if (refreshState == RefreshState.recently_refreshed)
            {
                refreshState = RefreshState.not_refreshed;
            }
            // With no route, the loop keeps waiting 2 seconds at a time until the value is changed
            // elsewhere. With a route, it waits 1.1 to 2.2 seconds and leaves, so a route is
            // refreshed roughly every 5.1 to 6.2 seconds.
            while (refreshState == RefreshState.not_refreshed)
            {
                if (selected_path == null)
                    yield return new WaitForSeconds(2f);
                else
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(1.1f, 2.2f));
                    break;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Runs one search-and-select cycle. It does nothing while reversing, with no target (-1), or
    /// while a search is running. It collects candidate routes, ranks them, picks one, reserves its
    /// items and repaints the signals. In half_path state it extends the current route from its
    /// last item, in the route's direction there, instead of starting again from the train.
    /// </summary>
    public IEnumerator findAllPaths()
    {
   
        // Nothing happens while reversing, without a target, or while another search is marked
        // running; these early exits leave every field untouched.
        if (this.trainController.isReverse == false  && this.trainController.target_station != -1 &&   this.isFindingPath == false) {

            // A full route that is already selected is not searched again; the timer only repaints
            // it.
            if (this.selected_path == null || state != PathFinderState.full_path)
            {
                if (!shortListingPath)
                {
                    this.isFindingPath = true;
                    // The round is checked after every yield. If a crossing has raised
                    // search_round meanwhile, this run stops without touching paths, the flags or
                    // the count, which then belong to the new round.
                    int round = search_round;
                    yield return null;
                    if (round != search_round)
                        yield break;
                    if (selected_path != null && state == PathFinderState.full_path)
                    {
                        GameController.trackManager.unsubscribeAll(this.trainController);
                    }
                    int destination_id = this.trainController.target_station;
                    TrackItem _Train = this.GetComponent<TrackItem>();

                    if (!isPossibilitiesFound)
                    {
                        // A new search clears the old candidates and counts the one walk started
                        // below.
                        paths.Clear();
                        this.pathFinderCoroutine = null;
                        this.isFindingPath = true;
                        this.pathFinder_threads = 1;

                        if (state == PathFinderState.no_path)
                        {
                            // No route yet: the walk starts from the train's own TrackItem, in the
                            // train's direction.
                            this.StartCoroutine(FindPathInLoop(destination_id, new PathType(), _Train, _Train.GetComponent<TrainController>().direction));
                        }
                        else if (state == PathFinderState.half_path)
                        {
                            if (selected_path.path.Count >= 1)
                            {
                                // Extending a partial route: the walk starts from its last item,
                                // in the direction recorded for that item, so the new part joins
                                // on where the old one ends.
                                this.StartCoroutine(FindPathInLoop(destination_id, new PathType(), selected_path.path[selected_path.path.Count - 1], selected_path.directions[selected_path.directions.Count - 1].direction));
                            }
                            else {
                                this.StartCoroutine(FindPathInLoop(destination_id, new PathType(), _Train, _Train.GetComponent<TrainController>().direction));
                            }
                        }
                       
								// Waits until every branch of the search has given back its count
								// in pathFinder_threads. A branch that never decrements leaves
								// this loop waiting until a crossing starts a new round.
								while (this.pathFinder_threads > 0)
                        {
                            yield return null;
                            if (round != search_round)
                                yield break;
                        }
                        // Stops the last stored walk handle once the count has reached zero.
                        if (pathFinderCoroutine != null)
                            StopCoroutine(pathFinderCoroutine);

                        this.isFindingPath = false;
                        if (this.trainController.isLog)
                            Debug.Log("path finding done");

                        this.isPossibilitiesFound = true;
                    }
                    yield return null;
                    if (round != search_round)
                        yield break;

                    if (this.isPossibilitiesFound)
                    {
                        // StartCoroutine runs shortListPaths up to its only yield, which comes
                        // after it clears the flag, so this wait normally ends at once.
                        shortListingPath = true;
                        StartCoroutine(shortListPaths());
                        while (shortListingPath)
                            yield return null;

                        // selectPath may return null; it may also remove entries from paths and
                        // set dependantTrain.
                        this.selected_path_temp = selectPath();
                        if (selected_path_temp != null)
                        {
                            this.isPossibilitiesFound = false;
                            // Item 0 is the walk's start, either the train or the last item of the
                            // current route. It is dropped from both lists to keep them aligned
                            // and to avoid listing that item twice when appending.
                            selected_path_temp.path.RemoveAt(0);
                            selected_path_temp.path.TrimExcess();
                            selected_path_temp.directions.RemoveAt(0);
                            selected_path_temp.directions.TrimExcess();
                            selected_path_temp.removeTrains();
                            
                            // A route that starts at a platform is checked against
                            // trainController.track_item[2]. A mismatch or a missing item is only
                            // logged, and the route is still used.
                            if (this.selected_path_temp.path[0].trackItemType == TrackItemType.station)
                            {
                                if (this.trainController.is_item_exist[2])
                                {
                                        if (this.trainController.track_item[2] == this.selected_path_temp.path[0])
                                        {
                                            //All well
                                        }
                                        else
                                        {
                                            Debug.LogException(new Exception("train" + this.name + "station not the same " + this.selected_path_temp.path[0].name));
                                        }
                                    }
                                    else
                                {
                                        Debug.LogException(new Exception("train" + this.name + "station not found " + this.selected_path_temp.path[0].name));
                                    }
                                }
                            // Subscriptions are taken before the route is stored, so refreshPath
                            // below already sees this train among the subscribers.
                            this.getPermissionForPath(selected_path_temp);

                            if (state == PathFinderState.half_path)
                            {
                                // Example: selected_path [A, B, P], where P is a partial platform,
                                // and selected_path_temp [C, D, Q] give [A, B, P, C, D, Q];
                                // directions are appended the same way.
                                for (int i = 0; i < selected_path_temp.path.Count; i++)
                                {
                                    selected_path.path.Add(selected_path_temp.path[i]);
                                    selected_path.directions.Add(selected_path_temp.directions[i]);
                                }
                            }
                            else
                                selected_path = selected_path_temp;
                               
                            // The state follows only the newest part: a partial extension keeps
                            // half_path, so the timer extends the route again.
                            if (selected_path_temp.isFullyFound)
                                this.state = PathFinderState.full_path;
                            else
                                this.state = PathFinderState.half_path;
                            yield return null;
                            // An exception in refreshPath is logged, so that the status and
                            // pathFoundEvent below still follow a selection.
                            try
                            {
                             this.refreshPath();

                            }
                            catch (Exception e) {
                                Debug.Log(e.StackTrace);
                            }

                            this.train_state = PathFinderStatus.running;
								if ((selected_path != null) && (pathFoundEvent != null))
									pathFoundEvent();

							}
						else
                        { 
                            if (this.trainController.isLog)
                                Debug.Log("route not selected");
                           
                            // With no acceptable route, the signal ahead of the train is set red
                            // and isPossibilitiesFound stays true, so the next call ranks the same
                            // candidates again without searching.
                            this.setNextSignalToRed();

                    }
                    }
                    // Only the run of the current round clears the flag; after a crossing, the new
                    // round owns it.
                    if (round == search_round)
                        this.isFindingPath = false;
                    yield return null;
                }
            }
            }
        }
    /// <summary>
    /// Subscribes this train's TrackItem to every switch, station and signal of the route, in route
    /// order; speed limits and trains are passed over. isSignalRed is not changed in the loop, so
    /// every signal on the route is set red here and refreshPath repaints them afterwards.
    /// </summary>
    public void getPermissionForPath(PathType current_path) {
        bool isSignalRed = true;

        for (int i = 0; i < current_path.path.Count; i++) {
            switch (current_path.path[i].trackItemType)
            {
                case TrackItemType.trackchange:

                    if (i + 1 < current_path.path.Count)
                    {
                        // A switch is subscribed with the item that follows it in the route, or
                        // with null at the end. track_item_crossed releases it with the item that
                        // follows it in selected_path at that time.
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), current_path.path[i + 1]);
                    }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);

                    }
                    break;
                case TrackItemType.speedlimit:
                break;
                case TrackItemType.station:
                    if (current_path.path[i].getSubscribedNumber() == 0)
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                      }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }

                    break;
                case TrackItemType.Signal:
                    if (isSignalRed)
                        current_path.path[i].GetComponent<SignalController>().changeSignalState(SignalState.Red);
                    if (current_path.path[i].getSubscribedNumber() == 0)
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                              }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }
                    break;
                
                case TrackItemType.Train:
                    break;

            }
        }
    }
    /// <summary>
    /// function deletes the items when it is crossed
    /// </summary>
    public void track_item_crossed(TrackItem item, TrackItem _train)
    {
        // Any crossing changes the route, so the next findAllPaths searches again instead of
        // reusing paths.
        isPossibilitiesFound = false;
        StopCoroutine(findAllPaths());
        // Stopping the coroutine started at the line above does not stop an already-running
        // findAllPaths, since it is a new iterator. Only the stored branch handle is stopped here;
        // the new round ends the running search and its other branches at their next step.
        if (this.isFindingPath)
        {
            if (this.pathFinderCoroutine != null)
                StopCoroutine(this.pathFinderCoroutine);
            search_round++;
            this.isFindingPath = false;
        }

        if (selected_path != null)
        {
            if (selected_path.path.Count > 0)
            {
              
				// Items outside selected_path are only reported through trackItemCrossed below.
				if (selected_path.path.Exists(element => element == item))
				{
                    if (trackItemCrossedInPath != null)
                        trackItemCrossedInPath(item);
                   
					if (item.trackItemType == TrackItemType.trackchange)
					{
                        if (trainController.isLog)
                            Debug.Log("try unsubscribing track change" + item.name + " index:" + selected_path.path.IndexOf(item) + "  item at index:" + selected_path.path[selected_path.path.IndexOf(item)].name);

                        // getNextItem gives the item after the first occurrence of this one, which
                        // matches the pair passed to subscribe as long as the route order is
                        // unchanged.
                        if (getNextItem(item) != null)
                            item.removeSubscription(_train, getNextItem(item));
                        else
                            item.removeSubscription(_train, null);

                    }
                    else
                    {
                        // These checks expect this train to be the first subscriber and the item
                        // to be at the front of the route. A mismatch is only logged, and the
                        // subscription is released anyway.
                        if (item.getSubscribedNumber() > 0)
                        {
                            if (item.getSubscribedItem(0) != _train)
                            {
                                Debug.LogException(new Exception("train" + _train.name + "not the first to subscribe, yet crossed first  item_name:" + item.name));

                            }
                        }
                        if (selected_path.path[0].name != item.name && selected_path.path[0].trackItemType != TrackItemType.trackchange)
                        {
                            Debug.LogException(new Exception("train" + _train.name + "not the first item in the list: " + selected_path.path[0].name + "  item_name:" + item.name));

                        }
                        item.removeSubscription(_train, null);

                    }


                    // The direction is removed by the item's index before the item itself, since
                    // the index is lost once the item is gone. Both IndexOf and Remove take the
                    // first occurrence. Example: crossing X in path [S1, X, S2] removes
                    // directions[1], then X.
                    selected_path.directions.RemoveAt(selected_path.path.IndexOf(item));
                    selected_path.path.Remove(item);

					selected_path.path.TrimExcess();
					selected_path.directions.TrimExcess();

                    GameController.trackManager.refreshAllTrains(null);

                }
			}
        }
        else
            Debug.LogException(new Exception("train" + this.name + "No path while crossing the track item"));

        // Raised for every crossing, including when the item is not in the route or there is no
        // route.
        if (trackItemCrossed != null)
            ItemCrossedEvent(item);

    }
    /// <summary>
    /// Raises trackItemCrossed if it has any listener.
    /// </summary>
    public void ItemCrossedEvent(TrackItem _item) {
        if (this.trackItemCrossed != null)
            this.trackItemCrossed(_item);
    
    }
    /// <summary>
    /// Flags every occurrence of the item as crossed without removing it.
    /// getDistanceToTrackChangeItem(TrackItem) starts measuring after the leading flagged items.
    /// </summary>
    public void itemCrossed(TrackItem _item) {
        if (selected_path != null) {
            for (int i = 0; i < selected_path.path.Count; i++) {
                if (selected_path.path[i] == _item)
                    selected_path.directions[i].isCrossed = true;
                    
            }
        }
    }
    /// <summary>
    /// Returns the item right after the first occurrence of from, or null when from is last or not
    /// in the route. Example: for [A, B, C], B gives C and C gives null.
    /// </summary>
    private TrackItem getNextItem(TrackItem from)
    {
        bool isItem = false;
        if (selected_path.path != null)
        {
            for(int i = 0; i < selected_path.path.Count; i++)
            {
                if (isItem)
                    return selected_path.path[i];
                if (selected_path.path[i] == from)
                    isItem = true;
            }
        }
        return null;

    }

    /// <summary>
    /// Refreshes the path for the train
    /// </summary>
    public void refreshPath()
    {
        // Signals met before the first blocker, in route order; they get their colours at the end.
        List<SignalController> signals = new List<SignalController>();
        bool isLastSignalReached = false;
        if (trainController.isLog)
            Debug.Log("Refresh Called");
        // Without an argument this acts only when there is no route, turning the signal at
        // trainController.track_item[3] red. With true, it turns the first signal on the route
        // red.
        setNextSignalToRed();
        if (selected_path != null)
        {
            setNextSignalToRed(true);
            // Walks the route from the front and stops at the first blocker. A blocker is another
            // train or compartment next to an item in the route's direction, a signal or station
            // whose first subscriber is another train, or a switch held first by another train
            // that compareWithFirstElement does not accept.
            for (int i = 0; i < selected_path.path.Count; i++)
            {
                if (selected_path.path[i].adjacent_track_items[(int)selected_path.directions[i].direction] != null)
                {
                    if (selected_path.path[i].adjacent_track_items[(int)selected_path.directions[i].direction].trackItemType == TrackItemType.Train || selected_path.path[i].adjacent_track_items[(int)selected_path.directions[i].direction].trackItemType == TrackItemType.Compartment)
                    {
                        TrainController ts = selected_path.path[i].adjacent_track_items[(int)selected_path.directions[i].direction].getTrainController();
                        reason = ts.name;

                        // The train's own items found next to the route are not blockers.
                        if (ts.gameObject != this.gameObject)
                        {
                            
                            // Whatever these checks conclude, the walk stops at the break below
                            // for any other train next to a route item.
                            if (ts.direction == selected_path.directions[i].direction)
                                {
                                if (ts.pathFinder.selected_path != null)
                                {
                                    if (checkIfSubscribedBefore(GetComponent<TrackItem>(), ts.GetComponent<TrackItem>(), ts.pathFinder.getFirstSubscribedItem()))
                                    {
                                        if (ts.pathFinder.train_state == PathFinderStatus.subscription_stop
                                        || ts.pathFinder.train_state == PathFinderStatus.track_change_stop)
                                        {
                                            Debug.Log(ts.name + " is in front, so" + trainController.name + " unsubscribed the path");

                                            if (!trainController.checkIfConnectingSpline())
                                            {
                                            }
                                        }
                                        else
                                        {
                                            Debug.Log(name + "- Refresh : tried to clear path while running");
                                        }

                                    }
                                }
                                else
                                {
                                    if (ts.pathFinder.train_state == PathFinderStatus.subscription_stop
                                     || ts.pathFinder.train_state == PathFinderStatus.track_change_stop)
                                    {
                                        if (!trainController.checkIfConnectingSpline())
                                        {
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log(name + "-Refresh : tried to clear path while running");
                                    }

                                }
                            }
                            // Example: with S1 and S2 collected before the other train, the status
                            // becomes train_stop; with three or more signals it is left as it was.
                            if (signals.Count <= 2)
                            {
                                train_state = PathFinderStatus.train_stop;
                            }
                            this.dependantTrain = ts;
                            break;
                            
                            
                        }
                    }

                }
                
                if (selected_path.path[i].trackItemType == TrackItemType.Signal
                    || selected_path.path[i].trackItemType == TrackItemType.station)
                {

                    // Only the first subscriber may pass. If that is another train, this train
                    // waits on it and the walk stops here, without collecting the signal itself.
                    if (selected_path.path[i].getSubscribedNumber() > 0 && selected_path.path[i].getSubscribedItem(0) != GetComponent<TrackItem>())
                    {
                        if (trainController.isLog)
                            Debug.Log(this.trainController.name+"- Refresh: Signal/Station Wait" + selected_path.path[i].name);

                        this.dependantTrain = selected_path.path[i].getSubscribedItem(0).getTrainController();
                        break;
                       
                    }
                    else if (selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {
                        signals.Add(selected_path.path[i].GetComponent<SignalController>());
                    }

                }
                else if (selected_path.path[i].trackItemType == TrackItemType.trackchange)
                {
                    // A switch held first by another train blocks unless compareWithFirstElement
                    // on its ConnectingTrack accepts this train for it.
                    if (selected_path.path[i].getSubscribedNumber() > 0 && (selected_path.path[i].getSubscribedItem(0) != GetComponent<TrackItem>()
                         && !selected_path.path[i].transform.parent.GetComponent<ConnectingTrack>().compareWithFirstElement(GetComponent<TrackItem>(), selected_path.path[i])))
                    {
                        if (trainController.isLog)
                            Debug.Log(this.trainController.name+"- Refresh: Track Changer Wait" + selected_path.path[i].transform.parent.name);


                        this.dependantTrain = selected_path.path[i].getSubscribedItem(0).getTrainController();
                        break;
                    }

                }

                // Reaching the last item without a break means the route is free to its end: every
                // collected signal turns green except the last, which turns yellow. Example: S1,
                // S2, S3 become green, green, yellow.
                if (i == selected_path.path.Count - 1)
                {
                    if (trainController.isLog)
                        Debug.Log(trainController.name+"- Refresh: Full Free/all green");

                    for (int j = 0; j < signals.Count; j++)
                    {

                        if (signals.Count - 1 == j)
                        {
                            signals[j].changeSignalState(SignalState.Yellow,name+":"+ signals[j].name);
                        }
                        else
                        {
                            signals[j].changeSignalState(SignalState.Green,name + ":" + signals[j].name);//All signals green
                        }
                    }
                    this.dependantTrain = null;
                    isLastSignalReached = true;

                }
            }
            // Stopped at a blocker: the last collected signal turns red, the one before it yellow
            // and the rest green. Example: S1, S2, S3 become green, yellow, red; a single S1
            // becomes red.
            if (!isLastSignalReached)
            {
                if (signals.Count > 0)
                {
                    for (int j = 0; j < signals.Count; j++)
                    {
                        if (j == signals.Count - 1)
                        {
                            signals[j].changeSignalState(SignalState.Red);

                        }
                        else if (j == signals.Count - 2)
                        {
                            signals[j].changeSignalState(SignalState.Yellow);

                        }
                        else
                        {
                            signals[j].changeSignalState(SignalState.Green,name);
                        }
                    }

                }
                else
                {
                    this.setNextSignalToRed();
                }
            }
        }
    }
    /// <summary>
    /// Moves a candidate's state only to a higher enum value, so a later, lower state cannot
    /// overwrite an earlier, higher one.
    /// </summary>
    public void setPathState(PathSelectState state, int i) {
        if (state > paths[i].path_details.path_state)
            paths[i].path_details.path_state = state;


    }
    
    /// <summary>
    /// Rates every candidate, then orders paths by those ratings; item 0 is the walk's start and is
    /// not rated. Switches and signals with subscribers add to total_subscription, raise
    /// max_subscriptions through setMaxSubs, record the subscribers' names and mark the path
    /// subscription. A station with a subscriber, or with another train or compartment next to it
    /// on either side, marks the path no_way and ends its scan.
    /// </summary>
    public IEnumerator shortListPaths()
    {
        this.shortListingPath = true;
        for (int i = 0; i < paths.Count; i++)
        {
            // Ratings are rebuilt from scratch, since the same candidates can be rated again when
            // an earlier selection found nothing.
            paths[i].stations.Clear();
            paths[i].path_details = new PathDetails();
            paths[i].path_details.path_state = PathSelectState.free;
            for (int j = 1; j < paths[i].path.Count; j++)
            {
                switch (paths[i].path[j].trackItemType)
                {
                    
                    case TrackItemType.trackchange:
                        
                        if (paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            paths[i].path_details.setMaxSubs(paths[i].path[j].getSubscribedNumber());
                            paths[i].path_details.total_subscription++;
                            setPathState(PathSelectState.subscription, i);
                            for (int k = 0; k < paths[i].path[j].getSubscribedNumber(); k++)
                            {
                                paths[i].path_details.trains.Add(paths[i].path[j].getSubscribedItem(k).name);
                            }
                            // dependantTrain is overwritten for each subscribed item, so it ends
                            // with the first subscriber of the last such item scanned.
                            dependantTrain = paths[i].path[j].getSubscribedItem(0).getTrainController();

                        }

                        if (j > 0)
                        {
                            // Two switch items in a row under the same parent are the two ends of
                            // one connecting track, which a walk adds next to each other when it
                            // forks through it. Each such pass counts as one track change.
                            if (paths[i].path[j - 1].trackItemType == TrackItemType.trackchange)
                            {
                                if (paths[i].path[j].transform.parent == paths[i].path[j - 1].transform.parent)
                                    paths[i].path_details.track_changes++;
                            }
                        }

                        break;
                    case TrackItemType.speedlimit:
                        break;
                    case TrackItemType.station:
                        if (paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            if(trainController.isLog)
                                Debug.Log(i+"not selected, station subscribed by train" + paths[i].path[j].getSubscribedItem(0).name + "   platform:" + paths[i].path.Last().GetComponent<PlatformController>().platform_id);
                            this.setPathState(PathSelectState.no_way, i);

                            // Setting j to the count ends the scan of this candidate after this
                            // step.
                            j = paths[i].path.Count;
                        }
                        else {
                            try
                            {
                                if (paths[i].path[j].adjacent_track_items[1] != null)
                                {
                                    if (paths[i].path[j].adjacent_track_items[1].trackItemType == TrackItemType.Train || paths[i].path[j].adjacent_track_items[1].trackItemType == TrackItemType.Compartment)
                                    {
                                        if (paths[i].path[j].adjacent_track_items[1].getTrainController() != trainController)
                                        {
                                            if (trainController.isLog) 
                                                Debug.Log(i + "not selected due to Station with train nearby" + paths[i].path[j].adjacent_track_items[1].getTrainController().name + "   platform:" + paths[i].path.Last().GetComponent<PlatformController>().platform_id);
                                            this.setPathState(PathSelectState.no_way, i);
                                            j = paths[i].path.Count;
                                            // Skips the check on the other side; the scan then
                                            // ends because j is at the count.
                                            continue;

                                        }
                                    }
                                }
                            }
                            catch (Exception e) { Debug.Log(e.StackTrace); }
                            try
                            {
                                if (paths[i].path[j].adjacent_track_items[0] != null)
                                {
                                    if (paths[i].path[j].adjacent_track_items[0].trackItemType == TrackItemType.Train || paths[i].path[j].adjacent_track_items[0].trackItemType == TrackItemType.Compartment)
                                    {
                                        if (paths[i].path[j].adjacent_track_items[0].getTrainController() != trainController)
                                        {
                                            if (trainController.isLog)
                                                Debug.Log(i + "not selected due to Station with train nearby" + paths[i].path[j].adjacent_track_items[0].getTrainController().name + "   platform:" + paths[i].path.Last().GetComponent<PlatformController>().platform_id);
                                            this.setPathState(PathSelectState.no_way, i);
                                            j = paths[i].path.Count;

                                        }
                                    }
                                }
                            }
                            catch (Exception e) {
                                Debug.Log("Exception at" + paths[i].path[j].name + "  train:" + this.name);
                                Debug.Log(e.StackTrace); }
                        }
                         break;
                    case TrackItemType.Signal:
                        if (paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            paths[i].path_details.setMaxSubs(paths[i].path[j].getSubscribedNumber());
                            paths[i].path_details.total_subscription++;
                            setPathState(PathSelectState.subscription, i);
                            for (int k = 0; k < paths[i].path[j].getSubscribedNumber(); k++)
                            {
                                paths[i].path_details.trains.Add(paths[i].path[j].getSubscribedItem(k).name);
                            }
                            dependantTrain = paths[i].path[j].getSubscribedItem(0).getTrainController();

                        }
                        break;

                }


            }

        }
        if (trainController.isLog)
            Debug.Log("number of paths shortlisted:" + paths.Count);

        // Three passes, each a bubble sort that swaps only on a strictly smaller key, so equal
        // keys keep their order. The last pass decides: paths end up ordered by max_subscriptions,
        // ties by total_subscription, then by track_changes. Example: A (max 1, total 2, changes
        // 0) and B (max 1, total 1, changes 3) end as B, A.
        for (int i = 1; i < paths.Count; i++)
        {
            for (int j = 1; j < paths.Count; j++)
            {
                if (paths[j].path_details.track_changes < paths[j - 1].path_details.track_changes)
                {
                    PathType temp = paths[j];
                    paths[j] = paths[j - 1];
                    paths[j - 1] = temp;
                }
            }
        }
        for (int i = 1; i < paths.Count; i++)
        {
            for (int j = 1; j < paths.Count; j++)
            {
                if (paths[j].path_details.total_subscription < paths[j - 1].path_details.total_subscription)
                {
                    PathType temp = paths[j];
                    paths[j] = paths[j - 1];
                    paths[j - 1] = temp;

                }
            }
        }
        for (int i = 1; i < paths.Count; i++)
        {
            for (int j = 1; j < paths.Count; j++)
            {
                if (paths[j].path_details.max_subscriptions < paths[j - 1].path_details.max_subscriptions)
                {
                    PathType temp = paths[j];
                    paths[j] = paths[j - 1];
                    paths[j - 1] = temp;

                }
            }
        }
        shortListingPath = false;
        yield return null;

    }
    /// <summary>
    /// Chooses from the sorted paths. It first drops fully found routes that end at a platform
    /// whose platformType is neither both nor the train's, then returns the first free path, then
    /// the best subscription path, then the first path marked train, and otherwise null. A path
    /// marked no_way matches none of these checks and is not returned.
    /// </summary>
    public PathType selectPath()
    {
        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i].isFullyFound)
            {
                if (paths[i].path[paths[i].path.Count -1].trackItemType == TrackItemType.station)
                {
                    if (paths[i].path[paths[i].path.Count - 1].GetComponent<PlatformController>().platformType == PlatformType.both
                        || paths[i].path[paths[i].path.Count - 1].GetComponent<PlatformController>().platformType == this.trainController.platformType)
                        continue;
                    else
                    {
                        // After a removal, i is stepped back so the entry that moved into place i
                        // is also checked.
                        paths.RemoveAt(i);
                        paths.TrimExcess();
                        i--;
                    }

                }

            }

        }
        for (int i = 0; i < paths.Count; i++)
        {
            // The first free path in sorted order wins, and nothing is waited on.
            if (paths[i].path_details.path_state == PathSelectState.free)
            {
                this.dependantTrain = null;
                return paths[i];
            }
        }


        // The subscription path with the fewest distinct trains; a non-player train gives up with
        // null when even that one has more than two.
        int selected_index = -1;
        // Example: subscription paths with 3 and 1 distinct trains select the second. With equal
        // counts the earlier path is kept, since only a strictly smaller count replaces it.
        int min_subscribed_trains = 100;
        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i].path_details.path_state == PathSelectState.subscription)
            {
                paths[i].path_details.makeDisticnt();
                if (min_subscribed_trains > paths[i].path_details.trains.Count)
                {
                    min_subscribed_trains = paths[i].path_details.trains.Count;
                    selected_index = i;
                }

            }
        }
        // When no path is in subscription state the minimum stays 100, so a non-player train
        // returns null here before the train-state paths are considered.
        if (trainController.isPlayer != true)
        {
            if (min_subscribed_trains > 2)
            {
                    return null;
            }

        }
        if (selected_index != -1)
        {
            if (trainController.isPlayer)
                Debug.Log("seelcted path: " + selected_index + "subscription");
            return paths[selected_index];
        }
        for (int i = 0; i < paths.Count; i++)
        {

            if (paths[i].path_details.path_state == PathSelectState.train)
            {
                if (trainController.isPlayer)
                    Debug.Log("seelcted path: " + i + "train between");
                return paths[i];

            }


        }

        return null;
    }
    

    /// <summary>
    /// Walks the graph one item per coroutine: it appends the item, then continues with a copy of
    /// the path at the adjacent item in the current direction. At a switch it also forks through
    /// the connecting track when the direction fits. At a platform of the target facing the same
    /// way it stores a copy in paths and lowers pathFinder_threads; a missing neighbour also lowers
    /// the count.
    /// </summary>
    private IEnumerator FindPath(int dest, PathType path, TrackItem current_node, Direction direction)
    {
        yield return null;
        if (current_node != null)
        {
            path.Add(current_node, direction);
            if (current_node.trackItemType == TrackItemType.trackchange)
            {
                // The straight continuation goes on as the same walk, so the count is not changed
                // for it.
                this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));

                // An item named CP000 is end 0 of its connecting track; any other name is end 1.
                int switchEnd = (current_node.gameObject.name == "CP000" ? 0 : 1);
                // The fork through the connecting track is taken only when the direction is the
                // one directionCompatible lists for this end.
                if (direction == current_node.transform.parent.GetComponent<ConnectingTrack>().directionCompatible[switchEnd])
                {
                    // isSwappedDirection means the other end runs the opposite way, so the
                    // direction flips.
                    if (current_node.transform.parent.GetComponent<ConnectingTrack>().isSwappedDirection)
                    {
                        if (direction == Direction.forward)
                            direction = Direction.backward;
                        else
                            direction = Direction.forward;
                    }
                    if (switchEnd == 0)
                        switchEnd = 1;
                    else
                        switchEnd = 0;
                    current_node = current_node.transform.parent.GetComponent<ConnectingTrack>().connectedTrackItems[switchEnd];

                    // The count is raised before the branch starts, so the waiting loop cannot see
                    // zero while the branch is pending.
                    this.pathFinder_threads++;
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node, direction));
                }

            }
            else if (current_node.trackItemType == TrackItemType.speedlimit)
            {

                this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));

            }
            else if (current_node.trackItemType == TrackItemType.station)
            {
                if (current_node.GetComponent<PlatformController>().station_id == dest
                    && current_node.GetComponent<PlatformController>().direction == direction)
                {
                    if (trainController.isLog)
                        Debug.Log("station found in path finding " + current_node.name);

                    paths.Add(new PathType(path));


                    this.pathFinder_threads -= 1;

                }
                else
                {
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                }

            }
            else if (current_node.trackItemType == TrackItemType.Signal)
            {
                this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
            }
            else if (current_node.trackItemType == TrackItemType.Train)
            {
                this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
            }
            else if (current_node.trackItemType == TrackItemType.Compartment)
            {
                this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
            }

        }
        else {
            this.pathFinder_threads -= 1;

        }

        yield return null;
        yield return null;

    }
    /// <summary>
    /// Without an argument: with no route, the signal at trainController.track_item[3] turns red if
    /// that item exists. With true: the first signal on the route turns red.
    /// </summary>
    public void setNextSignalToRed(bool isSelected = false)
    {
        if (isSelected == false)
        {
            if (selected_path == null)
            {
                if (GetComponent<TrainController>().is_item_exist[3])
                {
                    GetComponent<TrainController>().track_item[3].GetComponent<SignalController>().changeSignalState(SignalState.Red,name);
                }
            }
        }
        else
        {
            if (selected_path != null)
            {
                for (int i = 0; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {
                        selected_path.path[i].GetComponent<SignalController>().changeSignalState(SignalState.Red,name);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true when train1 appears before train2 among item's subscribers. It returns false
    /// when train2 comes first, when neither is found or when item is null. Example: subscribers
    /// [T2, T1] give false.
    /// </summary>
    public bool checkIfSubscribedBefore(TrackItem train1, TrackItem train2, TrackItem item)
    {
        if (item != null)
        {

            for (int i = 0; i < item.getSubscribedNumber(); i++)
            {
                if (item.getSubscribedItem(i) == train1)
                {
                    return true;
                }
                else if (item.getSubscribedItem(i) == train2)
                {
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first switch, signal or station on the route, which is the first item that takes
    /// a subscription; null with no route or none on it.
    /// </summary>
    public TrackItem getFirstSubscribedItem()
    {
        if (selected_path != null)
        {
            for (int i = 0; i < selected_path.path.Count; i++)
            {
                if (selected_path.path[i].trackItemType == TrackItemType.trackchange || selected_path.path[i].trackItemType == TrackItemType.Signal
                    || selected_path.path[i].trackItemType == TrackItemType.station)
                {
                    return selected_path.path[i];

                }
            }
        }
        return null;
    }
    public static bool FindIfPathExists(TrackItem station, Direction direction)
    {
        

        return false;

    }
    /// <summary>
    /// Adds up the distance along the route to its last item. An item on the track being followed
    /// adds the gap between positions; an item on another track adds the Length of the CurvySpline
    /// on the item's parent, and that track is followed from then on. Example: a train at 10 on T
    /// with items on T at 30 and 70 gives 20 + 40 = 60. Returns 0 without a route.
    /// </summary>
    public float getDistanceToStation()
    {
        if (selected_path != null){
            if (selected_path.path.Count > 0)
            {
                float distance = 0;
                CurvySpline track = trainController.current_track;
                float position = trainController.current_position;
                int start_point = 0;
                // On a connecting spline the part still to run is counted first, and summing then
                // starts from route item 0. Its position is used only as the start, and item 0
                // itself adds nothing.
                if (trainController.is_connecting_spline)
                {
                    if (trainController.direction == Direction.forward)
                        distance = Mathf.Abs(track.Length - trainController.current_position);
                    else
                        distance = trainController.current_position;
                    track = selected_path.path[0].connected_track;
                    position = selected_path.path[0].track_position;
                    start_point = 1;

                }
                else
                {
                    track = trainController.current_track;
                }
                    for (int i = start_point; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].connected_track == track)
                        distance += Mathf.Abs(position - selected_path.path[i].track_position);
                    else
                    {
                        try
                        {
                            distance += selected_path.path[i].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                        }
                        catch (Exception e) { Debug.Log(e.StackTrace); };

                        track = selected_path.path[i].connected_track;
                    }
                    position = selected_path.path[i].track_position;

                }
                
                return distance;


            }

        }
        return 0;
    }
    /// <summary>
    /// Uses the same summing as getDistanceToStation but returns at the first signal. It gives 0
    /// without a route, without a signal or after a logged exception.
    /// </summary>
    public float getDistanceToSignal()
    {
        try {
            if (selected_path != null)
            {
                if (selected_path.path.Count > 0)
                {
                    float distance = 0;
                    CurvySpline track = trainController.current_track;
                    float position = trainController.current_position;
                    int start_point = 0;
                    if (trainController.is_connecting_spline)
                    {
                        
                        if (trainController.direction == Direction.forward)
                            distance = Mathf.Abs(track.Length - trainController.current_position);
                        else
                            distance = trainController.current_position;

                        
                        track = selected_path.path[0].connected_track;
                        position = selected_path.path[0].track_position;
                        start_point = 1;

                    }
                    else {
                        track = trainController.current_track;
                    }
					for (int i = start_point; i < selected_path.path.Count; i++)
					{
						if (selected_path.path[i].connected_track == track)
							distance += Mathf.Abs(position - selected_path.path[i].track_position);
						else
						{
							distance += selected_path.path[i].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
							track = selected_path.path[i].connected_track;
						}
						position = selected_path.path[i].track_position;

						if (selected_path.path[i].trackItemType == TrackItemType.Signal)
                            return distance;

                    }

                }

            }
        }catch(Exception e) {
            Debug.Log(string.Empty+e.StackTrace);
        }
        return 0;
    }
    /// <summary>
    /// Uses the same summing but returns at the first speed limit item; 0 without a route or
    /// without such an item.
    /// </summary>
    public float getDistanceToSpeedLimitItem()
    {
        if (selected_path != null){
            if (selected_path.path.Count > 0)
            {
                float distance = 0;
                CurvySpline track = trainController.current_track;
                float position = trainController.current_position;
                int start_point = 0;
                if (trainController.is_connecting_spline)
                {
                    if (trainController.direction == Direction.forward)
                        distance = Mathf.Abs( track.Length - trainController.current_position);
                    else
                        distance = trainController.current_position;

                    
                    track = selected_path.path[0].connected_track;
                    position = selected_path.path[0].track_position;
                    start_point = 1;

                }
                else
                {
                    track = trainController.current_track;
                }
                for (int i = start_point; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].connected_track == track)
                        distance += Mathf.Abs( position - selected_path.path[i].track_position);
                    else
                    {
                         distance += selected_path.path[i].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                        track = selected_path.path[i].connected_track;
                    }
                    position = selected_path.path[i].track_position;
                    if (selected_path.path[i].trackItemType == TrackItemType.speedlimit)
                        return distance;

                }

            }

        }
        return 0;
    }

    /// <summary>
    /// Returns the first speed limit item still on the route, or null.
    /// </summary>
    public TrackItem getNextSpeedLimitItem()
    {

        if (selected_path != null)
        {

            try
            {
                for (int i = 0; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].trackItemType == TrackItemType.speedlimit)
                    {
                        return selected_path.path[i];

                    }
                }
            }
            catch (Exception) { }




        }
        return null;
    }

    /// <summary>
    /// Returns the first signal still on the route, or null.
    /// </summary>
    public TrackItem getNextSignalItem()
    {
        if (selected_path != null)
        {
            try {
                for (int i = 0; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {
                        return selected_path.path[i];

                    }
                }
            }catch(Exception) { }


          
        }
        return null;
    }
    /// <summary>
    /// Returns the last item of the route, whatever its type; an empty route throws inside the try
    /// and gives null.
    /// </summary>
    public TrackItem getNextStationItem() {
        if (selected_path != null)
        {
            
            try
            {
               return selected_path.path[selected_path.path.Count-1];
            }
            catch (Exception) { }
        }
        return null;
    }
    /// <summary>
    /// Returns the first switch on the route that getSwitchState on its ConnectingTrack accepts for
    /// this train, that lies on the same track as trainController.track_item[0], and that is ahead
    /// of the train by checkIfForward. Exceptions are passed to FeatureManager.handleException and
    /// give null.
    /// </summary>
    public TrackItem getNextTrackChangeItem()
    {
        if (selected_path != null){
            try
            {
                for (int i = 0; i < selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].trackItemType == TrackItemType.trackchange && selected_path.path[i].gameObject.transform.parent.GetComponent<ConnectingTrack>().getSwitchState(GetComponent<TrackItem>())
                            && trainController.is_item_exist[0] &&
                          trainController.track_item[0].connected_track == selected_path.path[i].connected_track && checkIfForward(selected_path.path[i]))
                    {
                        return selected_path.path[i];
                    }
                }
            }
            catch (Exception e) {
                FeatureManager.handleException(e.StackTrace.ToString());
            }
        }
        return null;

    }
    /// <summary>
    /// Uses the same test as getNextTrackChangeItem but returns the gap from the train's position
    /// to trainController.track_item[0], not to the switch. It gives 0 when no switch passes or on
    /// an exception.
    /// </summary>
    public float getDistanceToTrackChangeItem()
    {
        try {
            if (selected_path != null)
            {
                if (selected_path.path.Count > 0)
                {
                    for (int i = 0; i < selected_path.path.Count; i++)
                    {
                        if (selected_path.path[i].trackItemType == TrackItemType.trackchange && selected_path.path[i].gameObject.transform.parent.GetComponent<ConnectingTrack>().getSwitchState(GetComponent<TrackItem>())
                            && trainController.track_item[0].connected_track == selected_path.path[i].connected_track && checkIfForward(selected_path.path[i]))
                        {
                            return Mathf.Abs(trainController.track_item[0].track_position - trainController.current_position);
                        }
                    }

                }

            }
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace.ToString());
        }
        return 0;


    }
    /// <summary>
    /// Sums the distance along the route to _item, starting after the leading items flagged by
    /// itemCrossed. It returns 0 when _item is not met, when there is no route, or after a logged
    /// exception.
    /// </summary>
    public float getDistanceToTrackChangeItem(TrackItem _item)
    {

        try
        {
            if (selected_path != null)
            {
                if (selected_path.path.Count > 0)
                {

                    float distance = 0;
                    CurvySpline track = trainController.current_track;
                    float position = trainController.current_position;
                    int start_point = 0;
                    if (trainController.is_connecting_spline)
                    {

                        
                            // As in the other distance methods, forward counts the remainder up
                            // to the spline's length.
                            if (trainController.direction == Direction.forward)
                                distance = Mathf.Abs(track.Length - trainController.current_position);
                            else
                                distance = trainController.current_position;

                            // If every item is flagged, start_point equals the count, the next
                            // line indexes past the end, and the caught exception gives 0.
                            for (; start_point < selected_path.path.Count; start_point++)
                            {
                                if (!selected_path.directions[start_point].isCrossed)
                                    break;
                            }
                            track = selected_path.path[start_point].connected_track;
                            position = selected_path.path[start_point].track_position;

                    }
                    else
                    {
                        for (; start_point < selected_path.path.Count; start_point++)
                        {
                            if (!selected_path.directions[start_point].isCrossed)
                                break;
                        }
                        // Off a connecting spline, measuring starts from the train itself, so the
                        // first unflagged item adds its gap from the train.
                        track = trainController.current_track;
                        position = trainController.current_position;
                    }
                    for (int i = start_point; i < selected_path.path.Count; i++)
                    {
                        if (selected_path.path[i].connected_track == track)
                            distance += Mathf.Abs(position - selected_path.path[i].track_position);
                        else
                        {
                            distance += selected_path.path[i].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                            track = selected_path.path[i].connected_track;
                        }
                        position = selected_path.path[i].track_position;
                        if (selected_path.path[i]== _item)
                        {
                            return distance;
                        }

                    }

                }

            }
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace.ToString());
        }
        return 0;


    }
    /// <summary>
    /// Ahead means a larger track position when moving forward and a smaller one when moving
    /// backward; an equal position is not ahead. Example: moving forward at 40, an item at 55 gives
    /// true.
    /// </summary>
    private bool checkIfForward(TrackItem _item)
    {
        if(trainController.direction == Direction.forward)
        {
            if(trainController.current_position < _item.track_position)
                return true;
        }
        else
        {
            if(trainController.current_position > _item.track_position)
                return true;
        }
        return false;
    }
    /// <summary>
    /// One search walk over a single track. It scans that track's track_items from current_node,
    /// upward when forward and downward when backward, appending items to path. A platform facing
    /// the same way ends it: the target station stores a full route, a platform whose
    /// possible_targets_ids include the target stores a partial route once the path holds more than
    /// two items, and any other such platform ends the walk with nothing stored. Each switch starts
    /// a forked walk through handleTrackChangeItem with a copy of the path, while this walk goes on
    /// along the track.
    /// </summary>
    private IEnumerator FindPathInLoop(int dest, PathType path, TrackItem current_node, Direction direction)
    {
        int round = search_round;
        if (current_node != null) {
            // Items are taken in list order for forward and in reverse list order for backward;
            // everything before current_node in that order is passed over.
            TrackType tt = current_node.connected_track.GetComponent<TrackType>();
            bool isItemFound = false;
            if (direction == Direction.forward)
            {
                for (int i = 0; i < tt.track_items.Count; i++)
                {
                    if (isItemFound)
                    {
						// Trains and compartments are neither added nor a reason to stop;
						// occupancy is judged later by shortListPaths and refreshPath.
						if (tt.track_items[i].trackItemType != TrackItemType.Train && tt.track_items[i].trackItemType != TrackItemType.Compartment)
						{
							path.Add(tt.track_items[i], direction);
							if (tt.track_items[i].trackItemType == TrackItemType.station)
							{
								if (tt.track_items[i].GetComponent<PlatformController>().direction == direction)
								{
									if (tt.track_items[i].GetComponent<PlatformController>().station_id == dest)
									{
										path.isFullyFound = true;
										paths.Add(new PathType(path));
										break;
									}
									else
									{
										if (tt.track_items[i].GetComponent<PlatformController>().possible_targets_ids.Contains(dest))
										{
											// Example: [start, P] has two items, so the walk goes
											// on past P; [start, X, P] is stored as a partial
											// route.
											if (path.path.Count > 2)
											{
												path.isFullyFound = false;
												paths.Add(new PathType(path));
												break;
											}
										}
										else
										{
											break;
										}
									}



								}
							}
							else if (tt.track_items[i].trackItemType == TrackItemType.trackchange)
							{
								// The branch gets a copy so its appends do not change this walk's
								// path. handleTrackChangeItem raises the count before its first
								// yield, which StartCoroutine reaches before returning here.
								StartCoroutine(handleTrackChangeItem(dest, new PathType(path), tt.track_items[i], direction));
								// Each fork costs this walk a frame, after which a changed round
								// ends it.
								yield return null;
								if (round != search_round)
									yield break;
							}

						}
					}
                    else if (current_node == tt.track_items[i])
                    {
                        isItemFound = true;
                        path.Add(tt.track_items[i], direction);
                    }
                }
            }
            else
            {
                
                for (int i = tt.track_items.Count - 1; i >= 0; i--)
                {
                    if (isItemFound)
                    {
                        if (tt.track_items[i].trackItemType != TrackItemType.Train && tt.track_items[i].trackItemType != TrackItemType.Compartment)
                        {
                            path.Add(tt.track_items[i], direction);
                            if (tt.track_items[i].trackItemType == TrackItemType.station)
                            {
                                if (tt.track_items[i].GetComponent<PlatformController>().direction == direction)
                                {
                                    if (tt.track_items[i].GetComponent<PlatformController>().station_id == dest)
                                    {
                                        path.isFullyFound = true;
                                        paths.Add(new PathType(path));
                                        break;
                                    }
                                    else
                                    {
                                        if (tt.track_items[i].GetComponent<PlatformController>().possible_targets_ids.Contains(dest))
                                        {
                                            if (path.path.Count > 2)
                                            {
                                                path.isFullyFound = false;
                                                paths.Add(new PathType(path));
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }


                                    }



                                }
                            }
                            else if (tt.track_items[i].trackItemType == TrackItemType.trackchange)
                            {
                                StartCoroutine(handleTrackChangeItem(dest, new PathType(path), tt.track_items[i], direction));
                                yield return null;
                                if (round != search_round)
                                    yield break;
                            }

                        }
                    }
                    else if (current_node == tt.track_items[i])
                    {
                        isItemFound = true;
                        path.Add(tt.track_items[i], direction);
                    }
                }
               
                  
            }
            // Lowered once per walk that started on an item, whether or not it stored a route. A
            // walk ended by a new round skips this, since that round resets the count.
            pathFinder_threads--;
        }
        yield return null;
    }
    /// <summary>
    /// Crosses a switch into its connecting track. When the direction is the one
    /// directionCompatible lists for this end, it flips the direction if isSwappedDirection, moves
    /// to the item at the other end, raises the count and starts a walk from there. Otherwise no
    /// walk starts and the count is unchanged; exceptions are logged.
    /// </summary>
    public IEnumerator handleTrackChangeItem(int dest, PathType path, TrackItem current_node, Direction direction) {
        try
        {
            int switchEnd = (current_node.gameObject.name == "CP000" ? 0 : 1);

            if (direction == current_node.transform.parent.GetComponent<ConnectingTrack>().directionCompatible[switchEnd])
            {
                if(current_node.transform.parent.GetComponent<ConnectingTrack>().isSwappedDirection)
                {
                    if (direction == Direction.forward)
                        direction = Direction.backward;
                    else
                        direction = Direction.forward;

                }
                if (switchEnd == 0)
                    switchEnd = 1;
                else
                    switchEnd = 0;
                current_node = current_node.transform.parent.GetComponent<ConnectingTrack>().connectedTrackItems[switchEnd];

                pathFinder_threads++;
                
                // pathFinderCoroutine keeps only the newest walk's handle; earlier handles are
                // replaced.
                pathFinderCoroutine = StartCoroutine(FindPathInLoop(dest, new PathType(path), current_node, direction));
            }
        }
        catch (Exception e) {
            Debug.Log("trach changer handling error" + current_node.name + "\n" +e.StackTrace.ToString());
        }
        yield return null;
    }
}
