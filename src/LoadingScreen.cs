/*
 * Fills the pre-game loading card from Game.gameData and starts loading the track scene.
 * DrawScreen shows the object, hides every background and starts memory release through
 * ClearScreen. Init then picks a random background and fetches the route, coach and engine info,
 * and SetValues fills in texts and images and sends analytics events. The filled card is then
 * cloned and kept across the scene load along with the shared managers, audio is muted, and a
 * scene is chosen by tier and download state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingScreen : MonoBehaviour {

	public Text fromStation, toStation;
	public Image EngineImage, CoachImage;
	public Text numberofStops;
	public Image weatherImage;
	public Text time,message;
	public GameObject loadingText;
	public Routeinfo routeinfo;
	public CoachInfo coachInfo;
	public EngineInfo engineInfo; 
	public GameObject[] backGround;

	public void Init()
	{
		// Random.Range with ints excludes the upper bound, so the index falls in 0..Length-1.
		int randomIndex = Random.Range (0, backGround.Length);
		backGround [randomIndex].SetActive (true);
		routeinfo = MenuITS.allAssetManager.Infos [4].GetComponent<Routeinfo> ();
		coachInfo = MenuITS.allAssetManager.Infos [1].GetComponent<CoachInfo> ();
		engineInfo = MenuITS.allAssetManager.Infos [0].GetComponent<EngineInfo> ();

	}

	public void DrawScreen()
	{
		gameObject.SetActive(true);
		ClearScreen ();
		Init ();
		SetValues ();
		Game.reLoadScene = false;
		// The clone is made after SetValues, so it carries the filled values; it is the copy that
		// survives the load and is stored in Game.loadingScreenMenu.
		GameObject mainObjectInstantiate = Instantiate (gameObject);
		mainObjectInstantiate.transform.parent = null;
		Game.loadingScreenMenu = mainObjectInstantiate;
		DontDestroyOnLoad (mainObjectInstantiate);
		DontDestroyOnLoad(MenuITS.allAssetManager);
		DontDestroyOnLoad (MenuInstantiator.googlePlayServiceObject);
		DontDestroyOnLoad (MenuITS.allAssetManager.gameInfo);
		AudioListener.volume = 0;
		// A download state of 0 loads the scene named after the tier (tier 2 gives "TrackSet2");
		// any other state loads "TrackSet_Server".
		if (routeinfo.routeClass [Game.gameData.tier].GetComponent<AssetBundleClass> ().downloadState == 0)
			Application.LoadLevel ("TrackSet" + Game.gameData.tier);
		else 
			Application.LoadLevel("TrackSet_Server");
	}

	public void SetValues()
	{
		fromStation.text = string.Empty + Game.gameData.StartingStation.name;
		toStation.text = string.Empty + Game.gameData.EndingStation.name;
		AssetBundleClass engine = MenuITS.allAssetManager.GetAssetFromID (Game.gameData.engine_id);
		AssetBundleClass coach = MenuITS.allAssetManager.GetAssetFromID (Game.gameData.coach_id);
		// Express mode keeps the names it already has. Other modes clear the names and look them
		// up by asset id, and the last match wins.
		if (Game.gamemode != GameMode.express_mode) 
		{
			Game.gameData.coachName = string.Empty;
			Game.gameData.engineName = string.Empty;
			if (!Game.gameData.is_OnlyEngine) 
			{
				for (int i = 0; i < coachInfo.coachClass.Length; i++) 
				{
					if (coach.id == coachInfo.coachClass [i].GetComponent<AssetBundleClass> ().id) 
					{
						Game.gameData.coachName = coachInfo.coachClass [i].nameValue.ToUpper ();
					}
				}
			}

			for (int i = 0; i < engineInfo.engineClass.Length; i++) {
				if (engine.id == engineInfo.engineClass [i].GetComponent<AssetBundleClass> ().id) 
				{
					Game.gameData.engineName = engineInfo.engineClass [i].nameValue.ToUpper ();
				}
			}
		}

		EngineImage.sprite = engine.ThumbnailImage;
		if (!Game.gameData.is_OnlyEngine) 
		{
			CoachImage.sprite = coach.ThumbnailImage;
		}
		else
		{
			// The engine-only layout hides the coach card and moves the other four cards to fixed
			// x positions at y 50.
			CoachImage.transform.parent.gameObject.SetActive (false);
			EngineImage.transform.parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-546,50, 0);
			numberofStops.transform.parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-190,50, 0);
			weatherImage.transform.parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (187,50);
			time.transform.parent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (565,50);
		}
		numberofStops.text = string.Empty + Game.gameData.number_of_stations; 
		// The weather sprite is taken from the quick mode menu's weather buttons, indexed by the
		// weather value.
		weatherImage.sprite = MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().weather_btns[Game.gameData.weather].GetComponent<Image>().sprite;
		// Time indices 0–4 map to 09:00 through 21:00 in three-hour steps; any other value leaves
		// the text unchanged.
		switch (Game.gameData.time) 
		{
			case 0:
				time.text = "09:00";
				break;
			case 1:
				time.text = "12:00";
				break;
			case 2:
				time.text = "15:00";
				break;
			case 3:
				time.text = "18:00";
				break;
			case 4:
				time.text = "21:00";
				break;
		}

		SA.Analytics.Google.Manager.Client.SendEventHit("Before GamePlay Station", "Starting Station" + "\t\t"  + Game.gameData.StartingStation.name, 
			"Ending Station" + "\t\t"  + Game.gameData.EndingStation.name, 0,false);
		if (!Game.gameData.is_OnlyEngine) 
		{
			SA.Analytics.Google.Manager.Client.SendEventHit("Before GamePlay Coach and Engine", "Coach" + "\t\t"  + coach.asset_name, 
				"Engine" + "\t\t"  + engine.asset_name, 0,false);
		}
		if (Game.gamemode == GameMode.career_mode) 
		{	
			SA.Analytics.Google.Manager.Client.SendEventHit("Before GamePlay CHapterData", "Chapter" + "\t\t"  + Game.chapter, 
				"Level" + "\t\t"  + Game.chapter_Level, 0,false);
		}
	}

	public void ClearScreen()
	{
		for (int i = 0; i < backGround.Length; i++) 
			backGround [i].SetActive (false);
		StartCoroutine(ClearMemory());
	}

	public IEnumerator ClearMemory()
	{
		// The release runs on the coroutine's first step, before the two-second wait.
		MenuITS.assetBundleDownload.removeFromMemory ();
		yield return new WaitForSeconds(2);
	}
}
