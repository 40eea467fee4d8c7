/*
 * Runs the player's train each frame. It reads throttle and brake, computes speed, moves the
 * TrainController, and tracks the distance to the next station, speed limit, signal and track
 * change so the HUD can show them. Start hooks handlers onto the controller and path-finder
 * events, measures the coupling gaps once and launches the periodic coroutines.
 * pathFoundEventFired sets a new target station; CheckForStation starts StationChangeActivities
 * once the train halts inside the platform window, and that coroutine works the doors, then moves
 * on to the next station, reloads the scene at a junction, or ends the run after the last stop.
 * The four-slot arrays are shared by every check method and are cleared whenever an item is
 * crossed or a new path is found, while StationChangeActivitiesCheck stops the per-frame checks
 * from handling a stop again until the next path arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerTrainManager : MonoBehaviour
{
	Ray r;
	RaycastHit hitinfo;
	[SerializeField]
	public GameState gameState = GameState.playing;
	/// <summary>
	/// Remembers whether the signal panel is shown, so CheckForSignal toggles the panel only when
	/// the train enters or leaves the 3..near_limit window.
	/// </summary>
	public bool withinSignalRange;
	/// <summary>
	/// Shared by every script through the static field. It is in km/h: the speed readout shows it
	/// directly in km/h mode and multiplies by 0.6214 for mph. ApplySpeeds keeps it within
	/// 0..maxspeed and BufferCrash sets it to 0.
	/// </summary>
	public static float speed;
	public TrainController trainController;
	public int train_id;
	public int[] compartment_id;
	public int no_of_compartments;
	public GameObject last;
	/// <summary>
	/// Copy of the throttle position, taken at the start of every ApplySpeeds call.
	/// </summary>
	public static float CurrentAccelValue = 0f;
	/// <summary>
	/// Read from the "gameplay0" preference in Start. A value of 0 hides the brake handle and lets
	/// ApplySpeeds compute the brake itself through simpleAccelation.
	/// </summary>
	public static int Accelsimple;
	/// <summary>
	/// Taken from the first child in Start; ApplySpeeds needs it, so Start must have reached that
	/// line before the first Update.
	/// </summary>
	private EnginePowerCalculation powerCalculator;
	public float train_length;
	/// <summary>
	/// Absolute station distance at the moment a path was found; RelocateRoutine waits until the
	/// live station distance has moved more than 300 away from it.
	/// </summary>
	private float relocateDist;
	public MessageSystem messageSystem;
	public TrainSoundManager soundManager;
	/// <summary>
	/// Filled in Start from child objects named by door side; OpenDoor and CloseDoor work only on
	/// the list for the platform side.
	/// </summary>
	public List<GameObject> leftdoors = new List<GameObject>();
	public List<GameObject> rightdoors = new List<GameObject>();
	/// <summary>
	/// Static cursor into Realigning_pos used by the recursive ReassigningPosition; it goes back to
	/// 0 when it reaches the list count.
	/// </summary>
	public static int rounding = 0;
	/// <summary>
	/// Set from Game.compartment_count when the class is loaded and set again in Start: 8
	/// compartments give 4, 7 give 7/2+1 = 4.
	/// </summary>
	public static int middle_compartment = Game.compartment_count;
	public static float lever_value = 0f;
	/// <summary>
	/// Starts at 200 but Start raises it to 400 before the first frame; ApplySpeeds stops adding
	/// engine power above it and clamps speed to it.
	/// </summary>
	public static int maxspeed = 200;     
	/// <summary>
	/// setSignalActive clears this whenever the signal panel is toggled, and SpeedChangeFunc sets
	/// it once the train halts at a red light, so the stop message is queued once per approach.
	/// </summary>
	public bool stoppedAtSignal = true;
	public static bool isTrainSoundManger = false;
	/// <summary>
	/// Update changes this only on the transitions speed 0 → positive and positive → 0, so
	/// SpeedChangeFunc runs once per start or halt.
	/// </summary>
	public PlayerState state = PlayerState.stopping;
	public DoorState doorState = DoorState.close;
	/// <summary>
	/// Written by OpenDoor and read by CloseDoor, so the doors that close are the ones that were
	/// opened.
	/// </summary>
	public PlatFormPosition platFormPosition = PlatFormPosition.left;
	/// <summary>
	/// Per-slot cache of the next item along the path. The check methods read slot 0 as track
	/// change, 1 as speed limit, 2 as station and 3 as signal; null means the slot must be fetched
	/// again from the path finder.
	/// </summary>
	public TrackItem[] stored_track_item = new TrackItem[4];
	/// <summary>
	/// Train position and spline at the time the slot's distance was sampled; getDistanceToItems
	/// works out the live distance from the travel since then.
	/// </summary>
	public float[] stored_train_pos = new float[4];
	private CurvySpline[] stored_train_track = new CurvySpline[4];
	/// <summary>
	/// Live distance per slot; 15000 marks "no item", and a negative result clears the slot so the
	/// next item is fetched.
	/// </summary>
	public float[] dist_to_trackitem = new float[4];
	public float[] stored_distance = new float[4];
	/// <summary>
	/// True once a slot has a base distance sampled on the current spline; cleared so that
	/// getDistanceToItems samples again.
	/// </summary>
	public bool[] isSameTrack = new bool[4];
	/// <summary>
	/// Only slot 0 is read, by CheckForTrackChange. Start sets it to true, so the first frame
	/// without a track change hides the track-change widgets.
	/// </summary>
	public bool[] isShowing = new bool[4];
	public bool[] engineIn = new bool[3];
	/// <summary>
	/// Last signal state read and last state drawn; refreshSignalLights runs only when they differ.
	/// </summary>
	private int traincon_state = 6;
	private int stored_state = 5;
	private List<GameObject> dependantTrainsList = new List<GameObject> ();
	/// <summary>
	/// Scratch values for ApplySpeeds: speed_dt sums this frame's speed change from engine power
	/// and drag so that simpleAccelation can judge it.
	/// </summary>
	private float temp_speed;
	private float speed_dt;
	/// <summary>
	/// Scratch flag shared by CheckForSignal, CheckForTrackChange and getDistanceToSpeedLimit; each
	/// of them sets it to false before use.
	/// </summary>
	private bool condition;

	void Start ()
	{
		// Any exception skips the rest of the setup; only the stack trace is passed to the
		// handler.
		try {

			engineIn [0] = false;
			engineIn [1] = false;
			engineIn [2] = false;

			//Instantiate Score Manager
			GameObject scoreManager =  new GameObject("ScoreManager");
			// The score manager is created as a child of the train so it lives and dies with it;
			// Init runs before any penalty call.
			scoreManager.transform.parent = this.gameObject.transform;
			scoremanager = scoreManager.AddComponent<ScoreManager>();
			scoremanager.Init();
			speed = 0f;
			state = PlayerState.stopping;
			playerPathStatus = PlayerPathStatus.no_path;
			// A value of 0 selects the assisted brake mode, in which the on-screen brake handle is
			// hidden by scaling it to zero.
			Accelsimple = PlayerPrefs.GetInt ("gameplay0");
			if (Accelsimple == 0) {
				Game.inputController.accbrakecontrols.brakeHandle.transform.localScale = Vector3.zero;
			}
			// Preference value 0 means km/h; any other value switches both unit labels to MPH, and
			// the readouts convert with 0.6214.
			is_kmph = PlayerPrefs.GetInt ("gameplay4") == 0 ? true : false;
			if (!is_kmph) {
				Game.messagingSystem.alertUnit [3].text = "\tMPH";
				Game.messagingSystem.alertUnit [2].text = "\tMPH";
			}
			gameState = GameState.playing;
			// Preference value 0 limits the look-ahead to 300; otherwise it is 10000. This
			// distance decides when the signal, track change and next speed limit readouts appear.
			near_limit = PlayerPrefs.GetInt ("gameplay5") == 0 ? 300 : 10000;
			// The sound manager prefab is loaded from Resources and placed at the train's origin
			// with no rotation, so it follows the train.
			soundManager = ((GameObject)Instantiate (Resources.Load ("trainsoundmanager"))).GetComponent<TrainSoundManager> ();
			soundManager.gameObject.transform.parent = transform;
			soundManager.gameObject.transform.localPosition = Vector3.zero;
			soundManager.gameObject.transform.localEulerAngles = Vector3.zero;
			Game.camTargetCount = Game.inputController.pauseMenuManager.no_path_message.GetComponent<UnityEngine.UI.Text> ();
			// Scans every transform under the parent of Game.player. Each child with one of the
			// four exact door names gets a DoorScript set to its side and turning direction, and
			// is added to the left or right list. A name that does not match is ignored.
			Transform[] doors = (Game.player.transform.parent).GetComponentsInChildren<Transform> ();
			leftdoors.Clear ();
			rightdoors.Clear ();
			for (int i = 0; i < doors.Length; i++) {
				if (doors [i].gameObject.name == "left_door_clockwise") {
					doors [i].gameObject.AddComponent<DoorScript> ();
					doors [i].gameObject.GetComponent<DoorScript> ().clockwise = true;
					doors [i].gameObject.GetComponent<DoorScript> ().right = false;
					leftdoors.Add (doors [i].gameObject);
				}
				else if (doors [i].gameObject.name == "left_door_anticlockwise") {
					doors [i].gameObject.AddComponent<DoorScript> ();
					doors [i].gameObject.GetComponent<DoorScript> ().clockwise = false;
					doors [i].gameObject.GetComponent<DoorScript> ().right = false;
					leftdoors.Add (doors [i].gameObject);
				}
				else if (doors [i].gameObject.name == "right_door_clockwise") {
					doors [i].gameObject.AddComponent<DoorScript> ();
					doors [i].gameObject.GetComponent<DoorScript> ().clockwise = true;
					doors [i].gameObject.GetComponent<DoorScript> ().right = true;
					rightdoors.Add (doors [i].gameObject);
				}
				else if (doors [i].gameObject.name == "right_door_anticlockwise") {
					doors [i].gameObject.AddComponent<DoorScript> ();
					doors [i].gameObject.GetComponent<DoorScript> ().clockwise = false;
					doors [i].gameObject.GetComponent<DoorScript> ().right = true;
					rightdoors.Add (doors [i].gameObject);
				}
			}
			// Works out the middle compartment from the count: even counts give half, odd counts
			// give half rounded up.
			if (Game.compartment_count % 2 == 0) {
				middle_compartment = Game.compartment_count / 2;
			} else {
				middle_compartment = (Mathf.RoundToInt (Game.compartment_count)) / 2 + 1;
			}

			// Every slot starts empty at the 15000 sentinel, with isShowing true so the first
			// check hides any stale widgets.
			for (int i = 0; i < 4; i++) {
				stored_train_pos [i] = 0.0f;
				stored_train_track [i] = null;
				dist_to_trackitem [i] = 15000f;
				stored_distance [i] = 0.0f;
				isSameTrack [i] = false;
				isShowing [i] = true;
			}
			stored_state = 5;
			// Marks the controller as the player's and subscribes four handlers; OnDestroy must
			// remove the same four.
			trainController = this.gameObject.GetComponent<TrainController> ();
			trainController.isPlayer = true;
			trainController.pathFinder.pathFoundEvent += new TrainPathFinder.FindPathDelegate (pathFoundEventFired);
			trainController.trainSignalCrossed += new TrainController.TrainControllerDelegate (SignalCrossed);
			trainController.pathFinder.trackItemCrossed += new TrainPathFinder.TrackItemCrossed(onTrackItemCrossed);
			trainController.pathFinder.trackItemCrossedInPath += new TrainPathFinder.TrackItemCrossed(onTrackItemCrossedInPath);
			// Enables the checks, then the first-stop StationChangeActivities coroutine turns them
			// off again until a path is found.
			StationChangeActivitiesCheck = true;
			StartCoroutine (OverspeedingCheckRoutine ());
			// Measures the coupling gaps once from the initial spline distances;
			// ReassigningPositionLoop relies on this list and first runs 3 seconds later.
			RetakingTrainPosition (this.gameObject.GetComponent<TrackItem> ());
			powerCalculator = transform.GetChild (0).GetComponent<EnginePowerCalculation> ();
			messageSystem = GameObject.Find ("MessageMenu").GetComponent<MessageSystem> ();
			messageSystem.init ();
			StartCoroutine (StationChangeActivities (true));
			StartCoroutine (SpeedLimitCheck ());
			maxspeed = 400;
			StartCoroutine (ReassigningPositionLoop ());
			StartCoroutine(ReverseBufferCheckCoroutine());
			// The station distance text starts yellow. DistToStationGreen only swaps between exact
			// yellow and green, so this starting colour is what makes the swap work.
			Game.messagingSystem.alertText[4].color=(Color)gameUIyellow;
		} catch (Exception ex) {
			FeatureManager.handleException (ex.StackTrace.ToString());
		}
	}

	void OnDestroy ()
	{
		// Removes the handlers added in Start. Delegates compare by target and method, so new
		// delegate instances remove the existing subscriptions.
		trainController.trainSignalCrossed -= new TrainController.TrainControllerDelegate (SignalCrossed);
		trainController.pathFinder.pathFoundEvent -= new TrainPathFinder.FindPathDelegate (pathFoundEventFired);
		trainController.pathFinder.trackItemCrossed -= new TrainPathFinder.TrackItemCrossed(onTrackItemCrossed);
		trainController.pathFinder.trackItemCrossedInPath -= new TrainPathFinder.TrackItemCrossed(onTrackItemCrossedInPath);
	}

	public void pathFoundEventFired ()
	{
		
		try {
			// Only reacts when the path finder's target equals the next scheduled station id, so
			// paths found for anything else are ignored; an index out of range ends up in the
			// catch.
			if (Game.gameData.stationid [Game.next_station_index] == trainController.target_station) {
				StartCoroutine (pathFoundEventFiredCoroutine ());
			}
		} catch (Exception ex) {
			FeatureManager.handleException (ex.StackTrace.ToString());
		}

	}

	IEnumerator pathFoundEventFiredCoroutine ()
	{
		// The previous target is kept so currentStation changes only when the destination really
		// changes.
		TrackItem previousTargetStation = Game.target_station;
		// The last node of the selected path is taken as the destination station.
		Game.target_station = trainController.pathFinder.selected_path.path [trainController.pathFinder.selected_path.path.Count - 1];

		// Link ids are copied only when the destination has a PlatformController.
		if (trainController.pathFinder.selected_path.path [trainController.pathFinder.selected_path.path.Count - 1].GetComponent<PlatformController> ()) {
			Game.link_stationId = trainController.pathFinder.selected_path.path [trainController.pathFinder.selected_path.path.Count - 1].GetComponent<PlatformController> ().station_id;
			Game.link_platformId = trainController.pathFinder.selected_path.path [trainController.pathFinder.selected_path.path.Count - 1].GetComponent<PlatformController> ().platform_id;
		}
		if (previousTargetStation != Game.target_station) {
			Game.currentStation = Game.target_station;
		}
		// Stored as an absolute value so RelocateRoutine can compare it with later station
		// distances.
		relocateDist = Mathf.Abs (trainController.pathFinder.getDistanceToStation ());
	 
			// Empties every slot so each one is fetched again along the new path on the next
			// check.
			for (int i = 0; i < 4; i++) {
				stored_track_item [i] = null;
				dist_to_trackitem [i] = 15000f;
			}

		CheckForTrackItems ();
		// Re-enables the per-frame checks that StationChangeActivities turned off at the last
		// stop.
		StationChangeActivitiesCheck = true;
		// The relocation watcher, the in_path status and the stopper marker are set up one second
		// after the path is found.
		yield return new WaitForSeconds (1);
		StartCoroutine (RelocateRoutine ());
		playerPathStatus = PlayerPathStatus.in_path;
		// Moves the stopper marker under the new target station at a fixed local offset and
		// rotation.
		Game.inputController.stopper.transform.parent = (Game.target_station.transform);
		Game.inputController.stopper.transform.localPosition = new Vector3 (0.0f, 0.142f, 0.0f);
		Game.inputController.stopper.transform.localEulerAngles = new Vector3 (0.0f, 90.0f, 0.0f);
		// The accelerator comes back only when the render camera is off, sparkSound is set and the
		// doors are closed.
		if (!Game.renderCamScript.isRenderCamActive && Game.inputController.cameracontrols.sparkSound && doorState== DoorState.close) {
			Game.inputController.accbrakecontrols.HideorShowAccelerator (true);
		}

	}

	void OpenDoor (bool firstTime = false)
	{
		Debug.Log ("opendoor");
		// HUD, game menu, throttle percentage, path message and accelerator are all hidden while
		// the doors are open; CloseDoor brings the path message and accelerator back.
		Game.inputController.pauseMenuManager.Hud_Component.SetActive (false);
		Game.inputController.pauseMenuManager.gamemenu_Component.SetActive (false);
		Game.inputController.pauseMenuManager.accel_percentage.SetActive (false);
		Game.messagingSystem.PathFound (false);
		Game.inputController.accbrakecontrols.HideorShowAccelerator (false);
		doorState = DoorState.open;
		// At the first stop the train stands at currentStation, before any target exists; later
		// stops use target_station.
		if (firstTime) {
			platFormPosition = Game.currentStation.GetComponent<PlatformController> ().platformPosition;
		} else {
			platFormPosition = Game.target_station.GetComponent<PlatformController> ().platformPosition;
		}
		// Starts with an empty list, so a platform side with no doors leaves passengers with no
		// targets.
		HumanMovement.possibleTargets = new List<GameObject> ();
		if (platFormPosition == PlatFormPosition.left) {
			Debug.Log ("leftdoors.Count\t" + leftdoors.Count);
			if (leftdoors.Count > 0) {
				Debug.Log ("leftdoor entry 1");
				if (Game.peopleManager != null) {
					Debug.Log ("leftdoor entry 2");
					// Passenger targets are this door list; positions and rotations are recorded
					// now, while the doors are still closed.
					HumanMovement.possibleTargets = leftdoors;
					Debug.Log ("leftdoors.count\t" + leftdoors.Count);
					Debug.Log ("HumanMovement.possibleTargets.count\t" + HumanMovement.possibleTargets.Count);
					HumanMovement.possibleTargetspos = new Vector3[HumanMovement.possibleTargets.Count];
					HumanMovement.possibleTargetsrot = new Vector3[HumanMovement.possibleTargets.Count];
					for (int i = 0; i < HumanMovement.possibleTargets.Count; i++) {
						Debug.Log ("HumanMovement.possibleTargets[" + i + "]\t" + HumanMovement.possibleTargets [i]);
						HumanMovement.possibleTargetspos [i] = HumanMovement.possibleTargets [i].transform.position;
						HumanMovement.possibleTargetsrot [i] = HumanMovement.possibleTargets [i].transform.eulerAngles;
					}
				}
				// Doors on the platform side open whether or not a people manager exists.
				for (int i = 0; i < leftdoors.Count; i++) {
					leftdoors [i].GetComponent<DoorScript> ().OpenDoor ();
				}
			}
		} else {
			if (rightdoors.Count > 0) {
				if (Game.peopleManager != null) {
					HumanMovement.possibleTargets = rightdoors;
					HumanMovement.possibleTargetspos = new Vector3[HumanMovement.possibleTargets.Count];
					HumanMovement.possibleTargetsrot = new Vector3[HumanMovement.possibleTargets.Count];
					for (int i = 0; i < HumanMovement.possibleTargets.Count; i++) {
						HumanMovement.possibleTargetspos [i] = HumanMovement.possibleTargets [i].transform.position;
						HumanMovement.possibleTargetsrot [i] = HumanMovement.possibleTargets [i].transform.eulerAngles;
					}
				}
				for (int i = 0; i < rightdoors.Count; i++) {
					rightdoors [i].GetComponent<DoorScript> ().OpenDoor ();
				}
			}
		}
	}

	void CloseDoor ()
	{
		// Closes the side recorded by the last OpenDoor call.
		if (platFormPosition == PlatFormPosition.left) {
			for (int i = 0; i < leftdoors.Count; i++) {
				leftdoors [i].GetComponent<DoorScript> ().CloseDoor ();
			}
		} else {
			for (int i = 0; i < rightdoors.Count; i++) {
				rightdoors [i].GetComponent<DoorScript> ().CloseDoor ();
			}
		}
		doorState = DoorState.close;
		// The controls are restored only when a path has been found; otherwise the accelerator
		// stays hidden.
		if (trainController.pathFinder.selected_path != null) {
			// Looks up the current engine among the children of Infos[0]. For a diesel engine
			// reLoadScene is cleared and the controls are shown, unless the render camera is
			// active.
			for (int i = 0; i < MenuITS.allAssetManager.Infos [0].transform.childCount; i++) {
				if (Game.gameData.engine_id == MenuITS.allAssetManager.Infos [0].transform.GetChild (i).GetComponent<AssetBundleClass> ().id && MenuITS.allAssetManager.Infos [0].transform.GetChild (i).GetComponent<EngineClass> ().motiveType == MOTIVE_TYPE.DIESEL) 
				{
					Game.reLoadScene = false;
					if (Game.renderCamScript.isRenderCamActive) {
						Game.messagingSystem.PathFound (false);
						Game.inputController.accbrakecontrols.HideorShowAccelerator (false);
					} else {
						Game.messagingSystem.PathFound (true);
						Game.inputController.accbrakecontrols.HideorShowAccelerator (true);
					}
				}
			}
			// Repeats the show or hide when sparkSound or reLoadScene is set, so electric engines
			// are covered once their sparks are on.
			if (Game.inputController.cameracontrols.sparkSound || Game.reLoadScene) {
				if (Game.renderCamScript.isRenderCamActive) {
					Game.messagingSystem.PathFound (false);
					Game.inputController.accbrakecontrols.HideorShowAccelerator (false);
				} else {
					Game.messagingSystem.PathFound (true);
					Game.inputController.accbrakecontrols.HideorShowAccelerator (true);
				}
			}
		}
	}

	IEnumerator StationChangeActivities (bool firsttime = false)
	{
		// The banner ad is shown only when the "showAd" preference is 1.
		if (PlayerPrefs.GetInt ("showAd") == 1) {
			Debug.Log ("Showads");
			UIManager.adObject.bannerShow ();
		} else {
			Debug.Log ("show not called");
		}
		// Clearing the flag stops CheckForTrackItems and CheckForStation from starting this
		// coroutine again while it runs; pathFoundEventFiredCoroutine sets it back.
		playerPathStatus = PlayerPathStatus.no_path;
		StationChangeActivitiesCheck = false;
		
		TrackItem tempstation = null;
		bool condition;

		if (firsttime) {
			Game.inputController.cameracontrols.StationCamera (Game.currentStation);
			// Waits one frame after switching to the station camera before placing people and
			// hiding whichever loading screen exists.
			yield return null;
			if (Game.peopleManager != null && Game.currentStation.transform.FindChild ("people")) {
				Game.peopleManager.SetPeople (Game.currentStation.transform.FindChild ("people").gameObject);
			}
			if (Game.loadingScreenMenu != null) {
				Game.loadingScreenMenu.SetActive (false);
			}
			else{
				Game.loadingAssetsScreenGame.SetActive(false);
			}
			Canvas.ForceUpdateCanvases ();
			// Holds for 3 seconds before showing the input controls again by restoring their
			// scale.
			yield return new WaitForSeconds (3);
			Game.inputController.gameObject.transform.localScale=new Vector3(1,1,1);
			condition = true;
		} else {
			// Scores the stop: one more station, plus accuracy points from the absolute station
			// distance, passed to Remap with the ranges 0–30 and 100–0.
			scoremanager.stationsStopped++;
			scoremanager.stopAccuracyPoints += (int)AccBrakeControls.Remap (Mathf.Abs (dist_to_trackitem [2]), 0, 30, 100, 0);
			Game.inputController.cameracontrols.StationCamera (Game.target_station);
			// More stops remain only if the index is below the last one: with 3 target stations,
			// index 1 continues and index 2 ends the run through EndGameRoutine(22).
			condition = Game.next_station_index < Game.total_target_stations - 1 ? true : false;
		}
		OpenDoor (firsttime);
		if (condition) {
			if (!firsttime) {
				// Moves to the next scheduled station before the reached message, the platform
				// lookup and the target update, all of which read it.
				Game.next_station_index++;
				CityClass currentCityClass = MenuITS.allAssetManager.GetCityClassFromID (trainController.target_station);
				messageSystem.kind [5].phrase = "REACHED";
				messageSystem.kind [5].phrase += ":\t" + currentCityClass.name.ToUpper ();
				messageSystem.messageQueue (5);
				// A city with two or more routes is a junction and needs a scene reload; otherwise
				// the next platform is looked up on the current track set.
				bool isjunction = currentCityClass.route_id.Count < 2 ? false : true;
				Game.platform_id = Game.target_station.GetComponent<PlatformController> ().platform_id;
				if (!isjunction) {
					// Polls the track manager once per frame until it returns the next station's
					// platform.
					do {
						tempstation = GameController.trackManager.getStation (Game.target_station.GetComponent<PlatformController> ().station_id, Game.gameData.stationid [Game.next_station_index], Game.target_station.GetComponent<PlatformController> ().platform_id);
						if (tempstation == null) {
							yield return null;
						}
					} while (tempstation == null);
					trainController.target_station = Game.gameData.stationid [Game.next_station_index];
					// When the next platform faces the other way and the train is not reversing,
					// the train is swapped end for end.
					if (trainController.direction != tempstation.GetComponent<PlatformController> ().direction && !trainController.isReverse) {
						Game.trainManager.SwappingTrainOnepoint (this.gameObject.GetComponent<TrackItem> ());
					}
				} else {
					// Shows both loading screens and keeps the asset loading screen alive across
					// the scene load.
					Game.inputController.loadingScreenGame.SetActive(true);
					Game.loadingAssetsScreenGame.SetActive(true);
					Game.loadingAssetsScreenGame.transform.parent=null;
					DontDestroyOnLoad(Game.loadingAssetsScreenGame);
					// Trims the schedule so it starts at the station just reached: with ids
					// [10,20,30,40] and the index now 2, it becomes [20,30,40].
					int temp_index = Game.next_station_index - 1;
					List<int> temp_stationid = new List<int> ();
					for (int i = temp_index; i < Game.gameData.stationid.Count; i++) {
						temp_stationid.Add (Game.gameData.stationid [i]);
					}
					Game.gameData.stationid.Clear ();
					Game.gameData.stationid = temp_stationid;
					yield return null;
                    
					// The new track set comes from that station's routes: route 1 when heading
					// forward, route 0 otherwise.
					if (this.GetComponent<TrainController> ().direction == Direction.forward) {
						Game.gameData.tier = MenuITS.allAssetManager.GetCityClassFromID (Game.gameData.stationid [0]).route_id [1];
					} else {
						Game.gameData.tier = MenuITS.allAssetManager.GetCityClassFromID (Game.gameData.stationid [0]).route_id [0];
					}
					StartCoroutine (SenceReLOad ());
				}
			}

			// At later stops passengers get off first, then after 2 seconds they board; at the
			// first stop they only board.
			if (Game.peopleManager != null) {
				if (!firsttime) {
					StartCoroutine (Game.peopleManager.DeTrainPeople ());
					yield return new WaitForSeconds (2);
				}
				StartCoroutine (Game.peopleManager.EnTrainPeople ());
			}
			// The boarding message depends on whether the consist is passenger coaches; a lone
			// engine queues none.
			if (!Game.gameData.is_OnlyEngine) {
				if (MenuITS.allAssetManager.GetAssetFromID (Game.gameData.coach_id).GetComponent<CoachClass> ().coachType == CoachType.COACH) {
					messageSystem.messageQueue (23);
				} else {
					messageSystem.messageQueue (28);
				}
			}
			// A train left in reverse is switched back before departing.
			if (trainController.isReverse) {
				Game.inputController.FwdRevBtnFunc ();
			}
			// At later stops the old track subscriptions are dropped and a new path search starts;
			// its result runs pathFoundEventFired.
			if (!firsttime) {
				GameController.trackManager.unsubscribeAll (trainController);
				StartCoroutine (trainController.pathFinder.findAllPaths ());
			}
			// Dwell time: the doors stay open 10 seconds, and the messages then depend on whether
			// the path search has succeeded.
			yield return new WaitForSeconds (10);
			if (trainController.pathFinder.selected_path != null) {
				if (!Game.gameData.is_OnlyEngine) {
					if (MenuITS.allAssetManager.GetAssetFromID (Game.gameData.coach_id).GetComponent<CoachClass> ().coachType == CoachType.COACH) {
						messageSystem.messageQueue (24);
					} else {
						messageSystem.messageQueue (30);
					}
				}
			} else {
				if (!Game.gameData.is_OnlyEngine) {
					messageSystem.messageQueue (25);
				}
			}
			// Doors close after the dwell whether or not a path was found.
			CloseDoor ();
			// At the first stop the pantograph is raised for non-diesel engines. When the engine
			// is diesel or the scene was reloaded, the saved camera angle is restored, falling
			// back to camera 0 if that angle is disabled, and the HUD is shown.
			if (firsttime) {
				for (int i = 0; i < MenuITS.allAssetManager.Infos [0].transform.childCount; i++) {
					if (Game.gameData.engine_id == MenuITS.allAssetManager.Infos [0].transform.GetChild (i).GetComponent<AssetBundleClass> ().id) {
						if (MenuITS.allAssetManager.Infos [0].transform.GetChild (i).GetComponent<EngineClass> ().motiveType != MOTIVE_TYPE.DIESEL && !Game.reLoadScene) {
							Game.inputController.cameracontrols.Panthograph_Ani ((this.transform.parent).gameObject, false, trainController.direction, Game.reLoadScene);
						} else {
							if (MenuITS.allAssetManager.Infos [0].transform.GetChild (i).GetComponent<EngineClass> ().motiveType != MOTIVE_TYPE.DIESEL) {
								Game.inputController.cameracontrols.Panthograph_Ani ((this.transform.parent).gameObject, false, trainController.direction, Game.reLoadScene);
							}
							Game.inputController.cameracontrols.sparkSound = true;
							CameraControls.camnum = PlayerPrefs.GetInt ("lastCameraAngle");

							if (Game.inputController.cameracontrols.isCameraEnabled [CameraControls.camnum]) {
								Game.inputController.cameracontrols.CameraScripts (CameraControls.camnum);
							} else {
								CameraControls.camnum = 0;
								Game.inputController.cameracontrols.CameraScripts (CameraControls.camnum);
							}
							Game.inputController.pauseMenuManager.Hud_Component.SetActive (true);
						}
					}
				}
			} else {
				// At later stops the camera goes back to the controller's current camera count and
				// the HUD is shown.
				CameraControls.camnum = Game.inputController.cameracontrols.CamCount;
				Game.inputController.cameracontrols.CameraScripts (Game.inputController.cameracontrols.CamCount);
				Game.inputController.pauseMenuManager.Hud_Component.SetActive (true);
			}
		} else {
			// No stops remain, so the run ends with the success message type.
			StartCoroutine (EndGameRoutine (22));
		}
		yield return null;
	}

	public IEnumerator SenceReLOad ()
	{
		// Frees the loaded asset bundles and forces a garbage collection, with 2-second pauses,
		// before loading the track scene.
		MenuITS.assetBundleDownload.removeFromMemory ();
		yield return new WaitForSeconds (2);
		
		GC.Collect ();
		yield return new WaitForSeconds (2);
		// Tier 0 loads the local track set; any other tier loads the server track set.
		if (Game.gameData.tier == 0) {
			SceneManager.LoadScene ("TrackSet0");
		} else {
			SceneManager.LoadScene ("TrackSet_Server");
		}
	}

	//speed calculations start 
	public void ApplySpeeds ()
	{
		// The order matters: engine power, then drag, then the assisted brake, then the brake,
		// then clamping. Engine power is skipped above maxspeed, so drag and brake can still bring
		// the speed down.
		CurrentAccelValue = Game.inputController.accbrakecontrols.accCounterTranslation;
		if (speed <= maxspeed) {
			temp_speed = speed;
			speed = powerCalculator.calculateSpeed (speed, Game.inputController.accbrakecontrols.accCounterTranslation);
			speed_dt = speed - temp_speed;
		}
		// Drag is applied every frame and added to speed_dt, so speed_dt holds the frame's net
		// change before braking.
		temp_speed = speed;
		speed = decelaration (speed);
		speed_dt += speed - temp_speed;
		if (Accelsimple == 0) {

			// In assisted mode the brake position is written from the net change; simpleAccelation
			// returns full brake when the throttle is near zero.
			Game.inputController.accbrakecontrols.brakeCounterTranslation = simpleAccelation (speed_dt);
		}

		// The brake removes up to 7 units per second: at brake 0.5 and a 0.02 s frame, speed 100
		// becomes 99.93.
		speed -= Game.inputController.accbrakecontrols.brakeCounterTranslation * 7f * Time.deltaTime;
		if (speed <= 0) {
			speed = 0;
		}
		if (speed > maxspeed) {
			speed = maxspeed;
		}
		// The controller speed is the clamped speed scaled by 0.205, with its sign taken from the
		// travel direction.
		if (trainController.direction == Direction.forward) {
			trainController.current_speed = speed * 0.205f;
		} else {
			trainController.current_speed = -speed * 0.205f;
		}
		// The readout shows whole km/h, or km/h times 0.6214 for mph: 100 shows as 62.
		if (is_kmph) {
			Game.messagingSystem.alertText [3].text = Mathf.RoundToInt (Mathf.Abs (speed)) + string.Empty;
		} else {
			Game.messagingSystem.alertText [3].text = Mathf.RoundToInt (Mathf.Abs (speed * 0.6214f)) + string.Empty;
		}
	}



	public void SpeedChangeFunc (bool zero)
	{

		// On a halt the forward/reverse button is refreshed. If the train stopped while a red
		// signal is shown and has not been flagged yet, the stop message is queued (only while in
		// a path) and the stop is recorded.
		if (zero) {
			Game.inputController.FwdRevBtnTrainHalt (true);
			if (!stoppedAtSignal) {
				if (Game.messagingSystem.SignalDisplay.activeInHierarchy) {
					if (Game.messagingSystem.SignalLight.GetComponent<Image> ().color == (Color)gameUIred) {
						if (playerPathStatus == PlayerPathStatus.in_path) {
							messageSystem.messageQueue (9);
						}
						stoppedAtSignal = true;
					}
				}
			}
		} else {
			Game.inputController.FwdRevBtnTrainHalt (false);
		}
	}


	private void Update ( )
	{
		
		// Changes state only on the transition, so SpeedChangeFunc is not called again every frame
		// while stopped or moving.
		if (state == PlayerState.running) {
			if (speed == 0) {
				state = PlayerState.stopping;
				SpeedChangeFunc (true);
			}
		} else {
			if (state == PlayerState.stopping && speed > 0) {
				state = PlayerState.running;
				SpeedChangeFunc (false);
			}
		}
		// Speed is computed first, then the controller moves, then distances are checked against
		// the new position.
		ApplySpeeds ();
		trainController.MyUpdate (true);
		if (StationChangeActivitiesCheck) {
			CheckForTrackItems ();
		}
		// Sound parameters are normalised: speed over 200, with throttle and brake passed through
		// unchanged.
		soundManager.speed = speed / 200f;
		soundManager.throttle = Game.inputController.accbrakecontrols.accCounterTranslation;
		soundManager.braking = Game.inputController.accbrakecontrols.brakeCounterTranslation;
	}

	public void CheckForTrackItems ()
	{
		// Copies the controller's position into the train's own TrackItem so other items can
		// measure from it.
		trainController.GetComponent<TrackItem> ().track_position = trainController.current_position;
		try {
			getDistanceToItems ();
			// The station check runs only with a target, a full path and a game still playing;
			// without a full path the station text shows a fixed string, written only when it
			// differs.
			if (Game.target_station) {
				if (trainController.pathFinder.state == PathFinderState.full_path) {
					if (gameState == GameState.playing) {
						CheckForStation ();
					}
				 } else {
					if (Game.messagingSystem.alertText [4].text.ToString () != "TDB") {
						Game.messagingSystem.alertText [4].text = "TDB";
					}
				}
			}
			// Signal, track change and speed limit are checked even when there is no target
			// station.
			CheckForSignal ();
			CheckForTrackChange ();
			getDistanceToSpeedLimit ();
		} catch (Exception ex) {
			FeatureManager.handleException (ex.StackTrace.ToString());
		}
	}

	public void getDistanceToItems ()
	{
		// Runs only with a selected path. For each slot: fetch the item if none is stored, sample
		// a base distance on the current spline, then subtract the distance travelled since the
		// sample.
		if (trainController.pathFinder.selected_path != null) {
			for (int i = 0; i < 4; i++) {

			
				if (stored_track_item [i] == null) {
					// Fetching can return null; the slot then stays empty and is tried again next
					// frame.
					stored_track_item [i] = getNextIteminPath ((TrackItemType)i);
					isSameTrack [i] = false;
				}

				if (!isSameTrack [i]) {
					if (stored_track_item [i] != null) {
						// After sampling, i-- makes the loop revisit this slot at once, so the
						// live distance is set in the same frame: a sample of 500 followed by 120
						// of travel gives 380.
						stored_distance [i] = Mathf.Abs (getDistanceToItem (stored_track_item [i]));
						stored_train_pos [i] = trainController.current_position;
						stored_train_track [i] = trainController.current_track;
						isSameTrack [i] = true;
						i--;
					}
				} else {
					if (stored_train_track [i] == trainController.current_track) {
					
					if (trainController.pathFinder.selected_path != null) {
						if (trainController.pathFinder.selected_path.path.Count > 0) {
							if (!trainController.isReverse) {
								// Travelling forward the distance shrinks with travel; in reverse
								// it grows by the same amount.
								dist_to_trackitem [i] = stored_distance [i] - Mathf.Abs (stored_train_pos [i] - trainController.current_position);
							} else {
								dist_to_trackitem [i] = stored_distance [i] + Mathf.Abs (stored_train_pos [i] - trainController.current_position);
							}
						} else {
							if (!trainController.isReverse) {
								dist_to_trackitem [i] = stored_distance [i] + Mathf.Abs (stored_train_pos [i] - trainController.current_position);
							}
						}
						// A negative distance means the item is behind the train, so the slot goes
						// back to empty and the sentinel.
						if (dist_to_trackitem [i] < 0) {
							stored_track_item [i] = null;
							dist_to_trackitem [i] = 15000f;
						}
					} else {
						Game.messagingSystem.PathFound (false);
					}

					} else {
						// On a new spline the slot is cleared and i-- revisits it, so the item is
						// fetched and measured again against the new track.
						stored_distance [i] = dist_to_trackitem [i];
						isSameTrack [i] = false;
						stored_track_item [i] = null;
						dist_to_trackitem [i] = 15000f;
						i--;
					}
				}
			}
		}
	}

	public float getDistanceToItem (TrackItem _item)
	{
		return trainController.pathFinder.getDistanceToTrackChangeItem (_item);
	}

	/// <summary>
	/// Maps a slot type to the path finder's lookup for the next item of that kind; any other type
	/// gives null.
	/// </summary>
	public TrackItem getNextIteminPath (TrackItemType _type)
	{
		switch (_type) {
		case TrackItemType.station:
			return trainController.pathFinder.getNextStationItem ();
		case TrackItemType.speedlimit:
			return trainController.pathFinder.getNextSpeedLimitItem ();
		case TrackItemType.Signal:
			return trainController.pathFinder.getNextSignalItem ();
		case TrackItemType.trackchange:
			return trainController.pathFinder.getNextTrackChangeItem ();
		}
		return null;

	}

	public IEnumerator EndGameRoutine (int type)
	{
		// Runs only while playing and switches to gameover at once, so overlapping calls do
		// nothing.
		if (gameState == GameState.playing) {
			if (PlayerPrefs.GetInt ("showAd") == 1) {
				UIManager.adObject.bannerHide ();
			}
			Game.inputController.pauseMenuManager.Hud_Component.SetActive (false);
			Game.inputController.pauseMenuManager.gamemenu_Component.SetActive (false);
			Game.inputController.pauseMenuManager.accel_percentage.SetActive (false);
			Game.inputController.reportMenuManager.CareerDetails.gameObject.SetActive (false);
			// Queues the end message for the given type before the success or failure branch.
			messageSystem.messageQueue (type);
			gameState = GameState.gameover;
			yield return null;
			if (type == 22) {// Simulation successful
				if (CareerLevelSelections.CareerLevelLocked != null) {
					Game.inputController.reportMenuManager.CareerDetails.gameObject.SetActive (true);
				}
				else {
					Game.inputController.reportMenuManager.CareerDetails.gameObject.SetActive (false);
				}
				// Counts completed simulations in the preferences.
				PlayerPrefs.SetInt("SimulationsCompleted",PlayerPrefs.GetInt("SimulationsCompleted")+1);
				if (Game.chapteravailable) {
					// For a chapter level this unlocks the next level, marks this one as passed
					// and marks the career as finished.
					PlayerPrefs.SetInt ("ChapterLevelUnlock" + Game.chapter + (Game.chapter_Level + 1), 1);
					PlayerPrefs.SetInt ("ChapterLevelSucess" + Game.chapter + Game.chapter_Level, 1);
					PlayerPrefs.SetInt ("CareerFinished", 1);
					MenuInstantiator.saveData.chapterClass.Clear ();
					// Rebuilds the saved chapter data: for each chapter, chapterLevels ends as the
					// highest level index with a success flag, because later passed levels
					// overwrite earlier ones.
					for (int i = 0; i < MenuInstantiator.chapterData.Length; i++) {
						MenuInstantiator.saveData.chapterClass.Add (new Chapterdata ());
						for (int j = 0; j < MenuInstantiator.chapterData [i]; j++) {
							if (PlayerPrefs.GetInt ("ChapterLevelSucess" + i + j) == 1) {
								MenuInstantiator.saveData.chapterClass [i].chapterLevels = j;
							}
						}

					}
					MenuInstantiator.saveData.Serialize (MenuInstantiator.saveData);
					PlayerPrefs.SetString ("ChapterComplete", MenuInstantiator.saveData.serializedString);
					// The analytics event for a chapter level is sent only once, guarded by its
					// own preference flag.
					if (PlayerPrefs.GetInt ("AnalyticsChapter" + Game.chapter + Game.chapter_Level) != 1) {
						SA.Analytics.Google.Manager.Client.SendEventHit ("Chapter" + Game.chapter, "GameEnd", "Chapter and LevelSucess", Game.chapter_Level, false);
						PlayerPrefs.SetInt ("AnalyticsChapter" + Game.chapter + Game.chapter_Level, 1);
					}
					// Finds the first career unlock whose level is not yet passed and not yet
					// notified. It replaces all pending notifications with two: one after 24*3600
					// seconds (a day) and one after 259200 seconds (three days). Then it stops.
					for (int i = 0; i < MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks.Count; i++) {
						if (PlayerPrefs.GetInt ("ChapterLevelSucess" + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].chater_id + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].level_id) != 1) {
							if (PlayerPrefs.GetInt ("Notification" + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].chater_id + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].level_id) != 1) {
								// An unlock id up to the engine count names an engine at index
								// unlock_id - 1; larger ids name a coach by their last digit, so
								// 23 gives coach index 3.
								if (MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].unlock_id <= MenuITS.allAssetManager.Infos [0].GetComponent<EngineInfo> ().engineClass.Length) {
									PlayerPrefs.SetInt ("Notification" + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].chater_id + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].level_id, 1);
									PushNotification.clearAllNotifications ();
									PushNotification.scheduleNotification ("Indian Train Simulator", " Unlock new " + MenuITS.allAssetManager.Infos [0].GetComponent<EngineInfo> ().engineClass [MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].unlock_id - 1].nameValue.ToString ().ToUpper () + " engine right now.", 24 * 3600);
									PushNotification.scheduleNotification (MenuInstantiator.After72MEssage [UnityEngine.Random.Range (0, MenuInstantiator.After72MEssage.Length)], string.Empty, 259200);
									break;
								} else {
									PlayerPrefs.SetInt ("Notification" + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].chater_id + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].level_id, 1);
									PushNotification.clearAllNotifications ();
									string tempValue = string.Empty + MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ().career_unlocks [i].unlock_id;
									int unlock_id = int.Parse (tempValue.Substring (tempValue.Length - 1));
									PushNotification.scheduleNotification ("Indian Train Simulator", " Unlock new " + MenuITS.allAssetManager.Infos [1].GetComponent<CoachInfo> ().coachClass [unlock_id].nameValue.ToString ().ToUpper () + " coach right now.", 24 * 3600);
									PushNotification.scheduleNotification (MenuInstantiator.After72MEssage [UnityEngine.Random.Range (0, MenuInstantiator.After72MEssage.Length)], string.Empty, 259200);
									break;
								}
							}
						}
					}
				}
				Game.inputController.reportMenuManager.total_label.text = "SIMULATIONS COMPLETED";
				SA.Analytics.Google.Manager.Client.SendEventHit("Simulation Completed", "GameEnd", "Completely Sucess", 0, false);
				
			} else { //Simulation failed
				// Every other end type counts as a failure and clears the career-finished flag.
				PlayerPrefs.SetInt ("CareerFinished", 0);
				Game.inputController.reportMenuManager.total_label.text = "SIMULATIONS FAILED";
			}
			if (PlayerPrefs.GetInt ("showAd") == 1) {
				// After the outcome is set, an interstitial ad is shown when ads are enabled, then
				// the report fills in.
				UIManager.adObject.ShowInterstitial();
			}
			Game.inputController.reportMenuManager.SetValues (Game.gamemode);
		}
	}

	public void CheckForSignal ()
	{

		// Slot 3 holds the signal. Without a cached signal or a path, the controller's own signal
		// item is used, and its distance is measured directly from the two positions.
		condition = false;
		if (stored_track_item [3] == null || trainController.pathFinder.selected_path==null) {
			if (trainController.is_item_exist [3]) {
				condition = true;
				traincon_state = (int)trainController.track_item [3].GetComponent<SignalController> ().state;
				// The controller's signal is cached only when its state differs from the last
				// drawn state, and the lights are redrawn at that moment.
				if (stored_state != traincon_state) {
					stored_track_item [3] = trainController.track_item [3];
					stored_state = (int)stored_track_item [3].GetComponent<SignalController> ().state;
					refreshSignalLights ();
				}

				dist_to_trackitem [3] = Mathf.Abs (trainController.current_position - trainController.track_item [3].track_position);
			}
		} else {
			// With a cached signal only its state is polled; its distance comes from
			// getDistanceToItems.
			condition = true;
			traincon_state = (int)stored_track_item [3].GetComponent<SignalController> ().state;
			if (stored_state != traincon_state) {
				stored_state = (int)stored_track_item [3].GetComponent<SignalController> ().state;

				refreshSignalLights ();
			}
		}

		// The panel shows only between 3 units and near_limit ahead, not while reversing, and only
		// when a signal was found; the displayed number is the distance minus 3.
		if (dist_to_trackitem [3] < near_limit && dist_to_trackitem [3] > 3 && !trainController.isReverse && condition) {
			if (!withinSignalRange) {
				withinSignalRange = true;
				refreshSignalLights ();
				setSignalActive (true);

			}
			Game.messagingSystem.alertText [0].text = ((int)(dist_to_trackitem [3] - 3)) + string.Empty;

		} else {
			// Leaving the window hides the panel once, so it is not hidden again every frame.
			if (withinSignalRange) {
				withinSignalRange = false;
				setSignalActive (false);
			}

		}
	
	}

	public void refreshSignalLights ()
	{
		// Each of red, yellow and green moves the light to one of three preset positions and
		// colours it; any other state leaves the light unchanged.
		if (stored_track_item [3]) {
			if (stored_track_item [3].GetComponent<SignalController> ().state ==SignalState.Red) {
				Game.messagingSystem.SignalLight.GetComponent<RectTransform> ().localPosition = Game.messagingSystem.textposition [0];
				Game.messagingSystem.SignalLight.GetComponent<Image> ().color = (Color)gameUIred;
			}
			if (stored_track_item [3].GetComponent<SignalController> ().state == SignalState.Yellow) {
				Game.messagingSystem.SignalLight.GetComponent<RectTransform> ().localPosition = Game.messagingSystem.textposition [1];
				Game.messagingSystem.SignalLight.GetComponent<Image> ().color = Color.yellow;
			}
			if (stored_track_item [3].GetComponent<SignalController> ().state == SignalState.Green) {
				Game.messagingSystem.SignalLight.GetComponent<RectTransform> ().localPosition = Game.messagingSystem.textposition [2];
				Game.messagingSystem.SignalLight.GetComponent<Image> ().color = Color.green;
			}
		}
	}

	public void setSignalActive (bool active)
	{
		// Acts only when the requested visibility differs from the current one, so stoppedAtSignal
		// is reset once per toggle.
		if (active != Game.messagingSystem.text_parent [0].gameObject.activeInHierarchy) {
			Game.messagingSystem.text_parent [0].gameObject.SetActive (active);
			Game.messagingSystem.SignalDisplay.SetActive (active);
			Game.messagingSystem.SignalLight.SetActive (active);
			stoppedAtSignal = false;
		}
	}

	public void CheckForTrackChange ()
	{
       
		condition = false;
		// A track change counts only when its connected track is the train's current spline, the
		// train is not on a connecting spline, and it is within near_limit.
		if (stored_track_item [0] != null && stored_track_item [0].connected_track == trainController.current_track) {
			if (!trainController.is_connecting_spline && dist_to_trackitem [0] < near_limit) {
				condition = true;
			}
		}
		if (condition) {
			// On becoming visible a warning is queued once, chosen by whether speed exceeds the
			// current limit, and the three alert widgets are switched on.
			if (condition != isShowing [0]) {
				isShowing [0] = condition; 

				if (speed > current_speedlimit) {
					messageSystem.messageQueue (27);

				} else {
					messageSystem.messageQueue (29);
				}
					Game.messagingSystem.alertText [1].gameObject.SetActive (true);
					Game.messagingSystem.alertLabel [1].gameObject.SetActive (true);
					Game.messagingSystem.alertUnit [1].gameObject.SetActive (true);
			}
			// The distance readout updates every frame while the track change is in range.
			Game.messagingSystem.alertText [1].text = ((int)dist_to_trackitem [0]) + string.Empty;


		} else if (condition != isShowing [0]) {
			isShowing [0] = condition;
			Game.messagingSystem.alertText [1].gameObject.SetActive (false);
			Game.messagingSystem.alertLabel [1].gameObject.SetActive (false);
			Game.messagingSystem.alertUnit [1].gameObject.SetActive (false);

			// Hiding also clears slot 0's sample, so its distance is measured again.
			isSameTrack [0] = false;
		}


	}

	public void getDistanceToSpeedLimit () 
	{
		
		condition = false;
			// Without a cached limit the controller's own speed-limit item is used, but only when
			// there is no path; with a path and an empty slot nothing is shown.
			if(stored_track_item[1]==null){
				if (trainController.pathFinder.selected_path == null) {
                if (trainController.is_item_exist [1]) {
                    condition = true;
                    speedlimit_item = trainController.track_item [1];
                    dist_to_trackitem [1] = Mathf.Abs (speedlimit_item.track_position - trainController.current_position);
                } else {
                    condition = false;
                }
            }	
			}else{
				speedlimit_item = stored_track_item[1];
				condition = true;
				
			}

		if (condition) {
			// speedlimit[0] applies when running forward and [1] backward; the other entry is
			// shown as the next limit.
			if (trainController.direction == Direction.forward) {
				current_speedlimit = speedlimit_item.GetComponent<SpeedLimitController> ().speedlimit [0];
				next_speedlimit = speedlimit_item.GetComponent<SpeedLimitController> ().speedlimit [1];
			} else {
				current_speedlimit = speedlimit_item.GetComponent<SpeedLimitController> ().speedlimit [1];
				next_speedlimit = speedlimit_item.GetComponent<SpeedLimitController> ().speedlimit [0];
			}
			// A value of -10, which the crossing and reverse checks treat as a buffer, hides the
			// limit panel.
			if (current_speedlimit != -10) {
				
				if (is_kmph) {
					
                   Game.messagingSystem.alertText[2].text = (string.Empty + current_speedlimit);
					// The next limit is written only once the item is within near_limit; in mph
					// mode both limits are converted with 0.6214.
					if (dist_to_trackitem [1] < near_limit) {

                        Game.messagingSystem.alertText[7].text = (string.Empty + Mathf.RoundToInt(next_speedlimit));
					}
				} else {
					Game.messagingSystem.alertText[2].text = (string.Empty + Mathf.RoundToInt(Mathf.Abs(current_speedlimit * 0.6214f)));
					if (dist_to_trackitem [1] < near_limit) {
						Game.messagingSystem.alertText[7].text = (string.Empty + Mathf.RoundToInt(Mathf.Abs(next_speedlimit * 0.6214f)));
					}
				}
			} else {
				condition = false;
			}
		}
		if (condition) {
			// The panel is switched on only while the render camera is off, and only when it is
			// currently hidden.
			if (!Game.messagingSystem.text_parent [5].activeInHierarchy) {
				if (!Game.renderCamScript.isRenderCamActive) {
					
                   	Game.messagingSystem.text_parent[5].SetActive(true);
				} else {
					Game.messagingSystem.text_parent[5].SetActive(false);
				}
			}
			Game.messagingSystem.alertText[5].text = string.Empty + Mathf.RoundToInt(dist_to_trackitem[1]);
		} else {
			if (Game.messagingSystem.text_parent [5].activeInHierarchy) {
				
                Game.messagingSystem.text_parent[5].SetActive(false);
			}
		}
	}
	private IEnumerator ReverseBufferCheckCoroutine()
    {
        while (true)
        {
            // Every 0.4 s, while playing, moving and reversing, the train is checked for backing
            // into a buffer.
            yield return new WaitForSeconds(0.4f);
            if ((gameState == GameState.playing) && (speed > 0 && trainController.isReverse))
            {
                ReverseBufferCheck();
            }
        }
    }

    private void ReverseBufferCheck()
    {
        //checking for upcoming speedlimit items
        if (trainController.is_item_exist[1])
        {
            // Uses the controller's own speed-limit item and its direct distance, without going
            // through the path.
            TrackItem speedlimit_item = trainController.track_item[1];
            float dist_to_speedlimit_item = Mathf.Abs(speedlimit_item.track_position - trainController.current_position);
            //checking if the speedlimit item is lying on the path of the train

            if (Mathf.Abs(dist_to_speedlimit_item) < train_length)
            {
                //train is in direct contact with the speedlimit item
                if (trainController.direction == Direction.forward)
                {
                    // A -10 on the side for the current direction, within one train length, counts
                    // as hitting the buffer.
                    if (speedlimit_item.GetComponent<SpeedLimitController>().speedlimit[0] == -10)
                    {
                        BufferCrash();
                    }
                }
                else if (trainController.direction == Direction.backward)
                {
                    if (speedlimit_item.GetComponent<SpeedLimitController>().speedlimit[1] == -10)
                    {
                        BufferCrash();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Subscribed in Start and removed in OnDestroy; it takes no action.
	/// </summary>
	private void SignalCrossed (TrackItem t)
	{
	}

	public float getDistanceToSignal ()
	{
		// Uses the rounded path-finder distance. When that rounds to 0 it falls back to the direct
		// position difference, such as a signal at 520 with the train at 400 giving 120.
		float dist = Mathf.RoundToInt (Mathf.Abs (trainController.pathFinder.getDistanceToSignal ()));
		if (dist == 0) {
			if (trainController.is_item_exist [3]) {
				dist = Mathf.RoundToInt (Mathf.Abs (trainController.track_item [3].track_position - trainController.current_position));
			}
		}
		return dist;
	}

	public float getDistanceToTrackChangeItem ()
	{
		// Same as the signal lookup, with the controller's slot 0 item as the fallback.
		float dist = Mathf.RoundToInt (Mathf.Abs (trainController.pathFinder.getDistanceToTrackChangeItem ()));
		if (dist == 0) {
			if (trainController.is_item_exist [0]) {
				dist = Mathf.RoundToInt (Mathf.Abs (trainController.track_item [0].track_position - trainController.current_position));
			}
		}
		return dist;
	}

	IEnumerator RelocateRoutine ()
	{
		while (true) {
			// Checks once a second until the station distance has moved more than 300 from its
			// value when the path was found, then spawns the target station's people after 2
			// seconds.
			if (Mathf.Abs (relocateDist - dist_to_trackitem [2]) > 300) {
				break;
			}
			yield return new WaitForSeconds (1);
		}
		if (Game.target_station) {
			yield return new WaitForSeconds (2);
			if (Game.peopleManager != null && Game.target_station.transform.FindChild ("people")) {
				Game.peopleManager.SetPeople (Game.target_station.transform.FindChild ("people").gameObject);
			}
		}
		yield return null;
	}

	public IEnumerator ReassigningPositionLoop ()
	{
		while (true) {
			// Every 3 seconds, except while on a connecting spline, the vehicles are pulled back
			// to their measured gaps.
			yield return new WaitForSeconds (3);
			if (!trainController.checkIfConnectingSpline ()) {
				ReassigningPosition (this.gameObject.GetComponent<TrackItem> ());
			}
		}
	}
	/// <summary>
	/// Gaps between each vehicle and the one coupled behind it, in chain order, filled once by
	/// RetakingTrainPosition.
	/// </summary>
	public List<float> Realigning_pos = new List<float> ();
	public TrackItem ReassigningPosition (TrackItem player)
	{
		// When the cursor has reached the list end, it goes back to the first gap so the pass
		// starts at the front.
		if (rounding == Realigning_pos.Count) {
			rounding = 0;
		}

		// Forward gives +1 and backward gives -1, whether or not the train is reversing.
		int dir = 0;
		if (trainController.direction == Direction.forward) {
			if (!trainController.isReverse) {
				dir = 1;
			} else {
				dir = 1;
			}
		} else if (trainController.direction == Direction.backward) {
			if (!trainController.isReverse) {
				dir = -1;
			} else {
				dir = -1;
			}
		}
		if (player.trackItemType == TrackItemType.Train) {
			if (rounding < Realigning_pos.Count) {
				if (player.GetComponent<TrainController> ().connected_items [1] != null) {
					// Places the next vehicle behind this one at the coupling gap measured at
					// start, on the side the train faces away from (also while backing up), so cars
					// do not drift apart.
					player.GetComponent<TrainController> ().connected_items [1].gameObject.GetComponent<SplineWalkerDistance> ().Distance = player.GetComponent<SplineWalkerDistance> ().Distance - Realigning_pos [rounding] * dir;
					// Moves to the vehicle behind and the next gap, then recurses until a vehicle
					// has no successor.
					player = player.GetComponent<TrainController> ().connected_items [1];

					rounding++;
					return ReassigningPosition (player);
				} else {
					// Returns the last vehicle in the chain.
					return player;
				}
			}
		} else if (player.trackItemType == TrackItemType.Compartment) {
			if (rounding < Realigning_pos.Count) {
				if (player.GetComponent<CompartmentController> ().connected_items [1] != null) {
					player.GetComponent<CompartmentController> ().connected_items [1].gameObject.GetComponent<SplineWalkerDistance> ().Distance = player.GetComponent<SplineWalkerDistance> ().Distance - Realigning_pos [rounding] * dir;
					player = player.GetComponent<CompartmentController> ().connected_items [1];
					rounding++;
					return ReassigningPosition (player);
				} else {
					return player;
				}
			}

		}

		// Any other item type, or a cursor past the list, returns null.
		return null;

	}

	public TrackItem RetakingTrainPosition (TrackItem player)
	{
		// Each gap is the absolute difference of initial spline distances: an engine at 100 and a
		// coach at 85 give 15.
		float disTance = 0f;
		if (player.trackItemType == TrackItemType.Train) {
			if (player.GetComponent<TrainController> ().connected_items [1] != null) {
				disTance = player.gameObject.GetComponent<SplineWalkerDistance> ().InitialDistance - player.gameObject.GetComponent<TrainController> ().connected_items [1].GetComponent<SplineWalkerDistance> ().InitialDistance;
				Realigning_pos.Add (Mathf.Abs (disTance));
				player = player.GetComponent<TrainController> ().connected_items [1];
				return RetakingTrainPosition (player);
			} else {
				return player;
			}
		} else if (player.trackItemType == TrackItemType.Compartment) {
			if (player.GetComponent<CompartmentController> ().connected_items [1] != null) {
				disTance = player.GetComponent<CompartmentController> ().GetComponent<SplineWalkerDistance> ().InitialDistance - player.GetComponent<CompartmentController> ().connected_items [1].GetComponent<SplineWalkerDistance> ().InitialDistance;
				Realigning_pos.Add (Mathf.Abs (disTance));
				// Remembers the last compartment that still has a vehicle behind it.
				LastBeforeCompartment = player.gameObject;
				player = player.GetComponent<CompartmentController> ().connected_items [1];
				return RetakingTrainPosition (player);
			} else {
				return player;
			}
		}
		return null;
	}

	public void CheckForStation ()
	{
		if (trainController.isReverse) {
			// While reversing the acceptance window's two bounds swap for this check, so the window
			// stays put on the platform; they are swapped back at the end.
			temp_station = min_value;
			min_value = max_value;
			max_value = temp_station;
			// While reversing, the direction used for the window is the opposite of the
			// controller's direction.
			if (trainController.direction == Direction.forward) {
				actualTrainDirection = Direction.backward;
			} else {
				actualTrainDirection = Direction.forward;
			}
		} else {
			actualTrainDirection = trainController.direction;
		}
		// Moving forward with no cached station, the signed distance is measured directly from the
		// target's position.
		if (!trainController.isReverse && stored_track_item [2] == null) {
			dist_to_trackitem [2] = Game.target_station.track_position - trainController.current_position;
		}
		// After overshooting, the window is one-sided. Forward accepts -15 < d < 30 with the
		// defaults; backward accepts -30 < d < 15. A halt inside it starts the stop sequence.
		if (playerPathStatus == PlayerPathStatus.station_missed) {
			dist_to_trackitem [2] = Game.target_station.track_position - trainController.current_position;
			if (actualTrainDirection == Direction.forward) {
				if (StationChangeActivitiesCheck && dist_to_trackitem [2] > -min_value && dist_to_trackitem [2] < max_value) {
					DistToStationGreen (true);
					if (trainController.current_speed == 0) {
						StartCoroutine (StationChangeActivities (false));
					}
				} else {
					DistToStationGreen (false);
				}
			} else {
				if (StationChangeActivitiesCheck && dist_to_trackitem [2] < min_value && dist_to_trackitem [2] > -max_value) {
					DistToStationGreen (true);
					if (trainController.current_speed == 0) {
						StartCoroutine (StationChangeActivities (false));
					}
				} else {
					DistToStationGreen (false);
				}
			}
		} else {
			// On the normal approach the window is |d| < max_value, and the stop also needs the
			// controller's station item to be the target.
			if (StationChangeActivitiesCheck && Mathf.Abs (dist_to_trackitem [2]) < max_value) {
				DistToStationGreen (true);
				if (trainController.current_speed == 0 && trainController.track_item [2] == Game.target_station) {
					StartCoroutine (StationChangeActivities (false));
				}
			} else {
				DistToStationGreen (false);
			}
			if (trainController.pathFinder.selected_path != null) {
				// Inside 200 units the approach message is queued and the label starts blinking
				// once; leaving that range stops the blinking.
				if (StationChangeActivitiesCheck && Mathf.Abs (dist_to_trackitem [2]) < 200) {
					if (!distToStationBlinker) {
						messageSystem.kind [6].phrase = "APPROACHING STATION";
						messageSystem.kind [6].phrase += ":\t" + MenuITS.allAssetManager.GetCityClassFromID (trainController.target_station).name.ToUpper ();
						messageSystem.messageQueue (6);
						distToStationBlinker = true;
						StartCoroutine (DistToStationFlash ());
					}
				} else {
					distToStationBlinker = false;
				}
			}
		}
		if (StationChangeActivitiesCheck) {
			// The distance readout freezes once the stop sequence has disabled the checks.
			Game.messagingSystem.alertText [4].text = Mathf.RoundToInt (Mathf.Abs (dist_to_trackitem [2])) + string.Empty;
		}
		// The signed station distance is also published for other scripts.
		Game.link_spawnDistance = dist_to_trackitem [2];
		if (trainController.isReverse) {
			temp_station = min_value;
			min_value = max_value;
			max_value = temp_station;
		}
	}

	public void onTrackItemCrossed (TrackItem _item)
	{
		try {
			// Crossing the target station marks it missed, which changes how later signals and
			// track changes are handled.
			if (_item == Game.target_station) {
				playerPathStatus = PlayerPathStatus.station_missed;
			}
			// Passing a signal after missing the station queues a message and applies the
			// missed-station penalty.
			if (_item.trackItemType == TrackItemType.Signal) {
				if (playerPathStatus == PlayerPathStatus.station_missed) {
					messageSystem.messageQueue (8);
					scoremanager.PenaliseForStationMissed (Game.target_station.GetComponent<PlatformController> ().station_id);
				}
			} else if (_item.trackItemType == TrackItemType.trackchange) {
				// Taking a switching track change above the limit costs comfort points. After a
				// missed signal or station, the track change ends the run with a failure type.
				if (speed > current_speedlimit && _item.transform.parent.GetComponent<ConnectingTrack> ().switchTracks) {
					scoremanager.PenaliseForComfort ();
				}
				if (playerPathStatus == PlayerPathStatus.signal_missed) {
					StartCoroutine (EndGameRoutine (31));
				} else if (playerPathStatus == PlayerPathStatus.station_missed) {
					StartCoroutine (EndGameRoutine (11));
				}
			} else if (_item.trackItemType == TrackItemType.speedlimit) {
				// Passing a speed limit flashes the label and checks for a buffer on the travel
				// side.
				StartCoroutine (SpeedLimitLabelFlash ());
				if (trainController.direction == Direction.forward) {
					if (_item.GetComponent<SpeedLimitController> ().speedlimit [0] == -10) {
						BufferCrash ();
					}
				} else if (trainController.direction == Direction.backward) {
					if (_item.GetComponent<SpeedLimitController> ().speedlimit [1] == -10) {
						BufferCrash ();
					}
				}
			}
			// Every slot is cleared after any crossing, so the next items are fetched again from
			// the new position.
			for (int i = 0; i < 4; i++) {
				isSameTrack [i] = false;
				stored_track_item [i] = null;
				dist_to_trackitem [i] = 15000f;
			}
			if (StationChangeActivitiesCheck) {
				CheckForTrackItems ();
			}
		} catch (Exception ex) {
			FeatureManager.handleException (ex.StackTrace.ToString());
		}
	}

	public void onTrackItemCrossedInPath (TrackItem _item)
	{
		// A red signal passed on the path marks the signal as missed. A green one, or any other
		// state, only gives a message while in path.
		if (_item.trackItemType == TrackItemType.Signal) {
			if (_item.GetComponent<SignalController> ().state == SignalState.Red) {
				playerPathStatus = PlayerPathStatus.signal_missed;
				messageSystem.messageQueue (2);
			} else if (_item.GetComponent<SignalController> ().state == SignalState.Green) {
				if (playerPathStatus == PlayerPathStatus.in_path) {
					messageSystem.messageQueue (3);
				}
			} else if (playerPathStatus == PlayerPathStatus.in_path) {
				messageSystem.messageQueue (1);
			}
		}
	}

	public void BufferCrash ()
	{
		// Below 20 only a warning is queued; at 20 or more the run ends. Either way the train
		// stops and the throttle and brake are reset.
		if (speed < 20) {
			messageSystem.messageQueue (32);
		} else {
			StartCoroutine (EndGameRoutine (13));
		}
		speed = 0;
		trainController.current_speed = 0;
		trainController.mysplinewalkerdistance.Speed = 0;
		Game.inputController.accbrakecontrols.accCounter = 0;
		Game.inputController.accbrakecontrols.brakeCounter = 0;
		Game.inputController.accbrakecontrols.autoShaftMovement ();
	}

	public float decelaration (float speed)
	{
		// Drag of 2% of speed per second: at 100 with a 0.02 s frame, 0.04 is lost.
		speed -= speed * 0.02f * Time.deltaTime;
		return speed;
	}

	public float simpleAccelation (float speed_dt)
	{
		float brake = 0f;
		// Converts the frame change into a rate per second. If the rate is under 0.1, the
		// shortfall capped at 2.2 sets the brake: a rate of -1.0 gives 1.1/2.2 = 0.5. A rate of
		// 0.1 or more gives no brake.
		speed_dt /= Time.deltaTime;
		if (Game.inputController.accbrakecontrols.accCounterTranslation <= 0.01f) {
			return 1f;
		}
		if (speed_dt < 0.1f) {
			speed_dt = 0.1f - speed_dt;
			if (speed_dt > 2.2f) {
				speed_dt = 2.2f;
			}
			brake = speed_dt / 2.2f;
		}
		return brake;
	}

	public void TeldetixAccelaration ()
	{
		// Throttle minus three times the brake, scaled by 60 per second, is added straight to
		// speed.
		speed += (Game.inputController.accbrakecontrols.accCounterTranslation - Game.inputController.accbrakecontrols.brakeCounterTranslation * 3f) * Time.deltaTime * 60f;
	}

	public IEnumerator SpeedLimitCheck ()
	{

		// Every 7 seconds, unless the limit marks a buffer, the speed penalty is switched on or
		// off; each pass starts a new coroutine for the next one.
		if (current_speedlimit != -10) {
			if (speed > current_speedlimit) {
				messageSystem.messageQueue (10);
				scoremanager.PenaliseForSpeed (true);
			}else{
				scoremanager.PenaliseForSpeed(false);
			}
		}
		yield return new WaitForSeconds (7);  
		StartCoroutine (SpeedLimitCheck ());
	}

	/// <summary>
	/// The speed-limit item last used by getDistanceToSpeedLimit.
	/// </summary>
	private TrackItem speedlimit_item;
	private GameObject previousTarget;
	private GameObject currentTarget;
	private Direction actualTrainDirection;
	private float current_speedlimit;
	private float next_speedlimit;
	/// <summary>
	/// Replaced in Start from the "gameplay5" preference.
	/// </summary>
	public float near_limit = 300f;
	/// <summary>
	/// Platform window bounds used by CheckForStation; they are swapped while reversing.
	/// </summary>
	private float min_value = 15;
	private float max_value = 30;
	private void DistToStationGreen (bool setgreen)
	{
		// Only swaps between exact yellow and green; any other colour is left as it is.
		if (setgreen) {
			if(Game.messagingSystem.alertText[4].color==(Color)gameUIyellow){
				Game.messagingSystem.alertText[4].color=(Color)gameUIgreen;
			}
		} else {
			if(Game.messagingSystem.alertText[4].color==(Color)gameUIgreen){
				Game.messagingSystem.alertText[4].color=(Color)gameUIyellow;
			}
		}
	}

	IEnumerator OverspeedingCheckRoutine ()
	{
		// Colours the speed readout red above the limit. It checks every second when more than 10
		// from the limit, otherwise every 0.1 s: at limit 80 and speed 75, 0.1 s.
		if (speed > current_speedlimit) {
			OverSpeedingRed (true);
		} else {
			OverSpeedingRed (false);
		}
		if (Mathf.Abs (speed - current_speedlimit) > 10) {
			yield return new WaitForSeconds (1f);
		} else {
			yield return new WaitForSeconds (0.1f);
		}
		StartCoroutine (OverspeedingCheckRoutine ());
	}

	void OverSpeedingRed (bool setred)
	{
		// Only swaps between exact yellow and red, like DistToStationGreen.
		if (setred) {
			if(Game.messagingSystem.alertText[3].color==(Color)gameUIyellow){
				Game.messagingSystem.alertText[3].color=(Color)gameUIred;
			}
		} else {
			if(Game.messagingSystem.alertText[3].color==(Color)gameUIred){
				Game.messagingSystem.alertText[3].color=(Color)gameUIyellow;
			}
		}
	}
	/// <summary>
	/// These colours must match exactly in the color comparisons, so changing one changes every
	/// swap that tests it.
	/// </summary>
	private Color32 gameUIyellow=new Color32(255,209,0,255);
	private Color32 gameUIgreen=new Color32(71,216,102,255);
	private Color32 gameUIred=new Color32(255,0,0,255);
	private IEnumerator SpeedLimitLabelFlash ()
	{
		// Blinks the limit label three times at 0.4 s per phase, 2.4 s in total; with the render
		// camera active the label is simply hidden.
		if (!Game.renderCamScript.isRenderCamActive) {
			for (int i = 0; i < 3; i++) {
				Game.messagingSystem.alertLabel [2].gameObject.SetActive (false);
				yield return new WaitForSeconds (0.4f);
				Game.messagingSystem.alertLabel [2].gameObject.SetActive (true);
				yield return new WaitForSeconds (0.4f);
			}
		} else {
			Game.messagingSystem.alertLabel[2].gameObject.SetActive(false);
		}
		yield return null;
	}

	IEnumerator DistToStationFlash ()
	{    
  
		// Blinks while CheckForStation keeps the flag set, and always ends with the label visible.
		while (distToStationBlinker) {
			 
			Game.messagingSystem.alertLabel [4].gameObject.SetActive (false);
			yield return new WaitForSeconds (0.4f);
			Game.messagingSystem.alertLabel [4].gameObject.SetActive (true);
			yield return new WaitForSeconds (0.4f);
			yield return null;
		}
		Game.messagingSystem.alertLabel [4].gameObject.SetActive (true);

		yield return null;
	}

	/// <summary>
	/// Gates the per-frame item checks and the station window; StationChangeActivities clears it
	/// and pathFoundEventFiredCoroutine sets it again.
	/// </summary>
	bool StationChangeActivitiesCheck = true;
	private float temp_station;
	private bool is_kmph;
	/// <summary>
	/// Moves through no_path, in_path, station_missed and signal_missed, which choose the messages
	/// and end conditions in the crossing handlers.
	/// </summary>
	private PlayerPathStatus playerPathStatus;
	public ScoreManager scoremanager;
	/// <summary>
	/// Set when the approach message fires, so it fires once; also controls DistToStationFlash.
	/// </summary>
	private bool distToStationBlinker;
	public bool isPlayerOnly;
	public bool isDoubleEngine;
	/// <summary>
	/// Set by RetakingTrainPosition to the last compartment with a vehicle behind it.
	/// </summary>
	public GameObject LastBeforeCompartment;

}
