/*
 * Loads the route asset bundle for the current tier and builds the scene from it. Start puts
 * whichever loading screen exists under the Canvas and sets Game.reLoadScene accordingly. It then
 * takes the Routeinfo from the fifth entry of allAssetManager.Infos and calls
 * InstantiateAbsentChapter. That method subscribes to the downloader's events and starts a local
 * load only when the bundle isn't on Disk and a local copy exists. LoadedFromLocal stores the
 * matching bundle in the static routeAssets and starts InstantiateObject, which clones its parts
 * under a new "Assets_Parent" object over several frames.
 */
using UnityEngine;
using System.Collections;

public class LoadRouteAssets : MonoBehaviour
{

	public static GameObject routeAssets;
	public Routeinfo routeinfo;
	public string[] Details = new string[] { "LowDetails", "MediumDetails", "HighDetails" };


	void Start()
	{
		if(Game.loadingScreenMenu!=null)
		{
			Game.loadingScreenMenu.transform.parent = GameObject.Find ("Canvas").transform;
			Game.loadingScreenMenu.transform.localScale = new Vector3 (1f, 1f, 1f);
			Game.loadingScreenMenu.transform.localPosition = new Vector3 (5f, 0f, 0f);
			Game.reLoadScene=false;
		}
		else
		{
			Game.loadingAssetsScreenGame.transform.parent = GameObject.Find ("Canvas").transform;
			Game.loadingAssetsScreenGame.transform.localScale = new Vector3 (1f, 1f, 1f);
			Game.loadingAssetsScreenGame.transform.localPosition = new Vector3 (5f, 0f, 0f);
			Game.reLoadScene=true;
		}
		// The static field is cleared, so the null check in InstantiateAbsentChapter passes when
		// called from here.
		routeAssets = null;
		routeinfo=null;
		routeinfo = MenuITS.allAssetManager.Infos [4].GetComponent<Routeinfo> ();
		InstantiateAbsentChapter ();
	}

	public void LoadedFromLocal(DownloadResultDataNew _drdn)
	{
		// The event may report other bundles, so only the one whose id matches the current tier's
		// bundle is used.
		if (routeinfo.routeClass[Game.gameData.tier].GetComponent<AssetBundleClass>().id == _drdn.id)
		{

			routeAssets = _drdn.asset.gameObject;

			StartCoroutine (InstantiateObject (routeAssets));

		}

	}

	public void AllCompleted()
	{
		// Removing with new delegates works because delegates compare equal by target and method.
		MenuITS.assetBundleDownload.downloadResultEvent-=new AssetBundleDownload.DownloadResult(LoadedFromLocal);
		MenuITS.assetBundleDownload.DownloadResultCompletedEvent-=new AssetBundleDownload.DownloadResultCompleted(AllCompleted);
	}

	public void InstantiateAbsentChapter()
	{
		// The flag stays true unless a local load is started; in that case the handlers remain
		// until AllCompleted removes them.
		bool do_unsubscribe = true;
		// The handlers are attached before the load call so they are in place when the downloader
		// raises its events.
		MenuITS.assetBundleDownload.downloadResultEvent += new AssetBundleDownload.DownloadResult (LoadedFromLocal);
		MenuITS.assetBundleDownload.DownloadResultCompletedEvent += new AssetBundleDownload.DownloadResultCompleted (AllCompleted);
		if(routeAssets == null ) {
			// Only a bundle whose download state is not Disk (shipped in the game) is checked for a
			// local copy.
			if(routeinfo.routeClass[Game.gameData.tier].GetComponent<AssetBundleClass>().downloadState != DownloadState.Disk)
			{
				if(MenuITS.assetBundleDownload.checkIfLocal(routeinfo.routeClass[Game.gameData.tier].GetComponent<AssetBundleClass>()))
				{
					
					do_unsubscribe = false;
					MenuITS.assetBundleDownload.loadFromLocal(routeinfo.routeClass[Game.gameData.tier].GetComponent<AssetBundleClass>(), BundleType.Manual);
				}
				else
				{
					Debug.Log("not in local");
				}
			}
		}

		if (do_unsubscribe)
		{
			MenuITS.assetBundleDownload.downloadResultEvent -= new AssetBundleDownload.DownloadResult(LoadedFromLocal);
			MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= new AssetBundleDownload.DownloadResultCompleted(AllCompleted);

		}


	}

	IEnumerator InstantiateObject(GameObject assets)
	{
		GameObject Assets = null;
		GameObject assetsParent = new GameObject();
		assetsParent.name = "Assets_Parent";
		Assets = Instantiate(assets.transform.FindChild("TrackSet0").gameObject);
		Assets.transform.parent = assetsParent.transform;
		// Yielding one frame between clones spreads the instantiation cost across frames.
		yield return null;
		// This prefab comes from Resources, not from the bundle.
		Assets = Instantiate((GameObject)Resources.Load("Gamecontrol_ins"));
		Assets.transform.parent = assetsParent.transform;
		yield return null;
		Assets = Instantiate(assets.transform.FindChild("TrackMesh").gameObject);
		Assets.transform.parent = assetsParent.transform;
		yield return null;
		Assets = Instantiate(assets.transform.FindChild("TERRAIN_Asset").gameObject);
		Assets.transform.parent = assetsParent.transform;
		yield return null;
		int i = 0;
		// The loop runs from 0 up to and including the graphics setting, so the levels add up:
		// setting 1 clones the LowDetails and MediumDetails variants of buildings, trees and
		// stations. A missing key gives 0, which clones only LowDetails.
		while (i <= PlayerPrefs.GetInt ("graphics")) {
			Assets = Instantiate(assets.transform.FindChild("BUILDING_Asset").transform.FindChild(Details[i]).gameObject);
			Assets.transform.parent = assetsParent.transform;
			yield return null;
			Assets = Instantiate(assets.transform.FindChild("TREES_Asset").transform.FindChild(Details[i]).gameObject);
			Assets.transform.parent = assetsParent.transform;
			yield return null;
			Assets = Instantiate(assets.transform.FindChild("STATION_Asset").transform.FindChild(Details[i]).gameObject);
			Assets.transform.parent = assetsParent.transform;
			yield return null;
			i++;
		}

		yield return null;

		GameObject tempWeatherInitialiser =  Instantiate(assets.transform.FindChild("WeatherInitialiser").gameObject);

		// The clone's WeatherInitialiser is published through Game.weatherInitialiser for other
		// code to use.
		Game.weatherInitialiser = tempWeatherInitialiser.GetComponent<WeatherInitialiser> ();
		tempWeatherInitialiser.transform.parent = assetsParent.transform;
		yield return null;
		assetsParent = null;
		Assets = null;


	}
}
