/*
 * Builds and runs the express-mode train picker. DrawScreen calls Init, which sets the car cap
 * from the graphics setting, loads the express and career info, works out an auto-scroll distance,
 * wires the top bar and lays out one button per express entry. ShowScreen then restores the saved
 * choice through ButtonClicked, which recolours the buttons and has ExpressTrain load that entry's
 * engine and coach assets. The bottom bar then offers Download, Unlock or Select for those assets,
 * and SelectBtn writes the choice into Game.gameData. The btns list and expressinfo.expressClass
 * share indexes, and the PlayerPrefs keys Express_Mode and ImportantButton carry state between
 * visits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class ExpressModeMenu : MonoBehaviour {


	public Button sampleButton;
	public GameObject samplebuttonParent;
	public GameObject buttonParent;
	public int totalbuttons;
	public int currentBtn;
	/// <summary>
	/// Holds one button per express entry, in expressClass order, so a button's index is its
	/// entry's index; ButtonAddListerner and ButtonClicked both rely on this.
	/// </summary>
	public List<Button>btns = new List<Button>();
	public ExpressInfo expressinfo;
	public TopBar topBar;
	public BottomBar bottomBar;
	public GameObject engines;
	public GameObject coach;
	public GameObject[] btnsParent;
	public GameObject sambleButtonParent;
	public int buttonCount;
	public RectTransform oridinaryExpressScroll;
	/// <summary>
	/// Static, so the list of assets still to download outlives this menu; DownloadAssets passes it
	/// on after ClearScreen has run.
	/// </summary>
	public static List<AssetBundleClass> assetbundle_Engine_Coach_NotDownload = new List<AssetBundleClass>();
	public Image enginesImage,coachsImage;
	/// <summary>
	/// Once ExpressTrain has run, the engine is at index 0 and the coach at index 1; BottomBarItems
	/// and LevelUnlocKCheck read them by these positions.
	/// </summary>
	public List<AssetBundleClass> assetbundle_Engine_Coach = new List<AssetBundleClass>();
	public GameObject cars_up;
	public GameObject cars_down;
	public int no_of_carsValue;
	public Text no_of_cars;
	public Button[] ExpressbuttonList;
	public GameObject[] subcategories_ButtonParent;
	public int min_cars;
	public Scrollbar scrollBar;
	public float ScrollBarRange;
	public CareerInfo express_Careerinfo;
	public GameObject expressbuttonlist;
	void Start () {
		
	}

	public void DrawScreen()
	{
		Init ();
		ShowScreen ();
		gameObject.SetActive (true);
		// Auto-scroll runs unless the saved index equals the fixed-button count that
		// ButtonArrangement has just stored; otherwise the list is put back at the top.
		if (scrollBar.gameObject.activeInHierarchy && PlayerPrefs.GetInt ("Express_Mode") != PlayerPrefs.GetInt ("ImportantButton")) 
			StartCoroutine (scrollBarRoutine ());
		else
			buttonParent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (buttonParent.GetComponent<RectTransform> ().anchoredPosition.x,0,0);
		// Repeats the bottom-bar choice already made in ExpressTrain: 1 leads to Download, and -1
		// leads to Select or Unlock.
		if (assetbundle_Engine_Coach_NotDownload.Count > 0) 
			BottomBarItems (1);
		else
			BottomBarItems (-1);
	}

	public void ClearScreen()
	{
		// Generated buttons are destroyed, but prebuilt fixed buttons from ExpressbuttonList stay
		// in the scene for the next visit; btns is emptied after the loop either way.
		for (int i =0; i < btns.Count; i++) 
		{
			if(expressinfo.expressClass [i].type != ExpressType.fixeds)
				Destroy (btns [i].gameObject);
			else
			{
				btns.RemoveAt (i);
				btns.TrimExcess ();
			}
		}
		btns.Clear ();
		// Row parents are destroyed because ButtonArrangement builds new ones on every visit.
		for (int i = 0; i < subcategories_ButtonParent.Length; i++) 
			Destroy (subcategories_ButtonParent [i]);

		topBar.gameObject.SetActive (false);
		bottomBar.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	public void Update()
	{
		// In Unity the Android back key also arrives as Escape, so it acts like the top bar's back
		// button.
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			BackButton ();
		}
	}
	public void Init()
	{
		// A graphics setting of 0, 1 or 2 caps trains at 7, 8 or 9 cars; any other value leaves
		// the cap as it was.
		if (PlayerPrefs.GetInt ("graphics") == 0) 
			MenuITS.tierData.max_cars = 7;
		 else if (PlayerPrefs.GetInt ("graphics") == 1) 
			MenuITS.tierData.max_cars = 8;
		else if (PlayerPrefs.GetInt ("graphics") == 2) 
			MenuITS.tierData.max_cars = 9;
		expressinfo = null;
		express_Careerinfo = null;
		express_Careerinfo = MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ();
		expressinfo = MenuITS.allAssetManager.Infos [5].GetComponent<ExpressInfo> ();
		totalbuttons = expressinfo.expressClass.Length;
		int tempCount = 0;
		// Rounds the saved index down to an even number, because rows hold two buttons. It then
		// subtracts ImportantButton, which at this point still holds the fixed count stored by the
		// previous ButtonArrangement.
		if (PlayerPrefs.GetInt ("Express_Mode") % 2 != 0)
			tempCount = PlayerPrefs.GetInt ("Express_Mode") - 1;
		else
			tempCount = PlayerPrefs.GetInt ("Express_Mode");
		tempCount -= PlayerPrefs.GetInt ("ImportantButton");
		// Scroll distance is a whole number of button heights (plus 120.88) per four entries.
		// Example: Express_Mode 9 and ImportantButton 2 give 8 - 2 = 6, then 6/4 = 1 in integer
		// division, so one step.
		ScrollBarRange = ((sampleButton.GetComponent<RectTransform>().rect.height + 120.88f) * Mathf.RoundToInt(tempCount/4));
		TopBarItems ();
		ButtonArrangement ();
	}
		
	public void ButtonArrangement()
	{
		int totalButtoms = totalbuttons;
		int j = -1;
		float sizeOfTab = 0;
		int fixedCount = 0;
		// Each row holds two buttons, so the row count is half the entries rounded up: 5 entries
		// give 3 rows.
		if (totalButtoms % 2 == 0)
			sizeOfTab = totalButtoms / 2;
		else
			sizeOfTab = (totalButtoms / 2) + 1;

		subcategories_ButtonParent = new GameObject[(int)sizeOfTab];
		for (int i = 1; i <= sizeOfTab; i++) 
		{
			GameObject temp = Instantiate (sambleButtonParent) as GameObject;
			temp.name = "SubMenu" + i;
			temp.gameObject.transform.parent = buttonParent.transform;
			temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			// For each slot k (0 or 1) in a row, j moves on to the next express entry.
			for (int k = 0; k < 2; k++)
			{
				// The last row of an odd count uses only slot 0 and destroys slot 1. With 5
				// entries, rows 1 and 2 take entries 0–3 and row 3 takes entry 4.
				if (i == sizeOfTab && totalButtoms % 2 == 1) 
				{
					if (k != 1)
					{
						j++;
						if (expressinfo.expressClass [j].type != ExpressType.fixeds) 
						{
							btns.Add (temp.transform.FindChild ("SampleButtonsCategories" + k).GetComponent<Button> ());
							ButtonAddListerner (temp, k, null);	
						} 
						else 
						{
							// A fixed entry uses the prebuilt button at its own entry index
							// instead of the row's slot.
							fixedCount++;
							Debug.Log (string.Empty + j);
							btns.Add (ExpressbuttonList[j]);
							ButtonAddListerner (null, 0, ExpressbuttonList[j]);	
							if (k == 1)
								Destroy (temp);
						}
					} 
					else
						Destroy (temp.transform.FindChild ("SampleButtonsCategories" + k).gameObject);
				} 
				else 
				{
					j++;
					if (expressinfo.expressClass [j].type != ExpressType.fixeds) {
						btns.Add (temp.transform.FindChild ("SampleButtonsCategories" + k).GetComponent<Button> ());
						ButtonAddListerner (temp, k, null);	
					} 
					else 
					{
						fixedCount++;
						btns.Add (ExpressbuttonList[j]);
						ButtonAddListerner (null, 0, ExpressbuttonList[j]);	
						// A fixed entry in slot 1 destroys the whole row; in slot 0, only that
						// slot is removed.
						if (k == 1)
							Destroy (temp);
						else
							Destroy (temp.transform.FindChild ("SampleButtonsCategories" + k).gameObject);
					}
				}
			}
			if (temp != null)
				subcategories_ButtonParent[i-1] = temp;
		}
		// Prebuilt buttons are picked by entry index j but hidden from fixedCount onward, so the
		// two agree when the fixed entries come first in expressClass.
		for (int i = fixedCount; i < ExpressbuttonList.Length; i++)
			ExpressbuttonList[i].gameObject.SetActive (false);
		
		// Saved for the next Init and DrawScreen, which read it as ImportantButton.
		PlayerPrefs.SetInt ("ImportantButton",fixedCount);
	}

	IEnumerator scrollBarRoutine()
	{
		// Starts from the top and waits half a second. Each frame it then moves up by
		// 30*deltaTime*60, about 30 units at 60 fps, until ScrollBarRange is reached.
		buttonParent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (buttonParent.GetComponent<RectTransform> ().anchoredPosition.x,0,0);
		float scrollrange = buttonParent.GetComponent<RectTransform> ().anchoredPosition.y;
		scrollBar.value = 1;
		yield return new WaitForSeconds (0.5f);
		while (scrollrange < ScrollBarRange) 
		{
			// If the scrollbar reaches 0, the loop ends early by jumping scrollrange to the
			// target.
			if (scrollBar.value != 0) 
			{
				buttonParent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (buttonParent.GetComponent<RectTransform> ().anchoredPosition.x, buttonParent.GetComponent<RectTransform> ().anchoredPosition.y + (30 * Time.deltaTime * 60),0);
				scrollrange = buttonParent.GetComponent<RectTransform> ().anchoredPosition.y;
				yield return null;
			}
			else
				scrollrange = ScrollBarRange;
		}
	}

	public void ButtonAddListerner(GameObject temp,int j,Button TempButton)
	{
		// The index comes from btns.Count - 1, so this must be called right after the matching
		// btns.Add. The local copy gives each listener its own index.
		int index = btns.Count - 1;
		if (temp != null) 
		{
			temp.transform.FindChild ("SampleButtonsCategories" + j).FindChild ("Text").GetComponent<Text> ().text = string.Empty + expressinfo.expressClass [index].name;
			temp.transform.FindChild ("SampleButtonsCategories" + j).GetComponent<Button> ().onClick.AddListener (()=>ButtonClicked (index));
		}
		else
		{
			TempButton.transform.FindChild ("Text").GetComponent<Text> ().text = string.Empty + expressinfo.expressClass [index].name;
			// The prebuilt button is kept between visits, so an earlier visit's listener goes first.
			TempButton.onClick.RemoveAllListeners ();
			TempButton.onClick.AddListener (()=>ButtonClicked (index));
		}
	}

	public void ShowScreen()
	{
		// currentBtn is set to the saved index first, so ButtonClicked does not write the pref
		// again.
		currentBtn = PlayerPrefs.GetInt ("Express_Mode");
		ButtonClicked (currentBtn);
		No_of_Cars_Init (currentBtn);
	}

	public void ButtonClicked(int index)
	{
		if (currentBtn != index) 
		{
			PlayerPrefs.SetInt ("Express_Mode", index);
			currentBtn = index;
		}

		// The selected button turns yellow; the others turn green for ordinary entries and white
		// otherwise.
		for (int i = 0; i < btns.Count; i++) {
			if (i != currentBtn) 
			{
				if (expressinfo.expressClass [i].type == ExpressType.oridinary)
					btns [i].GetComponent<Image> ().color = new Color32 (80, 167, 140, 255);
				else
					btns [i].GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			}
			else
				btns [i].GetComponent<Image> ().color = new Color32 (255, 214, 90, 255);
		}
		ExpressTrain (index);
	}

	public void ExpressTrain(int index)
	{
		// Both lists are rebuilt on each selection, with the engine added before the coach to keep
		// positions 0 and 1.
		assetbundle_Engine_Coach.Clear ();
		assetbundle_Engine_Coach_NotDownload.Clear ();
		assetbundle_Engine_Coach.Add (MenuITS.allAssetManager.GetAssetFromID (expressinfo.expressClass [index].engine_id));
		enginesImage.sprite = assetbundle_Engine_Coach [0].ThumbnailImage;
		assetbundle_Engine_Coach.Add (MenuITS.allAssetManager.GetAssetFromID (expressinfo.expressClass [index].coach_id));
		coachsImage.sprite = assetbundle_Engine_Coach [1].ThumbnailImage;
		for (int i = 0; i < assetbundle_Engine_Coach.Count; i++) 
		{
			// An asset counts as missing when it is not marked as on disk and checkIfLocal does
			// not find it either.
			if (assetbundle_Engine_Coach [i].downloadState != DownloadState.Disk && !MenuITS.assetBundleDownload.checkIfLocal(assetbundle_Engine_Coach [i]))
				assetbundle_Engine_Coach_NotDownload.Add (assetbundle_Engine_Coach[i]);
		}

		if (assetbundle_Engine_Coach_NotDownload.Count > 0) 
			BottomBarItems (1);
		else
			BottomBarItems (-1);
		
		No_of_Cars_Init (index);

	}


	public void No_of_Cars_Init(int index)
	{
		// The starting car count is the smaller of the cap and the entry's coach count: a cap of 8
		// with 12 coaches gives 8, and a cap of 8 with 6 coaches gives 6.
		if(MenuITS.tierData.max_cars > expressinfo.expressClass[index].num_of_coaches)
			no_of_carsValue = expressinfo.expressClass[index].num_of_coaches;
		else
			no_of_carsValue = MenuITS.tierData.max_cars;
	
		no_of_cars.text = string.Empty+no_of_carsValue;
		// The up button starts dimmed (alpha 100). Listeners are replaced so that repeated visits
		// do not stack handlers.
		cars_up.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
		cars_up.GetComponent<Button>().onClick.RemoveAllListeners();
		cars_up.GetComponent<Button>().onClick.AddListener(() => CarsUpDown(1));	
		
		cars_down.GetComponent<Button>().onClick.RemoveAllListeners();
		cars_down.GetComponent<Button>().onClick.AddListener(() => CarsUpDown(-1));
	}

	public void CarsUpDown(int sign)
	{
		// At 4 cars, a down press only dims the down button and leaves the count unchanged.
		if (no_of_carsValue == 4 && sign == -1)
			cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
		else
		{
			// Otherwise the count steps and is clamped to tierData's min_cars..max_cars, dimming
			// whichever end is reached. Example: 8 cars with a cap of 8 and an up press gives 9,
			// clamped back to 8 with up dimmed.
			no_of_carsValue += sign;
			if(no_of_carsValue < MenuITS.tierData.max_cars)
				cars_up.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			else 
			{
				no_of_carsValue = MenuITS.tierData.max_cars;
				cars_up.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
			}
			if(no_of_carsValue > MenuITS.tierData.min_cars)
				cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			else 
			{
				no_of_carsValue = MenuITS.tierData.min_cars;
				cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
			}
			// A count of 4 also dims the down button, matching the early exit above.
			if(no_of_carsValue == 4)
				cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);

			no_of_cars.text = string.Empty+no_of_carsValue;
		}
	}

	public void TopBarItems()
	{
		// The top bar is shared between menus, so its back listener is replaced instead of added.
		topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
		topBar.gameObject.SetActive(true);
		topBar.back.SetActive(true);
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		topBar.back.GetComponent<Button>().onClick.AddListener(() => BackButton());
	}

	public void BottomBarItems(int Islocal)
	{
		// The bottom bar is also shared; every branch below clears the select listeners before
		// adding its own.
		bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
		bottomBar.gameObject.SetActive(true);
		bottomBar.select.SetActive(true);
		bottomBar.bottomBarText.gameObject.SetActive (true);
		bottomBar.bottomBarText.text = "EXPRESS MODE";
		// -1 means the engine and coach are both available locally, so only their lock state
		// decides the button.
		if (Islocal == -1) 
		{
			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (!assetbundle_Engine_Coach [0].gameObject.GetComponent<EngineClass> ().locked && !assetbundle_Engine_Coach [1].gameObject.GetComponent<CoachClass> ().locked) 
			{
				bottomBar.select.transform.FindChild ("label").GetComponent<Text> ().text = "Select";
				bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => SelectBtn (false));
			} 
			else 
			{
				// The engine lock is handled before the coach lock; an engine whose level is passed
				// goes on to the coach check, so a still-locked coach is not offered for Select.
				for (int i = 0; i < assetbundle_Engine_Coach.Count; i++) 
				{
					if (assetbundle_Engine_Coach[0].gameObject.GetComponent<EngineClass> ().locked) 
					 {
						LevelUnlocKCheck (currentBtn, 0);
						if (assetbundle_Engine_Coach[0].gameObject.GetComponent<EngineClass> ().locked)
							break;
					 }
				 	if (assetbundle_Engine_Coach[1].gameObject.GetComponent<CoachClass> ().locked) 
					{
						LevelUnlocKCheck (currentBtn, 1);
						break;
					 }
				}
			} 
		} 
		else 
		{
			
			bottomBar.select.transform.FindChild ("label").GetComponent<Text> ().text = "Download";
			bottomBar.bottomBarText.text = "PLEASE DOWNLOAD THE REQUIRED ASSETS";
			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// Islocal 1 gives k 0, the first entry of the missing list.
			int k = Islocal - 1;
			bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => DownloadAssets (k));
		}
	}

	/// <summary>
	/// A passed unlock level clears the lock for this session and offers Select; otherwise it
	/// points the career menu at the unlocking chapter and level.
	/// </summary>
	public void LevelUnlocKCheck(int CrrentBtn,int counter)
	{
		// Stays null when no career unlock matches the asset id, so the UNLOCK text would then be
		// empty.
		string message = null;
		for (int i = 0; i < express_Careerinfo.career_unlocks.Count; i++) 
		{
			if (assetbundle_Engine_Coach [counter].id == express_Careerinfo.career_unlocks [i].unlock_id) {
				// Progress is read from a key made of the chapter and level ids, where 1 marks the
				// level as passed; chapter 2, level 4 reads "ChapterLevelSucess24".
				if (PlayerPrefs.GetInt ("ChapterLevelSucess" + express_Careerinfo.career_unlocks [i].chater_id + express_Careerinfo.career_unlocks [i].level_id)
					== 1) {
					if (counter == 0)
						assetbundle_Engine_Coach [counter].gameObject.GetComponent<EngineClass> ().locked = false;
					else 
						assetbundle_Engine_Coach [counter].gameObject.GetComponent<CoachClass> ().locked = false;

					bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
					bottomBar.select.transform.FindChild ("label").GetComponent<Text> ().text = "Select";
					bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => SelectBtn(false));
				} 
				else 
				{
					PlayerPrefs.SetInt ("chapterCount", express_Careerinfo.career_unlocks[i].chater_id);
					PlayerPrefs.SetInt ("gamedata_Career", express_Careerinfo.career_unlocks [i].chater_id);
					PlayerPrefs.SetInt ("gamedata_Career_Levels"+ express_Careerinfo.career_unlocks [i].chater_id,express_Careerinfo.career_unlocks [i].level_id);

					// Ids are shown 1-based: chater_id 2 with level_id 4 gives "Unlock level 5 of
					// chapter 3".
					message = "Unlock level " + (express_Careerinfo.career_unlocks [i].level_id + 1).ToString ().ToUpper () + " of chapter " + (express_Careerinfo.career_unlocks [i].chater_id + 1).ToString ().ToUpper ();
				}
			}
		}

		// Only an asset that is still locked gets the UNLOCK button; if the scan unlocked it, the
		// Select binding set above stays.
		if (counter == 0) 
		{
			if (assetbundle_Engine_Coach [counter].gameObject.GetComponent<EngineClass> ().locked) 
				LockedFunctionAssign (message);
		} 
		else if (counter == 1)
		{
			if (assetbundle_Engine_Coach [counter].gameObject.GetComponent<CoachClass> ().locked) 
				LockedFunctionAssign (message);
		}
	}

	public void LockedFunctionAssign (string unlockMessage)
	{
		bottomBar.select.transform.FindChild ("label").GetComponent<Text> ().text = "UNLOCK";
		bottomBar.bottomBarText.text = unlockMessage;
		bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
		// UNLOCK leads to SelectBtn(true), which opens the career selection menu.
		bottomBar.select.GetComponent<Button> ().onClick.AddListener (() => SelectBtn(true));
	}

	public void DownloadAssets(int k)
	{
		// The screen is cleared first; the static missing list is kept, because ClearScreen does
		// not touch it.
		ClearScreen ();
		// A single missing asset opens the installer for item k; more than one opens a list of all
		// of them.
		if (assetbundle_Engine_Coach_NotDownload.Count == 1)
		{
			MenuITS.uiManager.DrawMenu (MenuType.DownloadManager);
			MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen (k, MenuITS.assetBundleDownload.checkIfLocal (assetbundle_Engine_Coach_NotDownload [k]), assetbundle_Engine_Coach_NotDownload [k]);
		} 
		else 
		{
			MenuITS.uiManager.downloadlist.assetsList = assetbundle_Engine_Coach_NotDownload;
			MenuITS.uiManager.DrawMenu(MenuType.DownloadList);
		}
	}

	public void SelectBtn(bool is_Locked)
	{
		ClearScreen ();
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
		if (!is_Locked) 
		{
			// These values are read by the route selection and loading screens; the engine-only
			// and double-engine flags are cleared because an express pairs one engine with
			// coaches.
			Game.gameData.engine_id = expressinfo.expressClass [currentBtn].engine_id;
			Game.gameData.coach_id = expressinfo.expressClass [currentBtn].coach_id;
			Game.gameData.number_of_cars = no_of_carsValue;
			Game.gameData.is_OnlyEngine = false;
			Game.gameData.is_DoubleEngine = false;
		
			Game.gameData.expressName = expressinfo.expressClass [currentBtn].name.ToUpper ();
			MenuITS.uiManager.DrawMenu (MenuType.RouteSelectionMenu);
		}
		else
			MenuITS.uiManager.DrawMenu (MenuType.CarrierSelectionMenu);
	}
	public void BackButton()
	{
		// Listeners are removed before ClearScreen hides the shared bars, so the next menu starts
		// without this menu's handlers.
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
		ClearScreen ();
		MenuITS.uiManager.DrawMenu(MenuType.DriveSelection);
	}
}
