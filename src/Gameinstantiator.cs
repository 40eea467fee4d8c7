/*
 * Builds the running game scene over several frames as a Unity coroutine, storing each created or
 * found object in static fields of Game. It reads the route's Routeinfo from the shared asset
 * manager; if that tier's bundle download state is not Disk it attaches a SignalController to each
 * child of "signal", otherwise it looks up the terrain objects. It then creates a root "GameScene"
 * object, adds TierData, reads the track set and, for tier 0, applies graphics and time choices.
 * Last it instantiates the input, messaging, render camera, game script, sound, camera and sky
 * prefabs from Resources. The order matters: GameScene must exist before anything is parented to
 * it, and InputController must exist before MessagingSystem is found under it.
 */
using UnityEngine;
using System;
using System.Collections;


public class Gameinstantiator : MonoBehaviour{
    GameObject clone_low_datail;
    GameObject medium_terrain;
    GameObject gameControllerInst;
    GameObject signal;
    GameObject[] signalChild;

    GameObject Ambient;
    GameObject[] AmbientChild;
    public Routeinfo routeinfo;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so each yield return null moves the rest of
    /// the setup to the next frame.
    /// </summary>
    IEnumerator Start() {
		routeinfo = null;
        // Takes the Routeinfo from entry 4 of the shared asset manager's Infos and then reads its
        // routeClass entry for the current tier.
        routeinfo = MenuITS.allAssetManager.Infos[4].GetComponent<Routeinfo>();
        // When the route's bundle for this tier has a download state other than Disk, every child of
        // "signal" gets a SignalController. Otherwise only the low-detail and medium terrain
        // objects are looked up.
        if (routeinfo.routeClass[Game.gameData.tier].GetComponent<AssetBundleClass> ().downloadState != DownloadState.Disk) {

            signal = GameObject.Find("signal");
            // The array is sized to the signal object's child count, so children added after this
            // point get no SignalController.
            signalChild = new GameObject[signal.transform.childCount];
            for (int i = 0; i < signalChild.Length; i++)
            {
                
                signalChild[i] = signal.transform.GetChild(i).gameObject;
                signalChild[i].AddComponent<SignalController>();
                
            }
        } else {
            clone_low_datail = GameObject.Find("cloning_lowdetail");
            medium_terrain = GameObject.Find("medium_terrain");

        }
        // This sets the global listener volume to zero, muting all audio, and nothing in this
        // method raises it again.
        AudioListener.volume = 0;

        if (Game.gameData.tier == 0) {
            // For tier 0 the loading screen is moved under the scene's Canvas at unit scale and
            // local position (5, 0, 0).
            Game.loadingScreenMenu.transform.parent = GameObject.Find("Canvas").transform;
            Game.loadingScreenMenu.transform.localScale = new Vector3(1, 1, 1);
            Game.loadingScreenMenu.transform.localPosition = new Vector3(5, 0, 0);
        }

        // The root sits at the origin with no rotation, so children parented to it keep their
        // world placement.
        Game.GameScene = new GameObject();
        Game.GameScene.name = "GameScene";
        Game.GameScene.transform.position = Vector3.zero;
        Game.GameScene.transform.eulerAngles = Vector3.zero;

        yield return null;
        // TIER DATA
        GameObject myTierData = new GameObject ();
		myTierData.name = "TierData";
        myTierData.transform.parent = Game.GameScene.transform;

        myTierData.AddComponent<TierData> ();
        // AddComponent has just attached TierData, so this lookup returns that same component.
        Game.tierData = myTierData.GetComponent<TierData>();

        Game.trackSetData = GameObject.Find("TrackSet").GetComponent<TrackSetData>();
        Game.trackSet = GameObject.Find("TrackSet").gameObject.GetComponent<TrackSet>();

        if (Game.gameData.tier == 0) {
            // medium_terrain is only looked up in the branch above where downloadState is Disk. This
            // block dereferences it for tier 0.
            if (PlayerPrefs.GetInt("graphics") == 0) {
                medium_terrain.gameObject.SetActive(false);
            } else {
                if (Game.gameData.time == 4) {
                    medium_terrain.gameObject.SetActive(false);
                }
            }

            // High-detail terrains are only spawned at graphics level 2 and when time is not 4,
            // one per frame, so three prefabs take three frames.
            if ((PlayerPrefs.GetInt("graphics") == 2) && (Game.gameData.time != 4)) {
                for (int i = 0; i < Game.trackSet.high_terrains.Length; i++) {
                    Instantiate(Game.trackSet.high_terrains[i]);
                    yield return null;
                }
            }

            GameObject[] staticObjects = GameObject.FindGameObjectsWithTag("static");
            // Marks every object the tag search returns. It yields per object, so marking N objects
            // takes N frames.
            for (int i = 0 ; i < staticObjects.Length ; i++) {
                staticObjects [i].gameObject.isStatic = true;
                yield return null;
            }
        }
        // INPUT CONTROLLER
        GameObject InputController = Instantiate(Resources.Load("InputController")) as GameObject;
        Game.inputController = InputController.GetComponent<global::InputController>();
        Game.inputController.transform.parent = Game.GameScene.transform;
        // Only the InputController root gets zero scale; MessagingSystem is found beneath it next
        // and then moved to GameScene.
        InputController.transform.localScale = Vector3.zero;
		// A full garbage collection is forced after each major step, before the next frame starts.
		GC.Collect();

        yield return null;

        // MESSAGING SYSTEM
        GameObject MessagingSystem = InputController.transform.FindChild("MessagingSystem").gameObject;
        Game.messagingSystem = MessagingSystem.GetComponent<global::MessagingSystem>();
        Game.messagingSystem.transform.parent = Game.GameScene.transform;
		GC.Collect();

        yield return null;

        // RENDERTRAINCAM
        Game.RenderTrainCamParent = Instantiate(Resources.Load("RenderTrainCam")) as GameObject;
        // Both lookups follow fixed child paths under the prefab: Camera/RenderCamTarget and
        // Camera/renderTop/RenderCamText.
        Game.RenderCamTarget = Game.RenderTrainCamParent.transform.FindChild("Camera").transform.FindChild("RenderCamTarget").gameObject;
        Game.RenderCamText = Game.RenderTrainCamParent.transform.FindChild("Camera").transform.FindChild("renderTop").transform.FindChild("RenderCamText").gameObject.GetComponent<TextMesh>();
		Game.renderCamScript = Game.RenderTrainCamParent.GetComponent<RenderCamScript>();
        Game.RenderTrainCamParent.transform.parent = Game.GameScene.transform;
        // RenderCamTarget is moved out of the render camera hierarchy to sit directly under
        // GameScene.
        Game.RenderCamTarget.transform.parent = Game.GameScene.transform;
        GC.Collect();
        yield return null;

        // GAME SCRIPT
        GameObject GameScript = Instantiate(Resources.Load("GameScript")) as GameObject;
        GameScript.transform.parent = Game.GameScene.transform;
        yield return null;

        // CRASH MANAGER
        GameObject tempCrashManager = GameObject.Find("CrashManager");
        Game.crashManager = tempCrashManager.GetComponent<CrashManager>();

        // WEATHER INITIALIZER
        if (Game.gameData.tier == 0) {
            GameObject weatherInitialiser = GameObject.Find("WeatherInitialiser");
            Game.weatherInitialiser = weatherInitialiser.GetComponent<WeatherInitialiser>();
        }

        // Only the sky is parented to GameScene; the UI sound object and main camera stay at scene
        // root.
        GameObject uisoundobject = Instantiate(Resources.Load("Assets/UISoundObject")) as GameObject;
        GameObject maincam = Instantiate(Resources.Load("Assets/Main Camera")) as GameObject;
        GameObject mainsky = Instantiate(Resources.Load("Assets/Sky")) as GameObject;
        mainsky.transform.parent = Game.GameScene.transform;
        // After one second of waiting, a final collection runs.
        yield return new WaitForSeconds(1);
        GC.Collect();
        yield return null;
    }
}
