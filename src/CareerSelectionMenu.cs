/*
 * Runs the chapter selection screen of career mode. DrawScreen clears any earlier state, and Init
 * then loads the CareerInfo, builds one button per chapter and sets up the shared top and bottom
 * bars. ShowScreen reselects the chapter saved under "gamedata_Career" and loads each chapter
 * bundle stored locally, through the download events LoadedFromLocal and AllCompleted. The chapter
 * and btns arrays, currentBtn and the static engine_coach and selection are shared by all methods.
 * ButtonManagement decides what the bottom bar's select button does for the current chapter: open
 * level selection, or start a download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CareerSelectionMenu : MonoBehaviour
{
	public int totalbuttons;
	public Button sampleButton;
	public Button Install;
	public Button[] btns;
	public GameObject buttons_Parent;
	public TopBar topBar;
	public BottomBar bottomBar;
	/// <summary>
	/// Index of the highlighted chapter; ButtonClicked keeps it equal to the "gamedata_Career"
	/// pref.
	/// </summary>
	public int currentBtn;
	/// <summary>
	/// Instantiated chapter objects by index; an entry stays null until LoadedFromLocal fills it,
	/// and a chapter's child count is its level count.
	/// </summary>
	public GameObject[] chapter;
	public GameObject previewButton;
	public GameObject Career_Parent;
	public GameObject progressbarParent;
	public Text career_Title;
	public Text career_Description;
	public Text progressText;
	public Image career_Image;
	public Image progressBar;
	public RectTransform ourAwesomeList;
	public RectTransform progressParent;
	public Transform careerDeets;
	public int totalButton_Height;
	public CareerInfo careerinfo;
	public Scrollbar scrollbar;
	public float ScrollBarRange;
	public int chapter_LevelCount = 0;
	/// <summary>
	/// Reset to false by Init and set to true only when ButtonManagement jumps straight to level
	/// selection.
	/// </summary>
	public static bool selection;
	/// <summary>
	/// The menu that BackButton returns to; it is static, so it outlives ClearScreen and later Init
	/// calls.
	/// </summary>
	public static MenuType engine_coach;

	public GameObject grids;
	public List<Image> allImages = new List<Image> ();
	public Image sampleImages;
	public GameObject allimageParent;
	public GameObject rewardsLabel;
	/// <summary>
	/// Set by Init and cleared after the first automatic jump or a non-local chapter, so the jump
	/// happens at most once per Init.
	/// </summary>
	public bool isCarrier = false;

    void Start()
	{
    }

	public void Init()
	{
		isCarrier = true;
		rewardsLabel.SetActive (false);
		// Coming back from DownloadManager keeps the earlier engine_coach, so Back still leads to
		// the engine or compartment menu and not to the download screen.
		if (MenuITS.uiManager.previousMenu == 0 || MenuITS.uiManager.previousMenu != MenuType.DownloadManager) engine_coach = MenuITS.uiManager.previousMenu;
        selection = false;
        chapter_LevelCount = 0;
        careerinfo = null;
		careerinfo = MenuITS.allAssetManager.Infos [2].GetComponent<CareerInfo> ();
		totalbuttons = careerinfo.chapterClass.Length;
		CareerPlayerPrefsInit ();
		chapter = new GameObject[totalbuttons];
		btns = new Button[totalbuttons];
        Career_Parent.SetActive(true);
		// Target scroll offset for scrollBarRoutine; e.g. a button 100 high and saved chapter 3
		// give (100 + 5) * 3 = 315.
		ScrollBarRange = (sampleButton.GetComponent<RectTransform>().rect.height + 5) * PlayerPrefs.GetInt ("gamedata_Career");
		TopBarItems ();
		BottomBarItems ();
		ButtonArrangement ();
	}

	public void CareerPlayerPrefsInit()
	{
		// Seeds the key "ChapterLevelUnlock" + i + "0" with 1 once.
		for (int i = 0; i < careerinfo.chapterClass.Length; i++)
			if (!PlayerPrefs.HasKey ("ChapterLevelUnlock" + i + 0.ToString ()))
				PlayerPrefs.SetInt ("ChapterLevelUnlock" + i + 0.ToString (), 1);
	}

	public void ButtonArrangement()
	{
		totalButton_Height = 0;
		for (int i = 0; i < totalbuttons; i++) {

			// The clones rely on LayoutElement.preferredHeight and child objects named "Text" and
			// "Toggle" being present in sampleButton.
			btns[i] = Instantiate (sampleButton);

			btns [i].transform.Find ("Text").GetComponent<Text> ().text = careerinfo.chapterClass [i].chapter_name;

			btns [i].transform.Find ("Toggle").gameObject.SetActive (false);

			btns [i].name = "Chapter " + (i + 1);

			// Running sum of preferred heights, started again from 0 on each draw.
			totalButton_Height += (int)btns [i].GetComponent<LayoutElement> ().preferredHeight;

			btns [i].transform.parent = buttons_Parent.transform;

			// Assigning transform.parent keeps the world scale, so the local scale is reset to 1
			// after reparenting.
			btns [i].GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		}

		for (int i = 0; i < btns.Length; i++) {
			// A copy per iteration is needed because all closures over a for-loop variable share
			// it; without the copy every button would call ButtonClicked(totalbuttons).
			int x=i;
			btns [x].onClick.AddListener (delegate{

				ButtonClicked(x);

			});
				}
	}

	void Update()
	{
		// On Android, Unity reports the hardware back key as Escape.
		if (Input.GetKeyUp (KeyCode.Escape) == true)
		{
			BackButton ();
		}
	}

	public void DrawScreen()
	{
		// Order matters: ClearScreen deactivates this object, Init and ShowScreen rebuild it, and
		// activation must come before StartCoroutine, which fails on an inactive object.
		MenuITS.uiManager.CareerLevelSelections.GetComponent<CareerLevelSelections> ().enabled = false;
		MenuITS.uiManager.CareerSelectionMenu.GetComponent<CareerSelectionMenu> ().enabled = true;
		ClearScreen (true);
		Init ();
		ShowScreen ();
		gameObject.SetActive (true);
		// currentBtn was just restored by ShowScreen; chapter 0 needs no scroll, so the list snaps
		// to the top.
		if (currentBtn != 0) {
			StartCoroutine (scrollBarRoutine());
		} else {
			buttons_Parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3( buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.x, 0);
		}
	}

	public void ShowScreen()
	{
		currentBtn = PlayerPrefs.GetInt ("gamedata_Career");
		ButtonClicked(currentBtn);
		InstantiateAbsentChapter ();
	}

	/// <summary>
	/// Waits half a second, then moves the list up 30 * deltaTime * 60 per frame (30 at 60 fps, so
	/// 11 frames for a range of 315) until the offset reaches ScrollBarRange.
	/// </summary>
	IEnumerator scrollBarRoutine()
	{
		buttons_Parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3(buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.x,0);
		float scrollrange =buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.y;
		scrollbar.value = 1;
		yield return new WaitForSeconds (0.5f);
		while (scrollrange < ScrollBarRange) {
			// A scrollbar value of 0 means the list end is reached; forcing scrollrange up ends
			// the loop there without another yield.
			if (scrollbar.value != 0) {
				buttons_Parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.x, buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.y + 30 * Time.deltaTime * 60);
				scrollrange = buttons_Parent.GetComponent<RectTransform> ().anchoredPosition.y;
				yield return null;
			} else {
				scrollrange = ScrollBarRange;
			}
		}
	}

	/// <summary>
	/// Passing true also destroys the chapter instances; false keeps them so
	/// CareerLevelSelections.Chapter still refers to a live object.
	/// </summary>
	public void ClearScreen(bool currentstate)
	{
		rewardsLabel.SetActive (false);

		for (int i = 0; i < btns.Length; i++) 
		{
			if (btns [i] != null) 
			{
				Destroy (btns [i].gameObject);
			}
		}

		if (currentstate == true) {
			for (int i = 0; i < chapter.Length; i++) 
			{
				
					Destroy (chapter [i]);
				}
		}

		for (int i = 0; i < allImages.Count; i++) {
			Destroy(allImages[i].gameObject);
		}
		allImages.Clear ();
		// Guarded because topBar and bottomBar are only assigned by Init, which can run after the
		// first clear.
		if (topBar) {
			topBar.gameObject.SetActive (false);
			topBar.back.GetComponent<Button> ().onClick.RemoveAllListeners ();
		}
		if (bottomBar) {
			bottomBar.gameObject.SetActive (false);
			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
		}
		Career_Parent.SetActive (false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Runs once per bundle that finishes loading; it matches the bundle id to its chapter slot,
	/// then refreshes the bottom bar for the current chapter.
	/// </summary>
	public void LoadedFromLocal (DownloadResultDataNew _drdn)
	{
		for (int i = 0; i < careerinfo.chapterClass.Length; i++) 
		{
			if (careerinfo.chapterClass [i].GetComponent<AssetBundleClass> ().id == _drdn.id) 
			{
				chapter [i] = Instantiate (_drdn.asset.gameObject) as GameObject;
			}
		}
		ButtonManagement ();
	}
	public void AllCompleted()
	{
		// A new delegate over the same target and method is equal to the subscribed one, so -=
		// removes it.
		MenuITS.assetBundleDownload.downloadResultEvent -= new AssetBundleDownload.DownloadResult (LoadedFromLocal);
		MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= new AssetBundleDownload.DownloadResultCompleted (AllCompleted);
	}
	public void InstantiateAbsentChapter ()
	{
		var complete = true;
		// Handlers are attached before any load starts, so a result raised during loadFromLocal is
		// not missed.
		MenuITS.assetBundleDownload.downloadResultEvent += new AssetBundleDownload.DownloadResult (LoadedFromLocal);
		MenuITS.assetBundleDownload.DownloadResultCompletedEvent += new AssetBundleDownload.DownloadResultCompleted(AllCompleted);
		for (int i = 0; i < chapter.Length; i++) 
		{
			if (chapter [i] == null) {
				// Chapters whose downloadState is NEW are skipped here; local files are loaded
				// only for the other states.
				if (careerinfo.chapterClass [i].GetComponent<AssetBundleClass>().downloadState != DownloadState.NEW) {
					if (MenuITS.assetBundleDownload.checkIfLocal (careerinfo.chapterClass [i].GetComponent<AssetBundleClass> ())) {
						complete = false;
						MenuITS.assetBundleDownload.loadFromLocal (careerinfo.chapterClass [i].GetComponent<AssetBundleClass> (),BundleType.Manual);
					} else {
						Debug.Log ("not in local");
					}
				}
			}
		}
		// No load was started, so the handlers are detached at once instead of staying attached.
		if (complete) {
			MenuITS.assetBundleDownload.downloadResultEvent -= new AssetBundleDownload.DownloadResult (LoadedFromLocal);
			MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= new AssetBundleDownload.DownloadResultCompleted (AllCompleted);
		}
	}

	private void ButtonManagement()
	{
		int chapterbtn = currentBtn;
		bottomBar.bottomBarText.text = "CHAPTER SELECTION";
		// Three cases: the NEW state opens level selection directly; a local bundle gets SELECT
		// once its instance exists; otherwise the button becomes Download.
		if (careerinfo.chapterClass [currentBtn].GetComponent<AssetBundleClass> ().downloadState == DownloadState.NEW)
		{
			bottomBar.select.SetActive (true);
			progressbarParent.SetActive(true);
			bottomBar.select.transform.Find ("label").GetComponent<Text> ().text = "SELECT";
			bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
			MenuITS.uiManager.CareerLevelSelections.Chapter = chapter[chapterbtn];
			MenuITS.uiManager.CareerLevelSelections.CurrentChapter = chapterbtn;
			bottomBar.select.GetComponent<Button> ().onClick.AddListener (() =>
				{
				MenuITS.uiManager.CareerLevelSelections.DrawScreen ();
				});
			if (chapter [currentBtn] != null) 
			{		
				ProgressBar (currentBtn);
			}
		}
		else
		{
			
			if(MenuITS.assetBundleDownload.checkIfLocal(careerinfo.chapterClass [currentBtn].GetComponent<AssetBundleClass> ()))
			{
				bottomBar.select.SetActive (true);
				progressbarParent.gameObject.SetActive(true);
				bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
				if (chapter [chapterbtn] != null) 
				{
					chapter_LevelCount = 0;
					if(chapterbtn!=0)chapter_LevelCount = chapter[chapterbtn].transform.childCount;
					else
					{
						chapter_LevelCount = chapter[chapterbtn].transform.childCount;
					}
					bottomBar.select.transform.Find ("label").GetComponent<Text> ().text = "SELECT";
					MenuITS.uiManager.CareerLevelSelections.Chapter = chapter[chapterbtn];
					MenuITS.uiManager.CareerLevelSelections.CurrentChapter = chapterbtn;
					bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
					bottomBar.select.GetComponent<Button> ().onClick.AddListener (() =>
						{
						SelectBtn ();
					});
					ProgressBar (currentBtn);
				// Jumps to level selection without user input, unless the previous menu was none,
				// level selection or download details; isCarrier limits this to once per Init.
				if (MenuITS.uiManager.previousMenu != 0 
					&& MenuITS.uiManager.previousMenu != MenuType.CareerLevelSelection 
					&& MenuITS.uiManager.previousMenu != MenuType.DownloadManagerDetails && isCarrier)
				{
					selection = true;
					engine_coach = MenuITS.uiManager.previousMenu;
					// The chapter here comes from the "chapterCount" pref, not from chapterbtn.
					MenuITS.uiManager.CareerLevelSelections.Chapter = chapter [PlayerPrefs.GetInt("chapterCount")];
					ClearScreen(false);
					MenuITS.uiManager.DrawMenu(MenuType.CareerLevelSelection);
					isCarrier=false;
				}
				}
			}
			else
			{
				bottomBar.select.SetActive (true);
				bottomBar.select.transform.Find ("label").GetComponent<Text> ().text = "Download";
				bottomBar.bottomBarText.text = "DOWNLOAD THIS CHAPTER";
				// After a chapter that is not local, the later automatic jump is suppressed.
				if (isCarrier)
					isCarrier = false;
				progressbarParent.gameObject.SetActive(false);

				bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
				bottomBar.select.GetComponent<Button> ().onClick.AddListener (() =>
					{
						// chapterbtn is captured by value when the listener is added, so later
						// selections don't change which chapter is downloaded.
						DownloadPreviewBtn (chapterbtn);
					});

			}
		}
	}

	public void SelectBtn()
	{
		// ClearScreen(false) keeps the chapter objects alive for the level selection menu drawn
		// next.
		Game.chapter = currentBtn;
		ClearScreen(false);
		bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
		MenuITS.uiManager.DrawMenu (MenuType.CareerLevelSelection);
	}


	/// <summary>
	/// k is the chapter whose asset is passed on; currentBtn and whether the bundle is local go to
	/// the installer screen after DownloadManager is drawn.
	/// </summary>
	public void DownloadPreviewBtn(int k)
	{
		ClearScreen (false);
		bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();
		AssetBundleClass tempasset = careerinfo.chapterClass [k].GetComponent<AssetBundleClass> ();
		MenuITS.uiManager.DrawMenu (MenuType.DownloadManager);
		MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen(currentBtn, MenuITS.assetBundleDownload.checkIfLocal(tempasset),tempasset);
	}


	public void ButtonClicked(int index)
	{
		career_Title.text = careerinfo.chapterClass [index].chapter_name;
		career_Image.sprite = careerinfo.chapterClass [index].GetComponent<AssetBundleClass> ().ThumbnailImage;
		career_Description.text = careerinfo.chapterClass [index].description;

		// The pref is written only on a real change, so ShowScreen's own call with the saved index
		// writes nothing.
		if (currentBtn != index) {
			PlayerPrefs.SetInt ("gamedata_Career", index);
			currentBtn = index;
		}
		for (int i = 0; i < btns.Length; i++) 
		{
			// The selected button gets the yellow tint and all others the green one; a button is
			// not restored when it loses focus in any other way.
			if (i != currentBtn) 
			{
				btns [i].GetComponent<Image> ().color = new Color32 (80, 167, 140, 255);
			}
			else 
			{
				btns [i].GetComponent<Image> ().color = new Color32 (255, 214, 90, 255);
			}
		}
		ButtonManagement ();
		UnlockLevelItemsDisplayed ();
	}

	/// <summary>
	/// Counts the levels whose "ChapterLevelSucess" + chapter + level key equals 1; e.g. chapter 1
	/// with 4 levels and keys for levels 0 and 2 set shows "2/4" with fill 0.5.
	/// </summary>
	public void ProgressBar(int index)
	{
		float completedLevels=0;
		for (int i = 0; i < chapter [index].transform.childCount; i++) {
			if (PlayerPrefs.GetInt ("ChapterLevelSucess" + index + i) == 1)
				completedLevels++;
		}
		progressText.text = string.Empty + completedLevels + "/" + chapter [index].transform.childCount;
		progressBar.fillAmount = (completedLevels / ((float)chapter [index].transform.childCount));
	}

	public void TopBarItems()
	{
		// The bars are shared UI owned by the UI manager; listeners are replaced so Back runs only
		// this menu's handler.
		topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
		topBar.gameObject.SetActive(true);
		topBar.back.SetActive(true);
		topBar.back.GetComponent<Button> ().onClick.RemoveAllListeners ();
		topBar.back.GetComponent<Button>().onClick.AddListener(() =>
			{
			BackButton();
		});
	}

	public void BottomBarItems()
	{
		bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar> ();
		bottomBar.gameObject.SetActive(true);
		bottomBar.select.SetActive(true);
		bottomBar.bottomBarText.gameObject.SetActive(true);
		bottomBar.bottomBarText.text = "CHAPTER SELECTION";
	}

	public void BackButton()
	{
		topBar.back.GetComponent<Button> ().onClick.RemoveAllListeners ();
		bottomBar.select.GetComponent<Button> ().onClick.RemoveAllListeners ();

		// Destroys the chapter instances too, then draws the menu stored in engine_coach, or the
		// main menu for any other value.
		ClearScreen(true);
		if (engine_coach == MenuType.EngineSelectionMenu) {

			MenuITS.uiManager.DrawMenu (MenuType.EngineSelectionMenu);
		} else if (engine_coach == MenuType.CompartmentSelectionMenu) {
			MenuITS.uiManager.DrawMenu (MenuType.CompartmentSelectionMenu);
		} else {
			MenuITS.uiManager.DrawMenu (MenuType.MainMenu);
		}
	}


	public void ChapterToast()
	{
		// Shows a fixed message through the AndroidToast helper.
		AndroidToast.ShowToastNotification ("If you are finished Previous Chapter,After That Unlock This Chapter");
	}

	/// <summary>
	/// Rebuilds the reward icons for the current chapter; the rewards label is shown only if at
	/// least one career_unlocks entry has chater_id equal to currentBtn.
	/// </summary>
	public void UnlockLevelItemsDisplayed()
	{
		rewardsLabel.SetActive (false);
		for (int i = 0; i < allImages.Count; i++) {
			Destroy(allImages[i].gameObject);
		}
		allImages.Clear ();
		for (int i = 0; i < careerinfo.career_unlocks.Count; i++) {
			
			if (careerinfo.career_unlocks [i].chater_id == currentBtn) {
				rewardsLabel.SetActive (true);
				Image img = Instantiate (sampleImages);
				img.transform.parent = allimageParent.transform;
				AssetBundleClass model = MenuITS.allAssetManager.GetAssetFromID (careerinfo.career_unlocks [i].unlock_id);
				img.gameObject.transform.Find ("SampleImages").GetComponent<Image> ().sprite = model.ThumbnailImage;
				// The clone's scale is reset after reparenting, and its inner "SampleImages" icon
				// is then scaled to 0.65.
				img.transform.localScale = new Vector3 (1, 1, 1);
				img.gameObject.transform.Find ("SampleImages").transform.localScale = new Vector3 (0.65f,0.65f,0.65f);
				allImages.Add (img);
			}

		}
	}

}
