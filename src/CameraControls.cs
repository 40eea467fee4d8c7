/*
 * Runs the player camera for the player train. Init finds the train, its lights, cabin and weather
 * effects, and reads from PlayerPrefs which camera angles are switched on; the other methods use
 * the objects it caches. CameraScripts turns a camera number into a camera setup: it first resets
 * the camera, lights, cabin and rain/storm children to a common exterior state, then applies one
 * case, while NextCamera steps through the enabled numbers and calls it. Update runs pinch zoom
 * for the two cab views and, for angle 4, the SignalCamera state machine that moves the camera
 * from signal to signal. StationCamera and Panthograph_Ani take over the camera for platform and
 * pantograph views, and the pantograph coroutine later restores the angle saved under
 * "lastCameraAngle".
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraControls : MonoBehaviour
{
    public Camera mainCamera;
    public GameObject[] CamposObjects;
    /// <summary>
    /// Indexed by camera number. Init sets entries 0 to 10 from the PlayerPrefs keys "camera0" to
    /// "camera10", entry 11 stays false, and NextCamera only picks an index whose entry is true.
    /// </summary>
    public bool[] isCameraEnabled;
    public GameObject otherTarget;
    /// <summary>
    /// Parent of the object named "player". Its child 0 holds the engine model with the lights,
    /// cabin, exterior renderer and campos anchor points.
    /// </summary>
    public GameObject train_player = null;
    public SignalAssign assign;
    /// <summary>
    /// Used by SignalCamera. prev_signal is the signal the camera sits on, and current_signal is
    /// the newest signal reported ahead of the train.
    /// </summary>
    public static TrackItem prev_signal;
    public static TrackItem current_signal;
    public static GameObject headLight;
    public static GameObject cabin;
    public static GameObject cabinLight;
    public static GameObject ultralightBeam;
    public static GameObject player_engine = null;
    /// <summary>
    /// Headlight local position captured by Init. Cases 0 and 1 put the headlight back here; every
    /// other case leaves it at CabinLightPos.
    /// </summary>
    public static Vector3 originalLightPos;
    /// <summary>
    /// Local position of the "outviewlight" child. CameraScripts moves the headlight here on every
    /// switch, so views other than the cab use this position.
    /// </summary>
    public static Vector3 CabinLightPos;
    public int totalCams = 12;
    /// <summary>
    /// Current camera number. It is -1 until the first switch, so the first NextCamera search
    /// starts at index 0; Update tests it for pinch zoom (0, 1) and for the signal camera (4).
    /// </summary>
    public int CamCount = -1;
    public int cabcount = -1;
    public int cablightcount = 2;
    public int headlightcount = 2;
    public int headcount = -1;
    public static int cameraEnabledCount;
    public static GameObject Rain, Storm;
    /// <summary>
    /// Init finds two effect children for each weather root. Index 0 is active for exterior views;
    /// index 1 replaces it in cab views 0 and 1 when the weather value is 3 or 4.
    /// </summary>
    public GameObject[] rainChild;
    public GameObject[] stormChild;
    /// <summary>
    /// Shared by the pantograph coroutines. Panthograph_Ani sets it false, and only the opening
    /// loop sets it true, after at least one frame; it gates the spark sound.
    /// </summary>
    public bool sparkSound;
    /// <summary>
    /// StationCamera sets this to 11, which stops Update from driving the signal camera; the
    /// pantograph coroutine overwrites it with the restored angle.
    /// </summary>
    public static int camnum;
    /// <summary>
    /// Field-of-view degrees added per pixel of change in the distance between two touches.
    /// </summary>
    public float perspectiveZoomSpeed = 0.3f;
    /// <summary>
    /// The try block in Panthograph_Ani writes these; its double-engine block declares locals with
    /// the same names, which shadow them.
    /// </summary>
    public GameObject panthograph11;
    public GameObject panthograph12;
    public GameObject panthograph21;
    public GameObject panthograph22;

    // Use this for initialization
    public void Init()
    {
        // Everything below needs an object named "player"; without one, Init does nothing and the
        // cached references stay unset.
        if (GameObject.Find("player"))
        {
            sparkSound = false;
            rainChild = new GameObject[2];
            stormChild = new GameObject[2];
            train_player = GameObject.Find("player").transform.parent.gameObject;
            player_engine = GameObject.Find("player");
           
            // The lights and the beam are looked up under the train root's first child; a missing
            // name makes FindChild return null, and the .gameObject access then throws.
            cabinLight = train_player.transform.GetChild(0).gameObject.transform.FindChild("cabinlight").gameObject;
            headLight = train_player.transform.GetChild(0).gameObject.transform.FindChild("headlight").gameObject;
            ultralightBeam = train_player.transform.GetChild(0).gameObject.transform.FindChild("UltralightBeam").gameObject;

            mainCamera = Camera.main;
            Rain = GameObject.Find("Rain");
            Storm = GameObject.Find("Storm");
            // Runs for i = 0 and 1, so each weather root must hold FX_Rain0/FX_Rain1 or
            // FX_Storm0/FX_Storm1.
            for (int i = 0; i < 2; i++)
            {
                rainChild[i] = Rain.transform.FindChild("FX_Rain" + i).gameObject;
                stormChild[i] = Storm.transform.FindChild("FX_Storm" + i).gameObject;
            }
            // The roots go to the weather initialiser and are switched off here; CameraScripts
            // only toggles their children, never the roots.
            Game.weatherInitialiser.Rain = Rain;
            Game.weatherInitialiser.Storm = Storm;
            Rain.SetActive(false);
            Storm.SetActive(false);

            // Captured before CameraScripts first moves the headlight, so it holds the model's own
            // headlight position.
            originalLightPos = headLight.transform.localPosition;
            CabinLightPos= train_player.transform.GetChild(0).gameObject.transform.FindChild("outviewlight").gameObject.transform.localPosition;
           
            cabin = train_player.transform.GetChild(0).gameObject.transform.FindChild("TrainCabin").gameObject;
            headLight.SetActive(false);
            cabinLight.SetActive(false);

            // Fixed at 12 whatever the inspector says; both arrays below are sized from it.
            totalCams = 12;
            CamposObjects = new GameObject[totalCams];
            isCameraEnabled = new bool[totalCams];

            cameraEnabledCount = 0;
            // Runs for i = 0 to 10, because totalCams - 1 = 11 is exclusive; isCameraEnabled[11]
            // keeps its default false.
            for (int i = 0; i < totalCams - 1; i++)
            {
                if (PlayerPrefs.GetInt("camera" + i) == 1)
                {
                    // Counted afresh for each run (the counter is static).
                    cameraEnabledCount++;
                    isCameraEnabled[i] = true;
                }
                else
                {
                    isCameraEnabled[i] = false;
                }
            }
            // A time value of 4 starts with both light flags false, any other value with both
            // true; the two button handlers are then called with the flags already set.
            if (Game.gameData.time == 4)
            {
                Game.inputController.headlightcheck = false;
                Game.inputController.cablightcheck = false;
            }
            else
            {
                Game.inputController.headlightcheck = true;
                Game.inputController.cablightcheck = true;
            }
            Game.inputController.CabinlLightBtnFunc();
            Game.inputController.HeadLightBtnFunc();
            otherTarget = CamposObjects[0];
        }
    }

    /// <summary>
    /// Moves to the next enabled camera among numbers 0 to 9 and applies it. The loop variable i is
    /// fixed at the starting CamCount, so the loop keeps stepping until CamCount changes. Example:
    /// CamCount 8 with only camera 2 enabled checks 9, then 10 wraps to 0, then 1, then 2, sets
    /// CamCount to 2 and exits.
    /// </summary>
    public void NextCamera()
    {
        int _tempcamcount = CamCount;
        for (int i = CamCount; i == CamCount; )
        {
            Debug.Log("camcount" + CamCount);
            ++_tempcamcount;
            Debug.Log("tempcamcount" + _tempcamcount);
            // Wraps at totalCams - 2 = 10, so numbers 10 and 11 are never reached here; they come
            // only from direct calls to CameraScripts.
            if (_tempcamcount >= totalCams-2)
            {
                Debug.Log("totalCams"+(totalCams-2));
                _tempcamcount = 0;
            }
            if (isCameraEnabled[_tempcamcount])
            {
                CamCount = _tempcamcount;
                Debug.Log("equalcount" + _tempcamcount);
            }
        }
        CameraScripts(CamCount);
    }
    /// <summary>
    /// Applies camera number camnumber. Each call first sets a common baseline: the camera is
    /// detached, all four follow and orbit scripts are off, damping, clip planes and the 60° field
    /// of view are reset, the headlight sits at CabinLightPos, the cabin is hidden, the exterior
    /// model is shown, and weather child 0 is active. Each case then changes only what its view
    /// needs. Numbers outside 0 to 11 fall to default and keep the baseline.
    /// </summary>
    public void CameraScripts(int camnumber)
    {
        // The beam follows the headlight flag here; cases 0, 1 and 2 turn it off again.
        if (Game.inputController.headlightcheck)
        {
            ultralightBeam.SetActive(true);
        }
        CamCount = camnumber;
        // Setting parent to null keeps the world position, so the camera stays where it was until
        // a case moves it.
        mainCamera.transform.parent = null;
        mainCamera.GetComponent<SmoothFollow>().enabled = false;
        mainCamera.GetComponent<SmoothLookAt>().enabled = false;
        mainCamera.GetComponent<MouseOrbit>().enabled = false;
        mainCamera.GetComponent<CamRotate>().enabled = false;
        mainCamera.GetComponent<SmoothFollow>().heightDamping = 2f;
        mainCamera.GetComponent<SmoothFollow>().rotationDamping = 3f;
        mainCamera.GetComponent<Camera>().nearClipPlane = 0.07f;
        mainCamera.GetComponent<Camera>().fieldOfView = 60f;
        mainCamera.GetComponent<Camera>().farClipPlane = 200f;
        
        headLight.transform.localPosition = CabinLightPos;
        cabin.SetActive(false);
        train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = true;
        rainChild[0].SetActive(true);
        rainChild[1].SetActive(false);
        stormChild[0].SetActive(true);
        stormChild[1].SetActive(false);

        // With weather 3 or 4, the top view 7 is replaced by 0 before the number is saved, so the
        // cab view is both shown and stored.
        if (Game.gameData.weather == 3 || Game.gameData.weather == 4)
        {
            if (camnumber == 7)
            {
                CamCount = 0;
                camnumber = 0;
            }
        }
        // Audio source 5 is stopped on every switch and restarted only by case 7, so it plays only
        // while that view is active.
        if(UISoundManager.AS[5].isPlaying)
        {
            UISoundManager.AS[5].Stop();
        }
        // Saved before the switch so the pantograph coroutine can restore this angle later.
        PlayerPrefs.SetInt("lastCameraAngle", camnumber);
        switch (camnumber)
        {
            // Cab view: the cabin interior replaces the exterior model, and the camera sits on
            // campos0/pos0 with CamRotate limiting look-around; pinch zoom in Update clamps the
            // field of view to 15–50 here.
            case 0:
                ultralightBeam.SetActive(false);
                train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = false;
                cabin.SetActive(true);
                headLight.transform.localPosition = originalLightPos;

                mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + camnumber).gameObject.transform.FindChild("pos" + camnumber);
                mainCamera.transform.localPosition = Vector3.zero;
                mainCamera.transform.localEulerAngles = Vector3.zero;
                mainCamera.GetComponent<Camera>().fieldOfView = 50f;
                mainCamera.GetComponent<Camera>().farClipPlane = 230f;

                mainCamera.transform.position = mainCamera.transform.parent.position;
                mainCamera.GetComponent<CamRotate>().enabled = true;
                mainCamera.GetComponent<CamRotate>().xMinLimit = 0f;
                mainCamera.GetComponent<CamRotate>().xMaxLimit = 20f;
                mainCamera.GetComponent<CamRotate>().yMinLimit = -5f;
                mainCamera.GetComponent<CamRotate>().yMaxLimit = 25f;

                // In weather 3 or 4, both vertical limits become 0, which leaves only horizontal
                // look-around, and the effects switch to child 1.
                if (Game.gameData.weather == 3 || Game.gameData.weather == 4)
                {
                    mainCamera.GetComponent<CamRotate>().yMinLimit = 0;
                    mainCamera.GetComponent<CamRotate>().yMaxLimit = 0;

                    rainChild[0].SetActive(false);
                    rainChild[1].SetActive(true);
                    stormChild[0].SetActive(false);
                    stormChild[1].SetActive(true);
                }
                break;
            // Second cab view on campos1 with no rotation script. It keeps the 60° baseline, which
            // is also its upper pinch-zoom clamp.
            case 1:
                ultralightBeam.SetActive(false);
                train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = false;
                cabin.SetActive(true);
                headLight.transform.localPosition = originalLightPos;

                mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + camnumber).transform;
                mainCamera.transform.position = mainCamera.transform.parent.position;
                mainCamera.transform.localPosition = Vector3.zero;
                mainCamera.transform.localEulerAngles = Vector3.zero;

              
                if (Game.gameData.weather == 3 || Game.gameData.weather == 4)
                {
                    rainChild[0].SetActive(false);
                    rainChild[1].SetActive(true);
                    stormChild[0].SetActive(false);
                    stormChild[1].SetActive(true);
                }
                break;
            // A follow distance of 0.1 and a height of 0 keep the camera almost on the campos2
            // anchor.
            case 2:
                ultralightBeam.SetActive(false);
               
                mainCamera.GetComponent<SmoothFollow>().enabled = true;
                mainCamera.GetComponent<SmoothFollow>().target = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + camnumber).transform;
                mainCamera.GetComponent<SmoothFollow>().distance = 0.1f;
                mainCamera.GetComponent<SmoothFollow>().height = 0f;
               
                break;
            // Rear view. With coaches attached, it follows campos3 of the last vehicle. For a lone
            // engine, the camera is first placed at an offset in the frame of connected item 1
            // (nested once more for a double engine) and then reparented to campos1. The parent
            // setter keeps the world position, so the offset is fixed at the moment of the switch,
            // and after that the camera moves with campos1.
            case 3:
                Debug.Log("Reverse");
                if (!player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {
                    GameObject cam = null;
                    mainCamera.GetComponent<SmoothFollow>().enabled = true;
                    cam = player_engine.GetComponent<PlayerTrainManager>().last.gameObject.transform.FindChild("campos" + camnumber).gameObject;
                    mainCamera.GetComponent<SmoothFollow>().target = cam.transform;
                    mainCamera.GetComponent<SmoothFollow>().distance = 0.1f;
                    mainCamera.GetComponent<SmoothFollow>().height = 0f;

                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly && !player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine)
                {
                    mainCamera.transform.parent = player_engine.GetComponent<TrainController>().connected_items[1].transform;
                    mainCamera.transform.localPosition = new Vector3(-0.428f, 1.165f, 0);
                    mainCamera.transform.localEulerAngles = new Vector3(0, -90, 0);

                   mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos1").transform;

                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine && player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {
                    mainCamera.transform.parent = player_engine.GetComponent<TrainController>().connected_items[1].GetComponent<CompartmentController>().connected_items[1].transform;
                    mainCamera.transform.localPosition = new Vector3(-0.428f, 1.165f, 0);
                    mainCamera.transform.localEulerAngles = new Vector3(0, -90, 0);
                    mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos1").transform;

                }
                break;
            // Resetting assign lets SignalCamera, which Update calls while CamCount is 4, pick the
            // next signal; SmoothLookAt keeps the camera turned towards the engine.
            case 4:
                assign = SignalAssign.NoSignalAssigned;
                mainCamera.GetComponent<SmoothLookAt>().target = player_engine.transform;
                mainCamera.GetComponent<SmoothLookAt>().enabled = true;
                break;
            case 5:
                
                mainCamera.GetComponent<SmoothFollow>().enabled = true;
                mainCamera.GetComponent<SmoothFollow>().target = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + camnumber).transform;
                mainCamera.GetComponent<SmoothFollow>().distance = 5f;
                mainCamera.GetComponent<SmoothFollow>().height = 0.4f;
                break;
            case 6:
               
                mainCamera.GetComponent<MouseOrbit>().enabled = true;
                mainCamera.GetComponent<MouseOrbit>().Target = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + camnumber).transform;
                mainCamera.GetComponent<MouseOrbit>().Distance = 10f;
                mainCamera.GetComponent<MouseOrbit>().yMinLimit = 10f;
                mainCamera.GetComponent<MouseOrbit>().yMaxLimit = 60f;
                mainCamera.GetComponent<MouseOrbit>().xMinLimit = -360f;
                mainCamera.GetComponent<MouseOrbit>().xMaxLimit = 360f;
                break;
            // Overhead view. With coaches, it follows the campos7 anchor of child
            // middle_compartment * 2, after resetting that anchor's local position and turning it
            // 180° about y. A lone engine follows campos5 on child 0, or on child 2 for a double
            // engine.
            case 7:
                Debug.Log("case7");
                if (!player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {
                    mainCamera.GetComponent<SmoothFollow>().enabled = true;
                    mainCamera.GetComponent<SmoothFollow>().target = train_player.transform.GetChild(PlayerTrainManager.middle_compartment * 2).transform.FindChild("campos" + camnumber).gameObject.transform;
                    train_player.transform.GetChild(PlayerTrainManager.middle_compartment * 2).transform.FindChild("campos" + camnumber).gameObject.transform.localPosition = Vector3.zero;
                    train_player.transform.GetChild(PlayerTrainManager.middle_compartment * 2).transform.FindChild("campos" + camnumber).gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
                    mainCamera.GetComponent<SmoothFollow>().distance = 1f;
                    mainCamera.GetComponent<SmoothFollow>().height = 50f;
                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly && !player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine)
                {
                    mainCamera.GetComponent<SmoothFollow>().enabled = true;
                    mainCamera.GetComponent<SmoothFollow>().target = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + 5).transform;
                    mainCamera.GetComponent<SmoothFollow>().distance = 2f;
                    mainCamera.GetComponent<SmoothFollow>().height = 30f;

                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine && player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {
                    mainCamera.GetComponent<SmoothFollow>().enabled = true;
                    mainCamera.GetComponent<SmoothFollow>().target = train_player.transform.GetChild(2).gameObject.transform.FindChild("campos" + 5).transform;
                    mainCamera.GetComponent<SmoothFollow>().distance = 2f;
                    mainCamera.GetComponent<SmoothFollow>().height = 30f;
                }
                if (!UISoundManager.AS[5].isPlaying)
                {
                    UISoundManager.AS[5].Play();
                }
                break;
            // The camera is parented with fixed offsets to the last vehicle's campos3 or, for a
            // lone engine, to connected item 1 (nested again for a double engine), so it moves
            // with that object.
            case 8:
                Debug.Log("case8");
                if (!player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {

                    mainCamera.transform.parent = player_engine.GetComponent<PlayerTrainManager>().last.gameObject.transform.FindChild("campos" + 3).transform;
                    mainCamera.transform.localPosition = new Vector3(0.75f, 0, 2.5f);
                    mainCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly && !player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine)
                {
                    mainCamera.transform.parent = player_engine.GetComponent<TrainController>().connected_items[1].transform;
                    mainCamera.transform.localPosition = new Vector3(-1.771f,1.165f,0.872f);
                    mainCamera.transform.localEulerAngles = new Vector3(0, 90, 0);

                }
                else if (player_engine.GetComponent<PlayerTrainManager>().isDoubleEngine && player_engine.GetComponent<PlayerTrainManager>().isPlayerOnly)
                {
                    mainCamera.transform.parent = player_engine.GetComponent<TrainController>().connected_items[1].GetComponent<CompartmentController>().connected_items[1].transform;
                    mainCamera.transform.localPosition = new Vector3(-1.771f, 1.165f, 0.872f);
                    mainCamera.transform.localEulerAngles = new Vector3(0, 90, 0);

                }
                break;
            // Parented to the engine's campos1, offset and turned 180° about y.
            case 9:
                Debug.Log("case9");
                mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + 1).transform;
                mainCamera.transform.localPosition = new Vector3(0.75f, -0.3f, 2.5f);
                mainCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
                break;
            // Follows otherTarget, which Init takes from CamposObjects[0].
            case 10:
                Debug.Log("case10");
                mainCamera.GetComponent<SmoothFollow>().enabled = true;
                mainCamera.GetComponent<SmoothFollow>().target = otherTarget.transform;
                mainCamera.GetComponent<SmoothFollow>().distance = 0.01f;
                mainCamera.GetComponent<SmoothFollow>().height = 0f;
                break;
            // No Target is assigned here, so MouseOrbit keeps whatever Target it already had.
            case 11:
                Debug.Log("case11");
                mainCamera.GetComponent<MouseOrbit>().enabled = true;
                mainCamera.GetComponent<MouseOrbit>().Distance = 20f;
                mainCamera.GetComponent<MouseOrbit>().yMinLimit = 0f;
                mainCamera.GetComponent<MouseOrbit>().yMaxLimit = 90f;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Pinch zoom applies only to cab views 0 and 1. The signal camera runs only while CamCount is
    /// 4 and StationCamera has not set camnum to 11.
    /// </summary>
    void Update()
    {
            if (Input.touchCount == 2)
            {
                if (CamCount == 0 || CamCount == 1)
                {
                    pinchZoom();
                }
            }
        if (camnum != 11 && CamCount == 4)
        {
            SignalCamera();
        }
    }

    /// <summary>
    /// Three-state machine on assign that parks the camera on the signal in the engine's
    /// track_item[3]. In NoSignalAssigned, once that item exists, the camera is parented to its
    /// campos4 anchor (CamCount is 4 whenever this runs), and both signal fields point to it. In
    /// SignalAssigned, a different signal in track_item[3] is stored in current_signal and the
    /// state advances. In NextSignalFound, the camera stays on the old signal while the train is
    /// nearer to it.
    /// </summary>
    public void SignalCamera()
    {
        if ((assign == SignalAssign.NoSignalAssigned) && player_engine.GetComponent<TrainController>().is_item_exist[3] && player_engine.GetComponent<TrainController>().track_item[3])
        {
            prev_signal = player_engine.GetComponent<TrainController>().track_item[3];
            current_signal = player_engine.GetComponent<TrainController>().track_item[3];
            mainCamera.transform.parent = current_signal.transform.FindChild("campos" + CamCount);
            mainCamera.transform.position = mainCamera.transform.parent.position;

            assign = SignalAssign.SignalAssigned;
        }
        // This also runs right after the first assignment in the same call, but prev_signal still
        // equals track_item[3] then, so nothing advances until the item changes.
        if (assign == SignalAssign.SignalAssigned && player_engine.GetComponent<TrainController>().is_item_exist[3])
        {
            if (prev_signal != player_engine.GetComponent<TrainController>().track_item[3])
            {
                current_signal = player_engine.GetComponent<TrainController>().track_item[3];
                assign = SignalAssign.NextSignalFound;
            }
        }
        if (assign == SignalAssign.NextSignalFound)
        {

            // Compares the train's track distance to each signal. Example: with the train at 700,
            // the old signal at 450 and the new one at 900, 250 is not less than 200, so the
            // camera moves to the new signal, which becomes prev_signal. At 600 the values are 150
            // and 300, and the camera stays.
            if (Mathf.Abs(player_engine.GetComponent<TrainController>().current_position - prev_signal.track_position) <
                Mathf.Abs(player_engine.GetComponent<TrainController>().current_position - current_signal.track_position))
            {
                mainCamera.transform.parent = prev_signal.transform.FindChild("campos" + CamCount);
                mainCamera.transform.position = mainCamera.transform.parent.position;
            }
            else
            {
                prev_signal = current_signal;
                mainCamera.transform.parent = current_signal.transform.FindChild("campos" + CamCount);
                mainCamera.transform.position = mainCamera.transform.parent.position;
                assign = SignalAssign.SignalAssigned;
            }
        }
    }

    /// <summary>
    /// Platform view. It sets camnum to 11 so Update stops the signal camera, looks up the train
    /// root and the main camera again, and parents the camera to Right_campos or Left_campos by
    /// platform side; if the side is neither value, the parent is left as it was. MouseOrbit then
    /// circles the middle compartment's campos7, or the engine's campos5 for a lone engine.
    /// CamCount is not changed.
    /// </summary>
    public void StationCamera(TrackItem cameraStation)
    {
        camnum = 11;
        train_player = GameObject.Find("player").transform.parent.gameObject;
        mainCamera = Camera.main;
        train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = true;
        mainCamera.GetComponent<SmoothFollow>().enabled = false;
        mainCamera.GetComponent<SmoothLookAt>().enabled = false;
        mainCamera.GetComponent<MouseOrbit>().enabled = false;
        mainCamera.GetComponent<CamRotate>().enabled = false;
        if ((cameraStation.gameObject.GetComponent<PlatformController>().platformPosition == PlatFormPosition.right))
        {
            mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("Right_campos");
            mainCamera.transform.localPosition = Vector3.zero;
            mainCamera.transform.localEulerAngles = Vector3.zero;
            mainCamera.transform.position = mainCamera.transform.parent.position;
        }
        if ((cameraStation.gameObject.GetComponent<PlatformController>().platformPosition == PlatFormPosition.left))
        {
            mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("Left_campos");
            mainCamera.transform.localPosition = Vector3.zero;
            mainCamera.transform.localEulerAngles = Vector3.zero;
            mainCamera.transform.position = mainCamera.transform.parent.position;
        }
        mainCamera.GetComponent<MouseOrbit>().enabled = true;
        if (!train_player.transform.FindChild("player").GetComponent<PlayerTrainManager>().isPlayerOnly)
        {
            mainCamera.GetComponent<MouseOrbit>().Target = train_player.transform.GetChild(PlayerTrainManager.middle_compartment * 2).transform.FindChild("campos" + 7).gameObject.transform;
        }
        else
        {
            mainCamera.GetComponent<MouseOrbit>().Target = train_player.transform.GetChild(0).gameObject.transform.FindChild("campos" + 5).gameObject.transform;
        }
        mainCamera.GetComponent<MouseOrbit>().Distance = 15f;
        mainCamera.GetComponent<MouseOrbit>().yMinLimit = 1f;
        mainCamera.GetComponent<MouseOrbit>().yMaxLimit = 60f;
        mainCamera.GetComponent<MouseOrbit>().xMinLimit = -360f;
        mainCamera.GetComponent<MouseOrbit>().xMaxLimit = 360f;
    }

    /// <summary>
    /// diff is the previous finger distance minus the current one, so spreading the fingers narrows
    /// the field of view. Example: going from 200 px to 250 px gives diff -50, and -50 × 0.3 = -15,
    /// so 50° becomes 35°. The result is clamped to 15–50 for view 0 and 30–60 for view 1.
    /// </summary>
    private void pinchZoom()
    {
        Touch t1 = Input.GetTouch(0);
        Touch t2 = Input.GetTouch(1);
        // Subtracting deltaPosition gives each touch's position in the previous frame.
        Vector2 t1_prev = t1.position - t1.deltaPosition;
        Vector2 t2_prev = t2.position - t2.deltaPosition;
        float prevMag = (t1_prev - t2_prev).magnitude;
        float currentMag = (t1.position - t2.position).magnitude;
        float diff = prevMag - currentMag;
        mainCamera.fieldOfView += diff * perspectiveZoomSpeed;
        if (CamCount == 0)
        {
            if (mainCamera.fieldOfView > 50)
            {
                mainCamera.fieldOfView = 50;
            }
            if (mainCamera.fieldOfView < 15)
            {
                mainCamera.fieldOfView = 15;
            }
        }
        if (CamCount == 1)
        {
            if (mainCamera.fieldOfView > 60)
            {
                mainCamera.fieldOfView = 60;
            }
            if (mainCamera.fieldOfView < 30)
            {
                mainCamera.fieldOfView = 30;
            }
        }
    }

    /// <summary>
    /// Turns off the camera scripts and parents the camera to the engine's "pantograph" anchor. On
    /// a fresh start, it sets pair 2's starting pose, then animates pair 1 closing and pair 2
    /// opening. After a reload, it jumps pair 1 to its end pose with no animation, so the camera is
    /// not restored. Any exception during the lookups is caught and logged.
    /// </summary>
    public void Panthograph_Ani(GameObject train, bool open, Direction direction, bool gameReloaded)
    {
        sparkSound = false;
        mainCamera.GetComponent<SmoothFollow>().enabled = false;
        mainCamera.GetComponent<SmoothLookAt>().enabled = false;
        mainCamera.GetComponent<MouseOrbit>().enabled = false;
        mainCamera.GetComponent<CamRotate>().enabled = false;

        mainCamera.transform.parent = train_player.transform.GetChild(0).transform.FindChild("pantograph");
        mainCamera.transform.position = mainCamera.transform.parent.position;
        mainCamera.transform.localPosition = Vector3.zero;
        mainCamera.transform.localEulerAngles = Vector3.zero;


        // For a double engine, the second engine model, found by its clone name, is posed directly
        // with no animation: pair 2 gets the fresh-start pose and pair 1 gets the reload pose.
        if (Game.gameData.is_DoubleEngine && train.gameObject.transform.FindChild("EngineModel(Clone)(Clone)").gameObject)
        {
            GameObject panthograph11 = train.gameObject.transform.FindChild("EngineModel(Clone)(Clone)").transform.FindChild("pantograph1").transform.FindChild("pantograph-01").gameObject;
            GameObject panthograph12 = train.gameObject.transform.FindChild("EngineModel(Clone)(Clone)").transform.FindChild("pantograph1").transform.FindChild("pantograph-02").gameObject;
            GameObject panthograph21 = train.gameObject.transform.FindChild("EngineModel(Clone)(Clone)").transform.FindChild("pantograph2").transform.FindChild("pantograph-01").gameObject;
            GameObject panthograph22 = train.gameObject.transform.FindChild("EngineModel(Clone)(Clone)").transform.FindChild("pantograph2").transform.FindChild("pantograph-02").gameObject;

            panthograph21.transform.localEulerAngles = new Vector3(359, panthograph11.transform.localEulerAngles.y, panthograph11.transform.localEulerAngles.z);
            panthograph22.transform.localPosition = new Vector3(panthograph12.transform.localPosition.x, 1.715f, panthograph12.transform.localPosition.z);
            panthograph22.transform.localEulerAngles = new Vector3(-69, 0, 0);

            panthograph11.transform.localEulerAngles = new Vector3(359, panthograph21.transform.localEulerAngles.y, panthograph21.transform.localEulerAngles.z);
            panthograph12.transform.localPosition = new Vector3(panthograph22.transform.localPosition.x, 1.615f, panthograph22.transform.localPosition.z);
            panthograph12.transform.localEulerAngles = new Vector3(294, 0, 0);
        }


        try
        {
            panthograph11 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-01").gameObject;
            panthograph12 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-02").gameObject;
            panthograph21 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph2").transform.FindChild("pantograph-01").gameObject;
            panthograph22 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph2").transform.FindChild("pantograph-02").gameObject;
            if (!gameReloaded)
            {
                panthograph21.transform.localEulerAngles = new Vector3(359, panthograph11.transform.localEulerAngles.y, panthograph11.transform.localEulerAngles.z);
                panthograph22.transform.localEulerAngles = new Vector3(-69, 0, 0);
                panthograph22.transform.localPosition = new Vector3(panthograph12.transform.localPosition.x, 1.715f, panthograph12.transform.localPosition.z);
                // Both coroutines run side by side; only the open one, for pair 2, reaches the HUD
                // and camera-restore code.
                StartCoroutine(panthograph_move(train, false, panthograph11, panthograph12));
                StartCoroutine(panthograph_move(train, true, panthograph21, panthograph22));
            }
            else
            {
                panthograph11.transform.localEulerAngles = new Vector3(359, panthograph21.transform.localEulerAngles.y, panthograph21.transform.localEulerAngles.z);
                panthograph12.transform.localEulerAngles = new Vector3(294, 0, 0);
                panthograph12.transform.localPosition = new Vector3(panthograph22.transform.localPosition.x, 1.615f, panthograph22.transform.localPosition.z);
            }
        }
        catch (System.Exception)
        {
            Debug.Log("pantograpgh not found");
        }
    }

    /// <summary>
    /// open false raises the first part's world x angle by 5°/s until it reaches 359, while the
    /// second part sinks 0.05 units/s and turns by 4°/s about x; then the second part snaps to
    /// local x 290. open true runs the reverse down to 339, so a part starting at 359 needs about 4
    /// seconds.
    /// </summary>
    private IEnumerator panthograph_move(GameObject train, bool open, GameObject panthograph_1, GameObject panthograph_2)
    {
        if (!open)
        {
            while (panthograph_1.transform.eulerAngles.x < 359f)
            {
                panthograph_1.transform.eulerAngles = new Vector3(panthograph_1.transform.eulerAngles.x + 5 * Time.deltaTime, panthograph_1.transform.eulerAngles.y, panthograph_1.transform.eulerAngles.z);
                panthograph_2.transform.position = new Vector3(panthograph_2.transform.position.x, panthograph_2.transform.position.y - 0.05f * Time.deltaTime, panthograph_2.transform.position.z);
                panthograph_2.transform.Rotate(new Vector3(4 * Time.deltaTime, panthograph_2.transform.localRotation.y, panthograph_2.transform.localRotation.z));
                yield return null;
            }
            panthograph_2.transform.localEulerAngles = new Vector3(290, 0, 0);
        }
        else
        {
            while (panthograph_1.transform.eulerAngles.x > 339f)
            {
                panthograph_1.transform.eulerAngles = new Vector3(panthograph_1.transform.eulerAngles.x - 5 * Time.deltaTime, panthograph_1.transform.eulerAngles.y, panthograph_1.transform.eulerAngles.z);
                panthograph_2.transform.position = new Vector3(panthograph_2.transform.position.x, panthograph_2.transform.position.y + 0.05f * Time.deltaTime, panthograph_2.transform.position.z);
                panthograph_2.transform.Rotate(new Vector3(-4 * Time.deltaTime, panthograph_2.transform.localRotation.y, panthograph_2.transform.localRotation.z));
                yield return null;

                // Set only after a frame of movement, so an arm already at or below 339 skips the
                // spark sound.
                sparkSound = true;

            }
            if (panthograph_1.transform.eulerAngles.x <= 339f && sparkSound)
            {
                train.transform.FindChild("player").GetComponent<PlayerTrainManager>().soundManager.SparkSound.Play();
            }
            // The HUD always returns; the driving controls and the path message return only when
            // the render camera is inactive and a path is selected.
            Game.inputController.pauseMenuManager.Hud_Component.SetActive(true);
            if (!Game.renderCamScript.isRenderCamActive && Game.playerTrainManager.trainController.pathFinder.selected_path != null)
            {
                Game.messagingSystem.PathFound(true);
                Game.inputController.accbrakecontrols.HideorShowAccelerator(true);
                Game.inputController.pauseMenuManager.gamemenu_Component.SetActive(true);
                Game.inputController.pauseMenuManager.accel_percentage.SetActive(true);
            }
            // After one second, the angle CameraScripts saved is read back, and view 0 is used if
            // that angle is no longer enabled; camnum takes the value, so the signal camera can
            // run again unless it is 11.
            yield return new WaitForSeconds(1f);
            camnum = PlayerPrefs.GetInt("lastCameraAngle");
            if (Game.inputController.cameracontrols.isCameraEnabled[camnum])
            {
                Game.inputController.cameracontrols.CameraScripts(camnum);
            }
            else
            {
                camnum = 0;
                CameraScripts(camnum);
            }
        }
        yield return null;
    }
}
