/*
 * Keeps a queue of trains waiting to use a connecting spline. Each entry records whether that
 * train wants the switch thrown and which track item made the request. Start waits a frame and
 * then calls Init, which finds the spline, the two splines it joins and its end track items from
 * the numbered CP children, then empties the queue. Subscribe chooses the switch flag and passes
 * it to SubscribeSwitch, which adds at most one entry per train name. The first entry in the queue
 * always sets switchTracks. removeSubscription drops a train's entry when it leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One queued request: switched is the track state this train wants, and checkPoint is the item
/// that subscribed it.
/// </summary>
[System.Serializable]
public class TrackSubscription
{
    [SerializeField]
    public bool switched;
    [SerializeField]
    public TrackItem train;
    [SerializeField]
    public TrackItem checkPoint;
    public TrackSubscription(TrackItem ti, bool isSwitch, TrackItem _check_point)
    {
        train = ti;
        switched = isSwitch;
        checkPoint = _check_point;
        
    }
}

public class ConnectingTrack : MonoBehaviour {
    public CurvySpline spline;

    public bool switchTracks;
    public bool isSwappedDirection;

    public CurvySpline[] tracks;
    public Direction[] directionCompatible;
    public TrackItem[] connectedTrackItems;

    [SerializeField]
    public List<TrackSubscription> subscription = new List<TrackSubscription>();

    public bool[] force_change = new bool[2];
	// Use this for initialization
    IEnumerator Start()
    {
        yield return null;
        Init();
        yield return null;
        spline.Refresh();
    }
    private void Init()
    {
        spline = GetComponent<CurvySpline>();
        Transform[] childTransforms = gameObject.GetComponentsInChildren<Transform>();
		List<GameObject> controlPoints = new List<GameObject>();
        // Collects consecutively named children CP000, CP001 and so on, stopping at the first
        // missing name. For example, with CP000 to CP004 present it keeps five points and stops at
        // CP005.
        for(int i=0; i<childTransforms.Length; i++){
			if(gameObject.transform.FindChild("CP"+i.ToString("000")) != null)
			{
				controlPoints.Add(gameObject.transform.FindChild("CP"+i.ToString("000")).gameObject);
			}
			else
				break;
        }
        tracks = new CurvySpline[2];
		// The first and last control points give the splines joined at each end. At least one CP
		// child must exist, or indexing controlPoints[0] throws.
		tracks[0] = (CurvySpline)controlPoints[0].GetComponent<SplineAlign>().Spline;
		tracks[1] = (CurvySpline)controlPoints[controlPoints.Count - 1].GetComponent<SplineAlign>().Spline;

        connectedTrackItems = new TrackItem[2];
        connectedTrackItems[0] = controlPoints[0].GetComponent<TrackItem>();
        connectedTrackItems[1] = controlPoints[controlPoints.Count-1].GetComponent<TrackItem>();

        // isSwappedDirection is true when both ends have the same Direction value.
        // directionCompatible must already hold two entries, since Init only reads it.
        if (directionCompatible[0] != directionCompatible[1])
        {
            isSwappedDirection = false;
        }
        else
        {
            isSwappedDirection = true;
        }
        // Starts the queue empty, so entries left in serialized data do not survive into play.
        subscription.Clear();
    
    }
	// Update is called once per frame
	void Update () {
	
	}
    
    public void Subscribe(TrackItem current, TrackItem next,TrackItem train)
    {
        if (next != null) { 
        if (next.trackItemType == TrackItemType.trackchange)
        {
            // The switch is wanted only when the next item is a track change under the same parent
            // as the current item, meaning both belong to the same object.
            if (next.gameObject.transform.parent == current.gameObject.transform.parent)
            {
                    if (train.GetComponent<TrainController>().isLog) {
                        
                        Debug.Log("Subscribe Track Change true:"+train.name + " item :" + current.name + " connnector:"+this.name);
                    }
                SubscribeSwitch(train,true, current);
            }
            else
            {
                    if (train.GetComponent<TrainController>().isLog) {
                        
                        Debug.Log("Subscribe Track Change false:"+train.name + " item :" + current.name + " connnector:"+this.name);
                    }
                SubscribeSwitch(train,false, current);
            }
        }
        else
        {
            SubscribeSwitch(train,false, current);
            }
            }
            else
            {
            Debug.Log("no next item to track changer, please check code");
            }
    }
    
    public void SubscribeSwitch(TrackItem train, bool isSwitch, TrackItem callingItem)
    {
        // Duplicates are matched by train name. An existing entry keeps its original switched
        // value, even when isSwitch differs.
        bool oldSubscriptionFound = false;
        for (int i = 0; i < subscription.Count; i++)
        {
            if (subscription[i].train.name == train.name)
            {
                if (train.GetComponent<TrainController>().isLog)
                {
                    
                    Debug.Log("Already Exists:" + train.name + " item : connnector:" + this.name+"  calling item" + callingItem.name);
                }
                oldSubscriptionFound = true;
            }
        }
        if (!oldSubscriptionFound)
        {
            if (train.GetComponent<TrainController>().isLog)
            {
                
                Debug.Log("Subscribed:" + isSwitch + " Train:" + train.name + " connnector:" + this.name + "  calling item" + callingItem.name);
            }
            subscription.Add(new TrackSubscription(train, isSwitch, callingItem));
        }

        if (train.GetComponent<TrainController>().isLog)
        {
            
            Debug.Log(this.name + "switched to :" + subscription[0].switched + "  train:" + subscription[0].train.name + "  calling item" + callingItem.name);
        }
        // The switch follows the head of the queue, not the caller. With queue [A false, B true],
        // B subscribing again leaves switchTracks false.
        switchTracks = subscription[0].switched;
    }
    
    public void removeSubscription(TrackItem train, TrackItem next)
    {
        bool isRemove = true;
        // The entry is kept when the next item is a track change parented to this connector, so
        // the train stays queued while it is still on this connector.
        if (next != null) { 
        if(next.trackItemType == TrackItemType.trackchange)
        if (this.transform == next.transform.parent)
        {
            isRemove = false;
            }
        }

            if (train.GetComponent<TrainController>().isLog) {
                
                Debug.Log("remove subs called, isremove"+isRemove+" changer:" +this.name);
            }
        if (isRemove)
        {
                string message = string.Empty;
                for (int i = 0; i < subscription.Count; i++)
                {
                    message+= "subs" + i + ":" + subscription[i].train.name + "  train:" + train.name + "\n";
                    if (subscription[i].train.name == train.name)
                    {
                        if (train.GetComponent<TrainController>().isLog)
                        {
                            
                            Debug.Log("REMOVED SUBS" + isRemove + " changer:" + this.name);
                        }
                        // Removes only the first matching entry. The break also prevents
                        // continuing the loop over a list that RemoveAt has just shifted.
                        subscription.RemoveAt(i);
                        subscription.TrimExcess();
                        break;
                    }
                }
                if (train.GetComponent<TrainController>().isLog)
                {
                    
                    Debug.Log(message);
                }
        }

        // If the queue is now empty, switchTracks keeps its last value.
        if (subscription.Count > 0)
        {
            switchTracks = subscription[0].switched;
        }
    }

    public TrackItem getSubscribedItem(int id)
    {
        // Returns null for an id at or past the end of the queue.
        if (id < subscription.Count)
        {
            return subscription[id].train;
            }
        return null;
    }
    //to verify if requester train is an subscribed and first train
    public bool compareWithFirstElement(TrackItem _train, TrackItem subscribed_checkpoint)
    {
        // Keeps the index of the last entry holding this train, compared by reference rather than
        // by name.
        int train_subscription_id = -1;
        for (int i =0; i<subscription.Count; i++)
        {
            if(subscription[i].train == _train)
            {
                train_subscription_id = i;
            }
        }
		if(train_subscription_id == -1)
			return false;

        // True only when the train is second in the queue, the head is another train from a
        // different checkpoint, and both want the unswitched state. For example, [X false from P,
        // T false from Q] with checkpoint Q gives true.
        if(subscription.Count>0 && subscription[0].checkPoint != subscribed_checkpoint && subscription[0].train != _train && subscription[0].switched == subscription[train_subscription_id].switched && !subscription[0].switched && train_subscription_id == 1)
        {
            return true;
        }
        return false;
    }

    //provide external user to subscribe to tracks
    public bool getSwitchState(TrackItem _train)
    {
        // Returns the first matching entry's flag. An unsubscribed train also gets false, the same
        // answer as an unswitched one.
        for (int i = 0; i < subscription.Count; i++)
        {
            if(subscription[i].train == _train)
            {
                return subscription[i].switched;
            }
        }
        return false;
    }
}
