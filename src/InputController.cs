/*
 * Wires the in-cab HUD buttons to train actions, and places the HUD, pause, loading and
 * render-camera elements to suit the screen's aspect ratio. Init must run before anything else. It
 * sets the layout, initialises the camera, accelerator/brake, pause, report and screenshot
 * components, and registers the click listeners. It then hides the direction panel, hands the
 * loading screens to the static Game class and finally raises everythingInitialised. The light and
 * direction buttons flip local flags, which drive scene objects held statically by CameraControls
 * and also recolour or swap the buttons. FwdRevBtnTrainHalt decides when the direction panel may
 * appear, and MyUpdate, called from other code, forwards to the accelerator/brake and pause
 * managers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/*====================================================================================================
															Summary

The Canvas (CameraUI) contains an empty gameobject (eventsystem) which contains this script.
This script is responsible for controlling in-train controls and also init some important
variables.
==================================================================================================== */

public class InputController : MonoBehaviour
{
	//1. Button declarations
	public Button camera_btn;
	/// <summary>
	/// The horn button gets no click listener; Init attaches a HornButton component to it instead.
	/// </summary>
	public Button horn_btn;
	/// <summary>
	/// Only one of fwd_btn and rev_btn is visible at a time: rev_btn while driving forward, fwd_btn
	/// while reversed.
	/// </summary>
	public Button brake_btn, cabinlight_btn, headlight_btn, fwd_btn, rev_btn;
	
	//Forward and reverse button
		public GameObject fwd_rev_parent;

	/// <summary>
	/// Also reached through Game.inputController in EmergencyBrakeBtnFunc, so that path needs
	/// Game.inputController to point at this instance.
	/// </summary>
	public AccBrakeControls accbrakecontrols;
	public CameraToGallery screenShot;
	public CameraControls cameracontrols;
	public PauseMenuManager pauseMenuManager;
    public ReportMenuManager reportMenuManager;

	//Forward and rev film script controls
		bool isReverse=false; 

	//Stopper
		public GameObject stopper;
		public GameObject SideButtonParent;

	//Accleration Logic
		public bool cablightcheck=false;
		/// <summary>
		/// Each light flag starts false, so the first button press turns its light on.
		/// </summary>
		public bool headlightcheck=false;

	//Loading screen
		public GameObject loadingScreenGame,loadingBannerBG,loadingText, loadingAssetsScreen, loadingAssetsScreenBG;
	
    //Debug Log
        public Text logtext;
        public CheckFrameRate checkframerate;

	//Used for switch statements
		public static int aspectRatio=0;

    //Used for adjusting HUD camera
    public Camera Camera_HUD;
    /// <summary>
    /// Moved vertically in every aspect band of AspectRatioInit.
    /// </summary>
    public GameObject textBottom;

    public Material[] signal_mat = new Material[3];
    

    //*******************************************************************************************//
    //												INIT											//
    //*******************************************************************************************//
    public void Init()
	{
		// The flag is static and shared. Clearing it first lets other code that checks it see
		// false until this whole sequence has finished; if any step throws, it stays false.
		everythingInitialised = false;

        // PlayerPrefs.GetInt returns 0 for a missing key, so the ad coroutine starts only when
        // "showAd" was stored as exactly 1.
        if (PlayerPrefs.GetInt("showAd") == 1)
        {
            StartCoroutine(UIManager.adObject.Init());
        }
        //calc aspectratio
        AspectRatioInit();

        // Layout has already run by this point. AspectRatioInit reads pauseMenuManager's buttons
        // and Game.RenderTrainCamParent, so those must exist before Init is called.
        cameracontrols.Init();

		accbrakecontrols.Init();

		pauseMenuManager.Init();

        reportMenuManager.Init();

        screenShot.Init();

		//***********************Buttons Init************************//
		
		//Camera
			camera_btn.onClick.AddListener(() => {CameraBtnFunc();});
		
		//Horn
				horn_btn.gameObject.AddComponent<HornButton>();

		//Emergency Brake
			brake_btn.onClick.AddListener(() => {EmergencyBrakeBtnFunc();});

		//Cabin Lights
			cabinlight_btn.onClick.AddListener(()=>{CabinlLightBtnFunc ();});
			
		//Headlight
			headlight_btn.onClick.AddListener(()=>{HeadLightBtnFunc();});

		//Forward Reverse
			fwd_btn.onClick.AddListener(() => {FwdRevBtnFunc(); });
			// The direction panel starts hidden; only FwdRevBtnTrainHalt(true) shows it. Both
			// buttons share FwdRevBtnFunc, so pressing either one toggles direction.
			fwd_rev_parent.SetActive(false);
			rev_btn.onClick.AddListener(() => {FwdRevBtnFunc(); });
			fwd_btn.gameObject.SetActive(false);
			rev_btn.gameObject.SetActive(true);
			// Resets the display flag to match rev_btn being visible. Calling Init again therefore
			// resets the buttons without reversing the train.
			isReverse=false;

		//****************************************************************//
        
        logtext = GameObject.Find("logtext").GetComponent<Text>();

		// Publishes the loading screen objects through the static Game class for other code to
		// use.
		Game.loadingScreenGame = loadingScreenGame;
		// Read through Game.inputController rather than this instance, so that static reference
		// must already be set when Init runs.
		Game.loadingAssetsScreenGame = Game.inputController.loadingAssetsScreen;

		// Replaces the inspector value with a scene lookup; GameObject.Find gives null when no
		// active object is named "Stopper".
		stopper = GameObject.Find("Stopper");

		everythingInitialised = true;
	}

	//************************CAMERA CONTROLS************************//

	public void CameraBtnFunc()
	{
        Debug.Log("insideinput");
        // Cycling happens only when more than two cameras are enabled; with two or fewer, the
        // press does nothing.
        if (CameraControls.cameraEnabledCount > 2)
        {
            cameracontrols.NextCamera();
        }
    }
	//**************************HORN CONTROLS***********************//
	public void HornBtnFunc()
	{
		// Init does not wire this method to horn_btn.
		Game.playerTrainManager.soundManager.AIsoundHorn();
	}

	//**********************EMERGENCY BRAKE CONTROLS*******************//

	public void EmergencyBrakeBtnFunc()
	{
		// Acts only while the accelerator counter is nonzero and speed is above 10. Otherwise the
		// press does nothing and no message is queued.
		if(Game.inputController.accbrakecontrols.accCounter!=0f && PlayerTrainManager.speed > 10)
		{
			// When Accelsimple is 0, only the throttle is cut. In any other case the brake counter
			// is also set to 100. autoShaftMovement then moves the lever to the new counters.
			if(PlayerTrainManager.Accelsimple == 0)
			{
				Game.inputController.accbrakecontrols.accCounter = 0f;
				Game.inputController.accbrakecontrols.autoShaftMovement();
			}
			else
			{
				Game.inputController.accbrakecontrols.accCounter = 0f;
				Game.inputController.accbrakecontrols.brakeCounter = 100f;
				Game.inputController.accbrakecontrols.autoShaftMovement();
			}
			// Queues message 12 once per press that passes the speed and throttle check.
			Game.playerTrainManager.messageSystem.messageQueue(12);
		}
	}

	//*************************CABIN LIGHTS**************************//

	public bool CabinlLightBtnFunc()
	{
		// Toggles the flag and returns the new state, which both switches the cabin light object
		// and picks the button colour.
		cablightcheck = !cablightcheck;
		CameraControls.cabinLight.SetActive(cablightcheck);

		// On shows green (29,206,59); off shows white.
		if(cablightcheck == true)
		{
			//Change colour to green
			cabinlight_btn.GetComponent<Image>().color = new Color32(29,206,59,255);
		}
		else
		{
			//Change colour to white
			cabinlight_btn.GetComponent<Image>().color = new Color32(255,255,255,255);
		}
		return cablightcheck;
	}

	//************************HEADLIGHT------**********************//
	public bool HeadLightBtnFunc()
	{
		headlightcheck = !headlightcheck;
		// The beam and the headlight follow the same flag, so they are always switched together
		// here.
		CameraControls.ultralightBeam.SetActive(headlightcheck);
		CameraControls.headLight.SetActive(headlightcheck);
		
		if(headlightcheck == true)
		{
			//Change colour to green
			headlight_btn.GetComponent<Image>().color = new Color32(29,206,59,255);
		}
		else
		{
			//Change colour to white
			headlight_btn.GetComponent<Image>().color = new Color32(255,255,255,255);
		}
		return headlightcheck;
    }

	//*************************Film FWD and REV btn Controls***************************//
	public void FwdRevBtnFunc()
	{
		// isReverse is never read back from the train. It mirrors direction only because it is
		// flipped once per reverseTrain call made here.
		Game.playerTrainManager.trainController.reverseTrain();
		isReverse = !isReverse;

		//Disabling and enabling buttons
			if(isReverse==true)
			{
				// While reversed, the forward button is offered so the next press returns to
				// forward.
				fwd_btn.gameObject.SetActive(true);
				rev_btn.gameObject.SetActive(false);
			}
			else
			{
				fwd_btn.gameObject.SetActive(false);	
				rev_btn.gameObject.SetActive(true);	
			}
	}

	/// <summary>
	/// Passing false always hides the panel. Passing true shows it only when no connecting spline
	/// is reported, the render camera object is inactive and the game menu component is active in
	/// the hierarchy.
	/// </summary>
	public void FwdRevBtnTrainHalt(bool check)
	{
		if(check)
		{
			var canShow = true;
			// Any one of these three conditions is enough to keep the panel hidden.
			if(Game.playerTrainManager.trainController.checkIfConnectingSpline()
				|| Game.renderCamScript.rendercam.activeInHierarchy
				|| !Game.inputController.pauseMenuManager.gamemenu_Component.activeInHierarchy
				)
			{
				canShow = false;
			}

			//Display only if the train is alone in the raod
			if(canShow)
			{
				// Applies the same button pair as FwdRevBtnFunc, so the panel reappears consistent
				// with isReverse.
				fwd_rev_parent.SetActive(true);
				//Disabling and enabling buttons
				if(isReverse==true)
				{
					fwd_btn.gameObject.SetActive(true);
					rev_btn.gameObject.SetActive(false);
				}
				else
				{
					fwd_btn.gameObject.SetActive(false);	
					rev_btn.gameObject.SetActive(true);	
				}
			}
			else
			{
				fwd_rev_parent.SetActive(false);	
			}
		}
		else
		{
			fwd_rev_parent.SetActive(false);
		}
		
	}
		
	
	/// <summary>
	/// Accelerator/brake updates run before the pause manager on every call.
	/// </summary>
	public void MyUpdate()
	{
		accbrakecontrols.MyUpdate();
		pauseMenuManager.MyUpdate();
	}

	void LateUpdate()
	{

	}

    public void AspectRatioInit()
    {
        // FindChild searches only direct children for one named "Camera"; this camera's viewport
        // is set at the end of each band.
        Camera renderTrainCamera = Game.RenderTrainCamParent.transform.FindChild("Camera").GetComponent<Camera>();

        // Camera.main.aspect is width divided by height. The first band whose upper bound exceeds
        // it is taken. For example, 1024x768 gives 1.333, under 1.34, so aspectRatio becomes 0;
        // 1280x800 gives 1.6, under 1.61, so aspectRatio becomes 2; 1920x1080 gives 1.7778, under
        // 1.78, so aspectRatio becomes 3. The codes are not ordered by width: 6, 0, 1, 2, 5, 3, 4.
        float aspect = Camera.main.aspect;

        /*
            I used below website to find different aspect ratios. This website shows different 
            availabale resolutions in different phones. From this data, I calculated different aspect.
            ratio.

            http://opengameart.org/content/resolutions-workings-factors-16-by-9

            Also, for HUD Camera, I used below website to create HUD component ratio on Reddit.

            https://www.reddit.com/r/Unity3D/comments/3oihe8/preserve_aspect_ratio_and_letterbox_scene_at_any/

            Ratio calculation for each case is written separately.
        */


        if (aspect < 1.26f)
        {
            //3:2 Ratio Dimension per reddit calculation
            //40:27 referring to above ratio dimension
            //Used for HUD Camera
            aspectRatio = 6;
            // orthographicSize is half the view's height in world units. Across the bands it falls
            // from 4.3 for the narrowest screens to 3.0 for the widest.
            Camera_HUD.orthographicSize = 4.3f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -662, 0);

            // In each band both buttons share one y value and sit roughly 115 to 120 units apart
            // in x.
            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-889.6f, 621.7f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-775.2f, 621.7f, 34f);

            // In every band the banner and assets-screen backgrounds get identical scale and
            // position, so the two loading screens line up.
            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(28.55532f, 15.50974f, 1.449509f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(430, -2, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 656.4f, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(28.55532f, 15.50974f, 1.449509f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(430 , -2, 0);
            // The rect is in normalised viewport units (x, y, width, height from 0 to 1). The y of
            // 0.31 and height of 0.45 stay the same in every band; only x and width change.
            renderTrainCamera.rect = new Rect(0.253f, 0.31f, 0.53f, 0.45f);
        }
        else if (aspect < 1.34f)
        {
            //apecratio =1.28
            //Height/Width = 1/1.28 = 0.78125
            //3:2 Ratio Dimension 
            //40:27
            //Half of this will be 0.25
            //Used for HUD Camera
            aspectRatio = 0;
            // Covers aspects from 1.26 up to 1.34, which includes 4:3 at about 1.333.
            Camera_HUD.orthographicSize = 4f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -282, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-879f, 637f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-763f, 637f, 34f);

            //Loading screen 
            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(26.62683f, 14.46229f, 1.351616f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(363, -2, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(26.62683f, 14.46229f, 1.351616f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(363, -2, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 656.4f, 0);
            renderTrainCamera.rect = new Rect(0.25f, 0.31f, 0.50f, 0.45f);
        }
        else if (aspect < 1.51f)
        {
            //apecratio = 1.33
            //Height/Width = 1/1.33 = 0.75
            //Used for HUD Camera
            aspectRatio = 1;
            // Covers 1.34 up to 1.51, which includes 3:2 at 1.5.
            Camera_HUD.orthographicSize = 3.55f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -249, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-877, 560f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-759, 560f, 34f);

            //Loading screen 

            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(23.68636f, 12.86518f, 1.202353f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(216, -2, 0);
            
            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(23.68636f, 12.86518f, 1.202353f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(216, -2, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 565, 0);

            renderTrainCamera.rect = new Rect(0.29f, 0.31f, 0.44f, 0.45f);
        }

        else if (aspect < 1.61f)
        {
            //Used for HUD Camera
            aspectRatio = 2;
            // Covers 1.51 up to 1.61, which includes 16:10 at 1.6.
            Camera_HUD.orthographicSize = 3.33f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -294, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-881, 534f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-764, 534f, 34f);

            //Loading screen 

            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(22.301f, 12.112f, 1.132f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(147, 2, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(22.301f, 12.112f, 1.132f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(147, 2, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 509.8f, 0);

            renderTrainCamera.rect = new Rect(0.3f, 0.31f, 0.42f, 0.45f);
        }
        else if (aspect < 1.71f)
        {
            //16:10 = 1.6
            //Height/Width = 1/1.6 = 0.625
            //16:10 Ratio Dimension per reddit calculation
            //(w) 53.333374 : (h) 33.333344
            //Used for HUD Camera
            aspectRatio = 5;
            // Covers 1.61 up to 1.71, for example 5:3 at about 1.667.
            Camera_HUD.orthographicSize = 3.15f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -173, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-881, 446.9f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-763, 446.9f, 34);

            //Loading screen 

            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(22.301f, 12.112f, 1.132f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(125, 17, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(22.301f, 12.112f, 1.132f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(125, 17, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 479, 0);

            renderTrainCamera.rect = new Rect(0.31f, 0.31f, 0.40f, 0.45f);
        }
        else if (aspect < 1.78f)
        {
            //16:9 = 1.78
            //Height/Width = 1/1.78 = 0.5641
            //16:9 Ratio Dimension per reddit calculation
            //56.888:32
            //Used for HUD Camera
            aspectRatio = 3;
            // Covers 1.71 up to 1.78, which includes 16:9 at about 1.778.
            Camera_HUD.orthographicSize = 3.0f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -126f, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-876, 461f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-758, 461f, 34f);

            //Loading screen 

            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(30.35f, 2, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(30.35f, 2, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 468, 0);

            renderTrainCamera.rect = new Rect(0.33f, 0.31f, 0.375f, 0.45f);
        }
        else
        {
            //Used for HUD Camera
            aspectRatio = 4;
            // Any aspect of 1.78 or more lands here, for example 2160x1080 at 2.0. It uses the
            // same orthographic size as the 16:9 band but different positions.
            Camera_HUD.orthographicSize = 3.0f;
            textBottom.GetComponent<RectTransform>().localPosition = new Vector3(0, -92f, 0);

            pauseMenuManager.pause_btn.GetComponent<RectTransform>().localPosition = new Vector3(-888, 406.9f, 34f);
            pauseMenuManager.camera_btn.GetComponent<RectTransform>().localPosition = new Vector3(-768, 406.9f, 34f);

            //Loading screen 

            loadingBannerBG.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
            loadingBannerBG.GetComponent<RectTransform>().localPosition = new Vector3(16, 17, 0);

            loadingAssetsScreenBG.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
            loadingAssetsScreenBG.GetComponent<RectTransform>().localPosition = new Vector3(16, 17, 0);

            loadingText.GetComponent<RectTransform>().localPosition = new Vector3(753, 424f, 0);

            renderTrainCamera.rect = new Rect(0.29f, 0.31f, 0.36f, 0.45f);
        }
    }

    /// <summary>
    /// Static, so every instance shares it. Init sets it false at its start and true only after its
    /// last step.
    /// </summary>
    public static bool everythingInitialised = false;
}
