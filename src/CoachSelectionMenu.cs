using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoachSelectionMenu : MonoBehaviour {

	public GameObject				a;

	public int 						totalButtons; 		//number of total Buttons required by game
	
	//Display Settings Define
	public Button					Sample_Button;  //Sample Button for Image preview
	
	public Button[]					btns;			//defining Button on Screen
	
	public TopBar					topBar;			//defining Topbar
	
	public BottomBar				bottomBar;		//Defining Bottombar object

	public int 						currentBtn;    // CurrentButton which is highlighted

	//Instantiation Of Objects

	public Transform				compartmentPosition; //Cabin position where cab is instantiated

	public GameObject[] 			compartments;   //Compartment or Cabin objects

	public GameObject				preview;		//Defining preview objects which are not instantiated before

	public GameObject				previewButton;	//Define button that leads to preview objects

	//Vehicle Settings

	public  GameObject 				Button_Parent;   		// define parent of all Buttons

	public  Text 					no_of_cars;      		// No Of Cars Text UI object

	public 	GameObject 				cars_up;				// GameObject that reflects Up Action

	public 	GameObject 				cars_down;				// GameObject that reflects Down Action

	public int 						no_of_carsValue;		// Current Value of Number of Cars

	public Transform 				coachButtonParent;

	public RectTransform 			coachButtonScroll;

	public RectTransform 			carSelection;

	public Text 					nameValue;				// Name of the selected coach

	public Scrollbar 				scrollbar;				// Scrollbar to scroll down and up

	public int 						totalButton_Height;   // Calculated Height of Total Buttons

	public CoachInfo 				CoachInfo;

	public float 					ScrollBarRange;

	public CareerInfo 				careerinfo_Coach;

	//Screen Initialisation
	
	public  void Init()  {
	
		CoachInfo = null;
		careerinfo_Coach = null;
		careerinfo_Coach = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>();

		CoachInfo = MenuITS.allAssetManager.Infos [1].GetComponent<CoachInfo>(); //GRAB COACHES BASED ON LOCATION BY ACCESSING INFO

		totalButtons = CoachInfo.coachClass.Length; //SET TOTAL BUTTONS

	    compartments = new GameObject[totalButtons];

		btns = new Button[totalButtons];

		// Scroll target for the saved coach is one button height plus 30 for every index above
		// zero; a 120-high button and saved index 3 give (120+30)*3 = 450.
		ScrollBarRange = (Sample_Button.GetComponent<RectTransform>().rect.height + 30f) * PlayerPrefs.GetInt ("gamedata_coach");
		//Initialises or Draws top and bottom bar
		
		TopBarItems ();
		
		BottomBarItems ();

		// A graphics value other than 0, 1 or 2 leaves max_cars at whatever it held before.
		if (PlayerPrefs.GetInt ("graphics") == 0) {

			MenuITS.tierData.max_cars = 7; // max cars for LOW
		
		} else if (PlayerPrefs.GetInt ("graphics") == 1) {
		
			MenuITS.tierData.max_cars = 8;// max cars for MED
		
		} else if (PlayerPrefs.GetInt ("graphics") == 2) {
		
			MenuITS.tierData.max_cars = 9;// max cars for HIGH
		
		}

		ButtonArrangement ();
		//Disables Preview Objects
		preview.SetActive (false);
		//Initialises the No Of Cars for Train
		No_of_Cars_Init ();
		
		// A step of zero still runs the clamp, so a saved count outside min_cars..max_cars is
		// pulled back into range, shown and saved again before the player touches it.
		CarsUpDown (0);
	}

	public void ButtonArrangement(){
	
		totalButton_Height = 0;

		for (int i = 0; i < totalButtons; i++) {
		
			btns[i] = Instantiate(Sample_Button)as Button; 
			
			btns[i].name = "coachButton" + (i+1);

			// Adds each button's height; with 100-high buttons and four coaches it comes to 400,
			// which hides the scrollbar at the 750 cutoff below.
			totalButton_Height += (int)btns[i].GetComponent<LayoutElement>().preferredHeight;

			btns[i].gameObject.transform.parent=Button_Parent.transform;

			btns[i].GetComponent<RectTransform>().localScale  = new Vector3(1,1,1);

		}

		for (int i = 0; i < btns.Length; i++)
		{

			// The loop variable is copied so that each listener keeps its own index rather than
			// sharing i.
			int j = i;

			btns[i].onClick.AddListener(delegate() { ButtonClicked(j); }); //Applies listener to all the buttons to show appropiate selection
		}



		if (totalButton_Height <= 750) {

			scrollbar.gameObject.SetActive (false);
		}

	}
	
	//Check input from keyboard

	public void Update () {

		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			BackButton();
		}
	
	}
	//Funtion to Initialise No Of Cars Button
	public void No_of_Cars_Init(){
		
		no_of_carsValue = PlayerPrefs.GetInt ("gamedata_noc");

		no_of_cars.text = string.Empty + no_of_carsValue;
		
		cars_down.GetComponent<Image>().color = new Color32 (255, 255, 255, 100);

		cars_up.GetComponent<Button>().onClick.RemoveAllListeners();

		cars_up.GetComponent<Button> ().onClick.AddListener (() => 
         {
			
			CarsUpDown (+1);
		    
		 }); 

		cars_down.GetComponent<Button>().onClick.RemoveAllListeners();
		
		cars_down.GetComponent<Button> ().onClick.AddListener (() => 
       {
			
			CarsUpDown (-1);

       });  

	}

	//Funtion to check no of cars and decide the limit of no_of_cars[Max and min Value]
    
	public void CarsUpDown(int sign)
	{
	
		// At four cars a press on down only dims the down arrow and changes nothing else, so four
		// acts as the floor even when min_cars is lower.
		if (no_of_carsValue == 4 && sign == -1) {
		
			cars_down.GetComponent<Image>().color = new Color32 (255, 255, 255, 100);


		} else {
		
			no_of_carsValue = no_of_carsValue + sign;
			
			// The upper bound is clamped before the lower one, so if min_cars were above max_cars
			// the value would end at min_cars.
			if (no_of_carsValue < MenuITS.tierData.max_cars) {
			
				cars_up.GetComponent<Image>().color = new Color32 (255, 255, 255, 255);
			
			} else if (no_of_carsValue >= MenuITS.tierData.max_cars) {
			
				no_of_carsValue = MenuITS.tierData.max_cars ;
				
				cars_up.GetComponent<Image>().color = new Color32 (255, 255, 255, 100);
				
			}
			
			if (no_of_carsValue > MenuITS.tierData.min_cars) {
			
				cars_down.GetComponent<Image>().color = new Color32 (255, 255, 255, 255);
			
			} else if (no_of_carsValue <= MenuITS.tierData.min_cars) {
			
				no_of_carsValue = MenuITS.tierData.min_cars;
				
				cars_down.GetComponent<Image>().color = new Color32 (255, 255, 255, 100);

				
			}

			// Dims down at four again, since the min_cars check above only dims it when the value
			// is at or below min_cars.
			if (no_of_carsValue == 4) {
			
				cars_down.GetComponent<Image>().color = new Color32 (255, 255, 255, 100);


			}
			
			no_of_cars.text = string.Empty + no_of_carsValue;
			//Once the No of Cars has been selected It will be remembered for next time
			Game.gameData.number_of_cars = no_of_carsValue;
			
			PlayerPrefs.SetInt ("gamedata_noc", no_of_carsValue);

		
		}

	}


		
	//Schedule Screen Components
	//Check for save data as later if that is used for the game start
	
	public void ShowScreen(){

		// Models left from an earlier visit are destroyed first; Destroy skips null entries, and
		// the slots are filled again below.
		for (int j = 0; j < compartments.Length; j++) {
			
			Destroy(compartments[j]);
		
		}

		InstantiateAbsentCoaches ();

		currentBtn = PlayerPrefs.GetInt ("gamedata_coach");
		// Call Buttonclicked to cause the previouslt selected button to be hightlighted
		ButtonClicked (currentBtn);
		//decides bottombar message
		ButtonManagement();
	
	}

	/// <summary>
	/// Handler for local bundle loads; the result is matched to a coach by bundle id, and the board
	/// refresh runs even when the load failed.
	/// </summary>
	public void LoadedFromLocal(DownloadResultDataNew _drdn){

		if (_drdn.success) {

			for (int i = 0; i < CoachInfo.coachClass.Length; i++) {

				if (CoachInfo.coachClass [i].GetComponent<AssetBundleClass> ().id == _drdn.id) {

					//Instantiate Cabs
					compartments [i] = (GameObject)Instantiate (_drdn.asset.gameObject.transform.FindChild("MenuCoach").gameObject);
					compartments [i].transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("trainPosition").transform;
					compartments [i].transform.localPosition = Vector3.zero;
					compartments [i].transform.localScale = new Vector3 (15, 15, 15);

				}
			}

		}
		ButtonManagement ();

    }

	/// <summary>
	/// Runs once every local load has finished; it unhooks both events so the next visit's
	/// subscriptions do not add up, then shows Select.
	/// </summary>
	public void AllCompleted(){

		MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;

		MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;

		bottomBar.select.SetActive (true);

	}


	//InstantiateAbsentCoaches and instantiate Coaches that were absent
	//For the firsttime The default coach is added to the game 
	public void InstantiateAbsentCoaches(){

		MyMenu.MenuSceneCamera.SetActive (true);

		// Stays true only when no coach had to be loaded from local bundles, in which case the
		// events are unhooked and Select is shown here, because no completion event will be
		// awaited.
		bool IsDefaultCoach = true;

		MenuITS.assetBundleDownload.downloadResultEvent += LoadedFromLocal;

		MenuITS.assetBundleDownload.DownloadResultCompletedEvent += AllCompleted;

		for (int i = 0; i < compartments.Length; i++)
		{
			// Only empty slots are filled; coaches that are neither built in nor stored locally
			// stay null and show the preview instead.
			if(compartments[i]==null)
			{

				if (CoachInfo.coachClass [i].GetComponent<AssetBundleClass> ().downloadState == DownloadState.Disk) {

					compartments [i] = (GameObject)Instantiate ((((GameObject)Resources.Load (CoachInfo.coachClass [i].GetComponent<AssetBundleClass> ().local_link)).transform).FindChild ("MenuCoach").gameObject);
					compartments [i].transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("trainPosition").transform;
					compartments [i].transform.localScale = new Vector3 (15, 15, 15);
					compartments [i].transform.localPosition = Vector3.zero;
				}

				else if (MenuITS.assetBundleDownload.checkIfLocal (CoachInfo.coachClass [i].GetComponent<AssetBundleClass> ())) {

					IsDefaultCoach = false;

					MenuITS.assetBundleDownload.loadFromLocal (CoachInfo.coachClass [i].GetComponent<AssetBundleClass> (), BundleType.Manual);

				}

				btns [i].gameObject.transform.FindChild("image").GetComponent<Image>().sprite = CoachInfo.coachClass[i].gameObject.GetComponent<AssetBundleClass>().ThumbnailImage;
			}
				
		}

		if (IsDefaultCoach) {

			MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;

			MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;

			bottomBar.select.SetActive (true);
		}
	}

	//set coaches compartments false

	public void turnOffCompartments()
	{
		for(int i = 0; i < compartments.Length; i++)
		{
			if(compartments[i])
				compartments[i].SetActive(false);
		}
		
	}
	
	//Gives Appropiate buttons based on the state of the Coach Class

	void ButtonManagement () {

		bottomBar.bottomBarText.text = "COACH SELECTION";

		// Three cases: a built-in coach can be selected, a stored coach is selectable or locked by
		// career progress, and anything else must be downloaded.
		if (CoachInfo.coachClass [currentBtn].GetComponent<AssetBundleClass> ().downloadState == DownloadState.Disk) {

			//MagicWord
			bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
			// Listeners are cleared before each new one is added, so one press never fires both
			// Select and Download.
			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners();
			bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => {SelectBtn (false);});
            turnOffCompartments();

			// The slot may still be null while its bundle loads, so activation is guarded.
			if(compartments[currentBtn])
				compartments[currentBtn].SetActive(true);	

			preview.SetActive(false);
				
		} else if (MenuITS.assetBundleDownload.checkIfLocal (CoachInfo.coachClass [currentBtn].GetComponent<AssetBundleClass> ())) {

			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners();

			if (!CoachInfo.coachClass [currentBtn].GetComponent<CoachClass> ().locked) {
				//MagicWord
				bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
				bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => {SelectBtn (false);});
			} else {

				LevelUnlocKCheck(currentBtn);
            }
			turnOffCompartments();
			if(compartments[currentBtn])
				compartments[currentBtn].SetActive(true);		
			preview.SetActive(false);

		} else {
			//MagicWord
			bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";

			bottomBar.bottomBarText.text = "PLEASE DOWNLOAD THIS COACH";

			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners();

			bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => {DownloadPreviewBtn();});
			turnOffCompartments();
			preview.SetActive(true);
			
		}
			
	}


	/// <summary>
	/// The parameter is not read; everything uses currentBtn.
	/// </summary>
	public void LevelUnlocKCheck(int CrrentBtn){

		string message = "";

		int Lock_No;

		bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners();

		for (int i = 0; i < careerinfo_Coach.career_unlocks.Count; i++) {

			if (CoachInfo.coachClass [currentBtn].GetComponent<AssetBundleClass> ().id == careerinfo_Coach.career_unlocks [i].unlock_id) {

				// Progress key is the prefix followed by chapter and level ids run together with
				// no separator.
				if (PlayerPrefs.GetInt ("ChapterLevelSucess" + careerinfo_Coach.career_unlocks [i].chater_id + careerinfo_Coach.career_unlocks [i].level_id) == 1) {

					// Beating the linked level unlocks the coach on this CoachClass, so the locked
					// label below is skipped.
					CoachInfo.coachClass [currentBtn].locked = false;
				
					bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
					bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => {SelectBtn (false);});

				
				} else {
				
					// Stores the chapter that unlocks the coach, likely so the career screen can
					// open on it when UNLOCK leads there.
					PlayerPrefs.SetInt ("chapterCount", careerinfo_Coach.career_unlocks[i].chater_id);
				
					Lock_No = PlayerPrefs.GetInt("gamedata_Career_Levels" + careerinfo_Coach.career_unlocks[i].chater_id, careerinfo_Coach.career_unlocks[i].level_id);

					PlayerPrefs.SetInt ("gamedata_Career", careerinfo_Coach.career_unlocks[i].chater_id);

					// Ids start at zero, so they are shown plus one; chapter 0 level 2 is shown as
					// level 3 of chapter 1.
					message = "unlock level " + ((careerinfo_Coach.career_unlocks [i].level_id +1 ).ToString().ToUpper()) + " of chapter " + ((careerinfo_Coach.career_unlocks [i].chater_id + 1).ToString().ToUpper());

				}


			}
		
		}

		if (CoachInfo.coachClass [currentBtn].locked == true) {

			bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "UNLOCK";

			bottomBar.bottomBarText.text = message;

			bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => {SelectBtn (true);});

		}

	}
	


		
	//the Downloadbtn act same as purchasenow but we use it based on the bundle Status
	//it provides permit for downloading the asset 
	public void DownloadPreviewBtn(){


		ClearScreen ();

		MenuITS.uiManager.DrawMenu (MenuType.DownloadManager);

		AssetBundleClass Asset_Item = CoachInfo.coachClass [currentBtn].GetComponent<AssetBundleClass> ();

		MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen (currentBtn, MenuITS.assetBundleDownload.checkIfLocal (Asset_Item), Asset_Item);
	
	}

	public void PurchaseBtn(){

	}

	//the Top Bar items regarding Cancel Options in Schedule Screen

	public void TopBarItems(){
	
		topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
		
		topBar.gameObject.SetActive(true);
		
		topBar.back.SetActive(true);
		
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
			
		topBar.back.GetComponent<Button>().onClick.AddListener(() => {BackButton();});

	}

	
	public void BottomBarItems(){
		
		bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
		
		bottomBar.gameObject.SetActive(true);
	
		bottomBar.select.SetActive(false);

		bottomBar.bottomBarText.gameObject.SetActive(true);

		bottomBar.bottomBarText.text = "COACH SELECTION";

		previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
		
		previewButton.GetComponent<Button>().onClick.AddListener(() => { DownloadPreviewBtn(); });
		
	}

	public void DrawScreen(){

        Init();
			
     			
		//Disable SelectButton
		bottomBar.select.SetActive(false);
		//Show Schedule Screen
		ShowScreen();

		this.gameObject.SetActive(true);

		// If the button is pressed on startup
		if (scrollbar.gameObject.activeInHierarchy && PlayerPrefs.GetInt ("gamedata_coach") != 0) {
			StartCoroutine (scrollBarRoutine ());
			
		} else {

			Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3 (Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0);
		}
	}

	IEnumerator scrollBarRoutine () {

		Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3 (Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0);

		float scrollrange = Button_Parent.GetComponent<RectTransform>().anchoredPosition.y;

		scrollbar.value = 1;

		// The short wait gives the newly built layout time to settle before scrolling starts.
		yield return new WaitForSeconds (0.5f);

		// Moves the list up by about 1800 units per second until it reaches the saved button's
		// offset.
		while(scrollrange < ScrollBarRange) {

			// A scrollbar value of zero means the bottom has been reached, so the loop ends early
			// instead of running forever.
			if (scrollbar.value != 0) {			
				
				Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3 (Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, Button_Parent.GetComponent<RectTransform>().anchoredPosition.y + Time.deltaTime * 30 * 60);
				scrollrange = Button_Parent.GetComponent<RectTransform>().anchoredPosition.y;
				yield return null;

			} else {
				scrollrange = ScrollBarRange;
			}

		}	
	}


	//Clears the Screen and shuts off all buttons
	public void ClearScreen(){

		MyMenu.MenuSceneCamera.SetActive (false);

		// Loads still running when the screen is left must not fill it or its bottom bar; the next
		// InstantiateAbsentCoaches hooks the handlers again.
		MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;

		MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;

		for (int j = 0; j < compartments.Length; j++) {
		
			Destroy(compartments[j]);
		}

		for(int i = 0; i < btns.Length; i++)
		{
			Destroy(btns[i].gameObject);
		}
			
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		
		bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
			
		topBar.gameObject.SetActive(false);
		
		bottomBar.gameObject.SetActive(false);
		
		gameObject.SetActive(false);
		
	}
	//Goes to Engine Selection Screen
	public void BackButton(){
		
		// Back works only after Select is shown, that is, once all coach loads are done, so the
		// screen is never torn down while a load is still pending.
		if (bottomBar.select.activeInHierarchy) {
		
			topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
			
			bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
			
			previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
			
			ClearScreen ();
			
			MenuITS.uiManager.DrawMenu (MenuType.EngineSelectionMenu);		
	
		}
			
	}
	
	//Select button based on CAreerLevel   
	public void SelectBtn(bool is_Locked){
		
			topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
			
			bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
			
			previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
		
		if (is_Locked != true) {

			Game.gameData.coach_id = CoachInfo.coachClass [currentBtn].GetComponent<AssetBundleClass> ().id;
			
			Game.gameData.number_of_cars = no_of_carsValue;
			
			ClearScreen ();
			
			MenuITS.uiManager.DrawMenu (MenuType.RouteSelectionMenu);
			
		} else {
		
			ClearScreen ();
			
			MenuITS.uiManager.DrawMenu (MenuType.CarrierSelectionMenu);
		
		}
		
		
	}
		


	//Button Clicked highlighting the button and setting of cabin object active according to id of the object

	public void ButtonClicked(int index){

		// The choice is saved on every click, so the next visit reopens on this coach.
		PlayerPrefs.SetInt ("gamedata_coach", index);

		// The bottom bar is rebuilt only when the choice changes; ShowScreen calls
		// ButtonManagement itself afterward, because currentBtn is already equal there.
		if (currentBtn != index) {
			
			currentBtn = index;
			
			ButtonManagement();
		}

		for(int i = 0; i < btns.Length; i++)
		{			
			if(i!=currentBtn)
			{			
				btns[i].GetComponent<Image>().color = new Color32 (80, 167, 140, 255);	//MagicNumber	
			
			}else{			
				btns[i].GetComponent<Image>().color = new Color32 (255, 214, 90, 255); //MagicNumber
			}
			
		}

		nameValue.text = CoachInfo.coachClass [currentBtn].nameValue;

        
	}

}
