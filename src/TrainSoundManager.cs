using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the engine, horn, brake and track-change sounds for one train, and keeps only the two
/// compartments nearest the camera audible.
/// </summary>
public class TrainSoundManager : MonoBehaviour
{
	public float speed;
	public float throttle;
	public float braking;
	public bool isStation;
	public bool isMute;
    public static bool isJunction;
    
    //enum to denote the state of the train during track interchange sound mechanism
    public enum TrackChangeSoundState
    {
        out_of_range,
        in_range,
        next_track_change,
        in_track_change_1,      // track change sound - startup state
        in_track_change_2       // idle state during train on connecting track
    }
    
	//reference variables
	public AudioSource engine;
	public AudioSource hornSound;
	public AudioSource brake_sound;
    public AudioSource SparkSound;
    public HornManager hornManger;
    public AudioSource trackChange_Sound;                 // audio source for when train is about to change intersections
    public AudioSource generator_Sound;
    public AudioSource generator;                        // generator sound for generator car in the train


    public AudioSource trackIntersection_EngineSound;    // enigne sound when the train is going through an interchange
    public AudioSource[] trackinteraction_EngineSound;     // engine sound array for different speeds on track interchange
    /// <summary>
    /// Pitch and volume tables indexed by sound slot; the three arrays must stay the same length.
    /// </summary>
    private float[] min_pitch = { 0.38f, 0.6f, 0.8f, 0.9f, 0.6f, 0.8f };
    private float[] max_pitch = { 1.45f, 1.2f, 1.15f, 1.38f, 1.4f, 1.1f };
    private float[] volume_map = { 0.8f, 0.6f, 1f, 1f, 1f, 1f };

	public EngineSoundInfo engineSoundInfo;

	public TrainController trainController;
	
    public GameObject compartmentSoundManager;

    //distance between the camera and each compartment
    public float[] distance;
    /// <summary>
    /// Sorted copy of distance, so distance keeps compartment order and can still be matched back
    /// to an index after sorting.
    /// </summary>
    public float[] duplicateDistacne;  //  duplicate is created here to avoid any error during swapping for sorting t an ascending order
    public float store;
    public int storeInt;
    public float min1;     // to check the nearest compartment sound manager to the camera in the first instance 
    public float min2;     //    to check the sconed nearest compartment sound manager to the camera in the first instance
    public float waitforSeconds;
    public float trackChangeSound_OFF;
    public float temp;
	    
    public List<CompartmentController> compartments = new List<CompartmentController>();

    //added to avoid sound while player is not in game
    public static bool isActive;
    
    //find nth compartment sound manager
    public Transform findCompartmentPoint;
    public int nth_Compartment;

    public static bool isInteractionSoundPlaying;
    
    //track interchange sound
    public float distancetoconnecting;
    public bool DistanceState = true;
    public bool trainDistancecheck = true;
    public GameObject PlayerDistance;
    public float InitialTrackchangeDistance;
    public int j;
    public int index;
    public float trackchangeInstantPoint;
    public string s;
    public int difference;
    public int firstdistance;
    public float traininitialDistance;
    public float maximumDistance;
    public GameObject previousTrackChange;
    
    //track change sound state
    public TrackChangeSoundState trackchangesoundstate;
    public bool connectingCheck;
    public bool track_change_track2;
	// Use this for initialization
	void Start () {

            isActive = false;   //added to avoid sound while player is not in game
            isJunction = false;
            isInteractionSoundPlaying = false;
            waitforSeconds = 0;
            // The parent is the train object; its name decides whether this is the player's train.
            PlayerDistance = transform.parent.gameObject;
            
           //finding the engine sound object attached to the 01 engine prefab
           if (transform.parent.transform.FindChild("EnginePower(Clone)").transform.FindChild("EngineSoundObject") != null)
           engineSoundInfo = transform.parent.transform.FindChild("EnginePower(Clone)").transform.FindChild("EngineSoundObject").GetComponent<EngineSoundInfo>();
          
        //referencing train controller class
        trainController = transform.parent.GetComponent<TrainController>();

        //calling getcomppartemnt funciton at first
        AddAllCompartments(trainController.connected_items[1].GetComponent<CompartmentController>());

        //instantiating the function to equip the compartments with sounds respectively
        AddCompartmentSound();

        // Sized after the compartments are collected, so both arrays hold exactly one slot per
        // compartment.
        distance = new float[compartments.Count];
        duplicateDistacne = new float[compartments.Count];

        // The engine sound object is moved under this manager, so engine and horn play from its
        // position.
        engineSoundInfo.transform.parent = transform;
        engineSoundInfo.transform.localPosition = Vector3.zero;
        engine = engineSoundInfo.engineClip;
        hornSound = engineSoundInfo.hornClip;
        hornSound.volume = 0.5f;

        hornSound.rolloffMode = AudioRolloffMode.Linear;
        hornSound.maxDistance = 100;

        findCompartmentPoint = transform.parent.transform.parent.transform.FindChild("CompartmentPoint(Clone)");

        StartCoroutine(refreshSoundManagers());

        // only player distance has to calculate the find nearby track function
        if (PlayerDistance.name == "player")
        StartCoroutine(IntersectSound());
    }
	

	// Update is called once per frame
	void Update () { 	
    
	if(!isMute){
		// Example: min_volume 0.2, throttle 1, volume_factor 0.6 gives 0.2 + 0.6/3 = 0.4.
		engine.volume = engineSoundInfo.min_volume + throttle * engineSoundInfo.volume_factor /3;
		engine.pitch = engineSoundInfo.min_pitch + throttle * engineSoundInfo.pitch_factor * 0.05f;
    
		if (speed > 0.01f){
			// Brake noise only while moving; braking 40 gives full volume 1.
			brake_sound.volume = braking/40;
		}else{
			brake_sound.volume = 0.0f;
		}

        //Player distance check - added to avoid sound while player is not in game
        if (PlayerDistance.name == "player")
            isActive = true;

	}

    //fading introduced to avoid clicking sound when volume is reduced to 0, in this case the volume is reduced to a given factor every second
    if(trackinteraction_EngineSound[0].volume > 0 || trackinteraction_EngineSound[1].volume > 0 || trackinteraction_EngineSound[2].volume > 0 || trackChange_Sound.volume > 0)
        soundFade();
	}
    /// <summary>
    /// Re-picks the nearest compartments every 0.3 s instead of every frame; the first wait gives
    /// Start time to finish.
    /// </summary>
    public IEnumerator refreshSoundManagers()
    {
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            findNearbyObject();
            yield return new WaitForSeconds(0.3f);
        }
    }
    public void AIsoundHorn() {
          StartCoroutine (aiHorn ());
    }

    private IEnumerator aiHorn() {

        soundHorn();
        yield return null;

        
    }

    public void soundHorn(){
        if (!hornSound.isPlaying) {
            hornSound.Play ();
        }
  
    }

    public void stopHorn(){
        hornSound.Stop ();
    }


    //
    // Function Name:Add All compartemnts
    // Description: 
    private void AddAllCompartments(CompartmentController cc){
    if(cc != null)
    {
        compartments.Add(cc);
        if(cc.connected_items[1] != null)
        AddAllCompartments (cc.connected_items [1].GetComponent<CompartmentController>());
    }
    }

    /// <summary>
    /// Gives every compartment a sound manager, disabled at first; findNearbyObject enables the
    /// nearest ones later.
    /// </summary>
    private void AddCompartmentSound()
    {
        if(compartments.Count != 0){
            for(int i = 0; i < compartments.Count; i++)
            {
                //create the compartment sound manager instance in the complete train
                compartmentSoundManager = (GameObject)Instantiate(Resources.Load("CompartmentSoundManager"));
                compartmentSoundManager.transform.parent = compartments[i].transform;
                compartmentSoundManager.transform.position = compartments[i].transform.position;
                compartments[i].transform.FindChild("CompartmentSoundManager(Clone)").GetComponent<CompartmentSoundManager>().gameObject.SetActive(false);
                
                //finding the generator compartment
                    // adding enviromental generator noise to compartment 1 as it acts as a pseudo generator component
                    if(compartments[i].coachmodeltype == CoachModel.Generator)
                    {
                        // The noise goes on the compartment before the generator car; a generator
                        // at index 0 would read index -1.
                        generator = compartments[i-1].gameObject.AddComponent<AudioSource>();
                        generator.clip = Resources.Load("SoundObjects/GeneratorCar6") as AudioClip;
                        generator.loop = true;
                        generator.volume = 0.5f;
                        generator.pitch = 1.5f;
                        generator.spatialBlend = 1f;
                        generator.rolloffMode = AudioRolloffMode.Linear;
                        generator.maxDistance = 5;
                        generator.Play();
                    }

                //only play the intersection sounds for the last compartment as it acts as the compartment in the middle of the train
                if(compartments.Count -1 == i){
                    //track interaction sound 
                    for(int j = 0; j<= 2; j++){
                        compartments[i].transform.FindChild("CompartmentSoundManager(Clone)").GetComponent<CompartmentSoundManager>().TrackInteractionCompSound[j].enabled = true;
                    }
                    compartments[i].transform.FindChild("CompartmentSoundManager(Clone)").GetComponent<CompartmentSoundManager>().trackChange_CompartmentSound.enabled = true;
                    
                    nth_Compartment = i;
                }

            }
        }
    }

    //Function Name: find the nearby track or object in the map and assign audio sounds accordingly  
    private void findNearbyObject()
    {
        // Both default to 0, so compartment 0 is never switched off when no second match is found.
        int firstInstanceStore = 0, secondInstanceStore = 0;
        
        for (int i = 0; i < compartments.Count; i++)
        { distance[i] = Vector3.Distance(Game.inputController.cameracontrols.mainCamera.transform.position, compartments[i].transform.position);
        duplicateDistacne[i] = distance[i];
        }

        //code to sort in an ascending order
        for (int j = 0; j < duplicateDistacne.Length; j++)
        {
            // Bubble sort; with a handful of compartments the n squared cost is small.
            for (int k = 0; k < duplicateDistacne.Length - 1; k++)
            {
                if (duplicateDistacne[k] > duplicateDistacne[k + 1])
                {
                    temp = duplicateDistacne[k];
                    duplicateDistacne[k] = duplicateDistacne[k + 1];
                    duplicateDistacne[k + 1] = temp;
                }
            }
        }

        min1 = duplicateDistacne[0];
        if (!Game.gameData.is_OnlyEngine)
        {
        // Needs at least two compartments; an engine-only train has one, so min2 is skipped there.
        min2 = duplicateDistacne[1];
        }

      for (int c = 0; c < distance.Length; c++)
      {
          // Exact float match back to the compartment index; equal distances enable every
          // compartment that matches.
          if (min1 == distance[c])
          {
            firstInstanceStore = c;
            //activate in both cases once if the nearest component is bogie/engine
            compartments[c].transform.FindChild("CompartmentSoundManager(Clone)").gameObject.SetActive(true);
            compartments[c].transform.GetComponentInChildren<CompartmentSoundManager>().IsMute = false;
          }

          if ((Game.gameData.is_DoubleEngine || !Game.gameData.is_OnlyEngine))
          { 
              if (min2 == distance[c])
              {
                secondInstanceStore = c;
                //activate in both cases once if the nearest component is bogie/engine
                compartments[c].transform.FindChild("CompartmentSoundManager(Clone)").gameObject.SetActive(true);
                compartments[c].transform.GetComponentInChildren<CompartmentSoundManager>().IsMute = false;
              }
          }
      }
      
        // Every compartment other than the two nearest is muted and then disabled after a delay.
        for (int d = 0; d < compartments.Count; d++)
        {
            if (d != firstInstanceStore && d != secondInstanceStore)
            {
                StartCoroutine(turnOffSound(d));
            }
        }
    
    }

    

    /// <summary>
    /// Mutes first and disables a second later, so the compartment sound can fade rather than cut
    /// off.
    /// </summary>
    public IEnumerator turnOffSound(int i)
    {
        if (compartments[i].transform.GetComponentInChildren<CompartmentSoundManager>() != null)
        {
            compartments[i].transform.GetComponentInChildren<CompartmentSoundManager>().IsMute = true;
            
            yield return new WaitForSeconds(1);

            // Checked again after the wait, because findNearbyObject may have switched it back on
            // (unmuted) meanwhile.
            if (compartments[i].transform.FindChild("CompartmentSoundManager(Clone)").gameObject.activeInHierarchy == true && compartments[i].transform.GetComponentInChildren<CompartmentSoundManager>().IsMute)
                compartments[i].transform.FindChild("CompartmentSoundManager(Clone)").gameObject.SetActive(false);
       }
    yield return null;
    }
   
    /* ================ Function to calculate the distance between two track items ================*/
    
    public int findDistance(GameObject connectingpointtrack)
    {
        //the first control point is handled as a separate case
        if (trainController.track_item[0].gameObject.name == "CP000")
        {
            difference = (int)trainController.track_item[0].gameObject.GetComponent<CurvySplineSegment>().Length;
            index = 0;
            return difference;
        }
        else
        {
        // Takes the digits after "CP" and builds the previous point's name with the same zero
        // padding, e.g. CP012 becomes CP011.
        string track_number = trainController.track_item[0].gameObject.name.Substring(2);
        var len = track_number.Length;       //length os the string number
        int number = int.Parse(track_number);   //to convert the string numeric value into an integer numeric value to compute the next tracks name
        number--;
        s = "CP";  // initilaized separately to seperate the name format and numeric value
        var numberText = "" + number;
        var digits = numberText.Length;
        
        // Adds len - digits zeros and then the number once.
        for (int i = 0; i < len; i++)
        {
            if (i < len - digits)
                s += "0";
            else
            { s += "" + number; break; }
        }

        difference = (int)trainController.track_item[0].gameObject.transform.parent.transform.FindChild(s).GetComponent<CurvySplineSegment>().Length;

        index = 1;
     return difference;
        }
    }
    //function to get distance between two track items ie distance of any track item to the connecting track that has a switch

public IEnumerator IntersectSound()
    {
        if (PlayerDistance.name == "player")
        {
            #region tracklogichandling

            // Waits until a track item exists and then measures distancetoconnecting once for each
            // approach.
            while (trainDistancecheck == true)
            {
                yield return null; yield return null;

                //find the initial control cord reading after receiving permission to move and track change is connecting
                traininitialDistance = trainController.current_position;

                //check if the track item[0] exists
                if(trainController.track_item[0] != null){
                //find the distance between the current track and the connecting track only for pc001
                distancetoconnecting = findDistance(trainController.track_item[0].gameObject);
                trainDistancecheck = false;
                break;
                }
                yield return null;
            }
            #region seperateLogicsForEachNestedInnerStatement
            // to check if there is next connecting track in line before switching to the new track and entering the state change from out of range to in range
            if (trainController.track_item[0] != null && trainController.is_connecting_spline == false && trackchangesoundstate == TrackChangeSoundState.out_of_range
                  && Mathf.Abs(trainController.current_position - trainController.track_item[0].track_position) < 3* distancetoconnecting )   
                    {
            #region trackAssignment
            // The direction test decides whether the trigger length is added to or taken from the
            // run-up distance.
            if (trainController.track_item[0].transform.parent.GetComponent<ConnectingTrack>().directionCompatible[index] == trainController.direction)
                {
                 
                        //variable max distance is initialized because the while loop cannot overwrite the maxdistance every time  
                        maximumDistance = (Mathf.Abs(traininitialDistance - trainController.track_item[0].GetComponent<SplineAlign>().Distance)) + distancetoconnecting;
                    }
                    else
                    {
                        //variable max distance is initialized because the while loop cannot overwrite the maxdistance every time 
                        maximumDistance = (Mathf.Abs(traininitialDistance - trainController.track_item[0].GetComponent<SplineAlign>().Distance)) - distancetoconnecting;
                    }
                    //implement state transition from out of range to inrange
                    trackchangesoundstate = TrackChangeSoundState.in_range;
            #endregion trackAssignment
                }
                if (trackchangesoundstate == TrackChangeSoundState.in_range)
                {
                    // if current track is connecting track then state change from in-range to track change-1
                    if (trainController.is_connecting_spline == true)
                    {
                        trackchangesoundstate = TrackChangeSoundState.in_track_change_1;
                    }
                    else if (maximumDistance - Mathf.Abs(traininitialDistance - trainController.current_position) < distancetoconnecting * 0.3f) //(stop interaction sound) //(state machine transition to state 1 - sound 3)
                    {
                        // if currentposition meets the condition then state change from in-range to next-track-change
                        StartCoroutine(interactionSound());
                        
                        //train is not yet entered the track] change, but the interaction sound has to be off 
                        trainDistancecheck = true;
                        trackchangesoundstate = TrackChangeSoundState.out_of_range;
                    }
                }
                else if (trackchangesoundstate == TrackChangeSoundState.in_track_change_1)
                {
                    //train has moved forward ie 10 units(distance to the connecting track) from its intial point, it is now in track change state
                    //track change sound and corresponding 'next track-change interaction'  sounds to be played and no state change
                    if (trainController.is_connecting_spline == true)
                    {
                        //to check which end of the connecting track is being triggered
                        if (index == 0)
                        {
                            if (trainController.current_position >= distancetoconnecting)
                            {
                                StartCoroutine(interactionSound());
                                trackchangesoundstate = TrackChangeSoundState.in_track_change_2;
                                //there is delay for the trackchange/intersection sound to play
                                if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) < 21)
                                    StartCoroutine(trackChangeSoundOff());
                            }
                        }
                        else if (trainController.current_position <= trainController.current_track.gameObject.GetComponent<CurvySpline>().Length - distancetoconnecting)
                        {
                            StartCoroutine(interactionSound());
                            trackchangesoundstate = TrackChangeSoundState.in_track_change_2;
                            //there is delay for the trackchange/intersection sound to play
                            if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) < 21)
                                StartCoroutine(trackChangeSoundOff());
                        }
                    }
                }
                //comes to the end od connecting track and is intially in the in-track-change phase/sound
                else if (trackchangesoundstate == TrackChangeSoundState.in_track_change_2)
                {
                    //need to call the play track change sound at rhs of the connecting track
                    if (index == 1)
                    {
                        //train has crossed the track change threshold/ train is passing the connecting track; intersection sound has to be called to stop
                        if (trainController.current_position < distancetoconnecting)
                        {
                            StartCoroutine(interactionSound());
                            //train is not yet entered the track] change, but the interaction sound has to be off 
                            trainDistancecheck = true;
                            trackchangesoundstate = TrackChangeSoundState.out_of_range;
                        }
                    }
                    else  if (trainController.current_position > trainController.current_track.gameObject.GetComponent<CurvySpline>().Length - distancetoconnecting)
                    {
                        StartCoroutine(interactionSound());
                        //train is not yet entered the track] change, but the interaction sound has to be off 
                        trainDistancecheck = true;
                        trackchangesoundstate = TrackChangeSoundState.out_of_range;
                    }
                }
            }  // simple player distance check 

            #endregion seperateLogicsForEachNestedInnerStatement
            #endregion tracklogichandling
        yield return null;
        // Restarts itself instead of looping, so each pass starts on a new frame.
        StartCoroutine(IntersectSound());
    }


    /*============================================  play track change sounds ==============================================*/
    public  IEnumerator interactionSound()
    {
        //in all situations
               bool isPlaying = false;
               float speed = Mathf.Abs(trainController.current_speed);   // the bands below, for the choice and the pitch, are in the controller's speed

                 Debug.Log(" interactionSound Called");

                for (int i = 0; i < 3; i++)
                {
                    if (trackinteraction_EngineSound[i].isPlaying == true)
                    {
                        isPlaying = true;
                    }
                }

                if (isPlaying == false)
                {
                    Debug.Log(" enters in if loop");

                    if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) < 2)
                    {
                        trackinteraction_EngineSound[0].volume = 0.0f;
                        trackinteraction_EngineSound[1].volume = 0.0f;
                        trackinteraction_EngineSound[2].volume = 0.0f;
                    }
                    else if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) > 2 && Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) <= 6)
                    {
                        trackChangeSound_OFF = 3;
                        trackinteraction_EngineSound[0].volume = 1.0f;
                        trackinteraction_EngineSound[0].Play();
                        // Example: speed 2.55 gives a percent of 0.5 in 0.1..5, so the pitch is
                        // 0.8 + 0.5 * 0.5 = 1.05.
                        trackinteraction_EngineSound[0].pitch = getValue(Mathf.Abs(getPercent((speed), 0.1f, 5)), 0.8f, 1.3f);
                    }
                    else if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) >= 6.1 && Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) <= 14)
                    {
                        trackChangeSound_OFF = 3;
                        trackinteraction_EngineSound[0].volume = 1.0f;
                        trackinteraction_EngineSound[0].Play();
                        trackinteraction_EngineSound[0].pitch = getValue(Mathf.Abs(getPercent((speed), 5, 13)), 1.0f, 1.5f);
                    }
                    else if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) >= 14.1 && Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) <= 22)
                    {
                        trackChangeSound_OFF = 2;
                        trackinteraction_EngineSound[1].volume = 1.0f;
                        trackinteraction_EngineSound[1].Play();
                        trackinteraction_EngineSound[1].pitch = getValue(Mathf.Abs(getPercent((speed), 13, 21)), 0.5f, 1.0f);
                    }
                    else if (Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) >= 22.1 && Mathf.Abs(transform.parent.GetComponent<TrainController>().current_speed) <= 40)
                    {
                        trackChangeSound_OFF = 1;
                        trackinteraction_EngineSound[2].volume = 1.0f;
                        trackinteraction_EngineSound[2].Play();
                        trackinteraction_EngineSound[2].pitch = getValue(Mathf.Abs(getPercent((speed), 21, 40)), 0.4f, 0.8f);
                    }
                    yield return null;

                }
    }
    
    public void stop()
    {
        for (int i = 0; i <= 2; i++)
        { trackinteraction_EngineSound[i].Stop(); }
    }

    public IEnumerator trackChangeSoundOff()
    {
        //track change sound 
        // play with a delay so that it is can be perceived by hearing brain
        trackChange_Sound.pitch = findCompartmentPoint.transform.FindChild("CompartmentSoundManager(Clone)").GetComponent<CompartmentSoundManager>().getValue(speed, 0.5f, 1.5f);
        trackChange_Sound.volume = 1.0f;
        yield return new WaitForSeconds(trackChangeSound_OFF);

    }

    /// <summary>
    /// Unclamped; values outside min..max give percents below 0 or above 1.
    /// </summary>
    public float getPercent(float value, float min, float max)
    {
        return (value - min) / (max - min);
    }

    public float getValue(float percent, float min, float max)
    {
        return min + percent * (max - min);
    }

    //applies to only track change engine sound, rest are on off 
    public void soundFade()
    {
        if (trainController.current_speed >= 2)
        {
            if (trackinteraction_EngineSound[0].volume != 0.0f)
            { trackinteraction_EngineSound[0].volume -= 0.01f; }
        }
        else
            trackinteraction_EngineSound[0].volume = 0.0f;

        if (trainController.current_speed >= 2)
        {
            if (trackinteraction_EngineSound[1].volume != 0.0f)
            { trackinteraction_EngineSound[1].volume -= 0.03f; }
        }
        else
            trackinteraction_EngineSound[1].volume = 0.0f;

        if (trainController.current_speed >= 2)
        {
            if (trackinteraction_EngineSound[2].volume != 0.0f)
            { trackinteraction_EngineSound[2].volume -= 0.06f; }
        }
        else
            trackinteraction_EngineSound[2].volume = 0.0f;

        if (trainController.current_speed >= 2)
        {
            if (trackChange_Sound.volume != 0.0f)
            { trackChange_Sound.volume -= 0.01f; }
        }
        else
            trackChange_Sound.volume = 0.0f;
    }

   
}
