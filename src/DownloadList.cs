/*
 * Shows the assets in assetsList as rows built from a template and, when the download button is
 * pressed, downloads them one at a time. DrawScreen switches off the store and installer
 * components, wires the top bar back button and calls Init, which builds one row per asset.
 * DownloadAll starts a download and a coroutine that polls DownloadInstance each frame to fill the
 * current row's progress bar. OnDownloadComplete marks the row and either chains the next asset
 * or, on failure, shows the button again so the same asset can be retried. The static
 * downloadstate blocks leaving the screen while a download runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DownloadList : MonoBehaviour
{
	public GameObject sampleButton;
	public Button download;
	public GameObject buttonParent;
	public GameObject downloadListParent;
	public GameObject[] btns;
	public int totalbutton;
	public TopBar topBar;
	public BottomBar bottomBar;
	/// <summary>
	/// Index into assetsList and btns of the asset being downloaded or next to download; it rises
	/// by one after each success, so after the last one it equals assetsList.Count.
	/// </summary>
	public int startingDownload;
	public GameObject ProgressBar_Parent;
	public Image ProgressBar;
	public Text ProgressBar_percenteges;
	/// <summary>
	/// Static, so it is shared by all instances; while it is Downloading, BackButton does nothing
	/// and DownloadAll starts nothing.
	/// </summary>
	public static AssetDownloadState downloadstate;
	/// <summary>
	/// The asset passed to the latest DownloadAll call; OnDownloadComplete marks it fully
	/// downloaded and reports its id.
	/// </summary>
	public AssetBundleClass assets;
	public string AssetName;
	public int percentage;
	public float processValue;
	/// <summary>
	/// Set true when the queue stops, after the last success or after a failure, and reset to false
	/// by DrawScreen.
	/// </summary>
	public bool previous;
	public List<AssetBundleClass> assetsList = new List<AssetBundleClass>();

	public void DrawScreen()
	{
		MenuITS.uiManager.StoreManager.GetComponent<StoreManager>().enabled = false;
		MenuITS.uiManager.AssetInstaller.GetComponent<AssetInstaller>().enabled = false;
		MenuITS.uiManager.downloadlist.GetComponent<DownloadList>().enabled = true;
		MenuITS.uiManager.StoreManager.GetComponent<StoreManager>().title.SetActive(true);
		MenuITS.uiManager.StoreManager.Store_Parent.SetActive(false);
		previous = false;
		MenuITS.uiManager.AssetInstaller.AssetDetails.SetActive(false);
		gameObject.SetActive(true);
		TopBarItems();
		Init();
		ShowScreen();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}
	}

	/// <summary>
	/// Must run before any download: it sets totalbutton and sizes btns from assetsList, and
	/// ClearScreen later uses the same count to destroy the rows.
	/// </summary>
	public void Init()
	{
		startingDownload = 0;
		downloadListParent.SetActive(true);
		totalbutton = assetsList.Count;
		btns = new GameObject[totalbutton];
		ButtonArrangement();
		download.gameObject.SetActive(true);
		// The lambda reads startingDownload when clicked, not when added, so it starts from the
		// current index.
		download.onClick.AddListener(() =>
		{
			DownloadAll(assetsList[startingDownload]);
		});
		downloadstate = AssetDownloadState.Not_downloading;
	}

	public void ShowScreen()
	{
	}

	public void ClearScreen()
	{
		MenuITS.uiManager.StoreManager.GetComponent<StoreManager>().title.SetActive(false);
		MenuITS.uiManager.StoreManager.GetComponent<StoreManager>().enabled = true;
		MenuITS.uiManager.AssetInstaller.GetComponent<AssetInstaller>().enabled = true;
		MenuITS.uiManager.downloadlist.GetComponent<DownloadList>().enabled = false;
		gameObject.SetActive(false);
		// Destroys the rows Init created, using the totalbutton count they were built with.
		for (int i = 0; i < totalbutton; i++)
		{
			Destroy(btns[i].gameObject);
		}
		downloadListParent.SetActive(false);
	}

	public void ButtonArrangement()
	{
		for (int i = 0; i < totalbutton; i++)
		{
			btns[i] = Instantiate<GameObject>(sampleButton);
			// AssetClass writes the display name into the AssetName field, which the next line
			// reads; for an asset type it does not handle, the label is null.
			AssetClass(assetsList[i]);
			btns[i].transform.FindChild("Model_Name").GetComponent<Text>().text = AssetName;
			btns[i].transform.FindChild("Asset_Size").GetComponent<Text>().text = "" + assetsList[i].file_size + "MB";
			btns[i].transform.FindChild("Thumbnail").GetComponent<Image>().sprite = assetsList[i].ThumbnailImage;
			btns[i].transform.FindChild("Category_Name").GetComponent<Text>().text = "" + assetsList[i].assetType.ToString().ToUpper();
			btns[i].transform.FindChild("Progress Bar").transform.FindChild("value Size").GetComponent<Text>().text = "" + 0 + " MB/" + assetsList[i].file_size + " MB";
			btns[i].transform.FindChild("Model_Status0").GetComponent<Text>().text = "FREE";
			btns[i].transform.FindChild("Status Symbol0").gameObject.SetActive(false);
			btns[i].transform.FindChild("Progress Bar").gameObject.SetActive(false);
			btns[i].name = "DownloadList " + (i + 1);
			btns[i].transform.parent = buttonParent.transform;
			btns[i].GetComponent<RectTransform>().localScale = new Vector3(5.001085f, 1.500325f, 1.370111f);
		}
	}

	public void TopBarItems()
	{
		topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
		topBar.gameObject.SetActive(true);
		topBar.back.SetActive(true);
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		topBar.back.GetComponent<Button>().onClick.AddListener(() =>
		{
			this.BackButton();
		});
	}

	public void BackButton()
	{
		// Leaving is ignored while a download runs, so OnDownloadComplete still finds the rows it
		// updates.
		if (downloadstate != AssetDownloadState.Downloading)
		{
			ClearScreen();
			MenuITS.uiManager.DrawMenu(MenuITS.uiManager.previousMenu);
		}
	}

	public void DownloadAll(AssetBundleClass Assets)
	{
		assets = Assets;
		// Removing the listeners and hiding the button stops a second chain from starting while
		// one runs; a failure in OnDownloadComplete shows the button again.
		download.onClick.RemoveAllListeners();
		download.gameObject.SetActive(false);
		if (downloadstate != AssetDownloadState.Downloading)
		{
			downloadstate = AssetDownloadState.Downloading;
			btns[startingDownload].transform.FindChild("Model_Status0").gameObject.SetActive(false);
			btns[startingDownload].transform.FindChild("Progress Bar").gameObject.SetActive(true);
			btns[startingDownload].transform.FindChild("Progress Bar").transform.FindChild("Progress").GetComponent<Image>().fillAmount = 0f;
			btns[startingDownload].transform.FindChild("Progress Bar").transform.FindChild("ProgressPercentage").GetComponent<Text>().text = "" + 0 + "%";
			// OnDownloadComplete unsubscribes first and each chained call subscribes again, so the
			// handler runs once per download.
			MenuITS.assetBundleDownload.downloadResultEvent += OnDownloadComplete;
			MenuITS.assetBundleDownload.downloadAsset(Assets, BundleType.Temporary);
			StartCoroutine(Progressbar(assets));
		}
	}

	/// <summary>
	/// Polls the shared DownloadInstance values every frame and stops only when the reported
	/// percentage reaches 100.
	/// </summary>
	IEnumerator Progressbar(AssetBundleClass Assets)
	{
		percentage = 0;
		processValue = 0f;
		while (percentage < 100)
		{
			percentage = (int)DownloadInstance.percentage;
			processValue = DownloadInstance.progressvalue;
			Progressbar(percentage, processValue, Assets);
			yield return null;
		}
	}

	public void OnDownloadComplete(DownloadResultDataNew _drdn)
	{
		MenuITS.assetBundleDownload.downloadResultEvent -= OnDownloadComplete;
		if (_drdn.success)
		{
			downloadstate = AssetDownloadState.Not_downloading;
			assets.downloadState = DownloadState.fully_downloaded;
			StartCoroutine(MenuITS.allAssetManager.SetDownloads(assets.id));
			// After this increment the finished row is startingDownload - 1. With three assets,
			// the first success sets it to 1, marks row 0 INSTALLED and starts assetsList[1].
			startingDownload++;
			btns[startingDownload - 1].transform.FindChild("Model_Status0").gameObject.SetActive(true);
			btns[startingDownload - 1].transform.FindChild("Model_Status0").GetComponent<Text>().text = "INSTALLED";
			btns[startingDownload - 1].transform.FindChild("Status Symbol0").gameObject.SetActive(true);
			if (startingDownload < assetsList.Count)
			{
				DownloadAll(assetsList[startingDownload]);
			}
			else
			{
				previous = true;
				downloadstate = AssetDownloadState.Not_downloading;
			}
		}
		else
		{
			previous = true;
			downloadstate = AssetDownloadState.Not_downloading;
			// On failure the index is not advanced, so the row goes back to FREE and the retry
			// wired below starts the same asset again.
			btns[startingDownload].transform.FindChild("Model_Status0").gameObject.SetActive(true);
			btns[startingDownload].transform.FindChild("Model_Status0").GetComponent<Text>().text = "FREE";
			btns[startingDownload].transform.FindChild("Status Symbol0").gameObject.SetActive(false);
		}

		if (_drdn.success)
		{
			// This hides the finished row's bar; the chained DownloadAll has already shown the
			// next row's bar.
			btns[startingDownload - 1].transform.FindChild("Progress Bar").gameObject.SetActive(false);
		}
		else
		{
			btns[startingDownload].transform.FindChild("Progress Bar").gameObject.SetActive(false);
			download.onClick.RemoveAllListeners();
			download.onClick.AddListener(() =>
			{
				DownloadAll(assetsList[startingDownload]);
			});
			download.gameObject.SetActive(true);
		}
	}

	public void Progressbar(int percentage, float Percentage_Range, AssetBundleClass Assets)
	{
		// Guards against the index having passed the end of the list after the last success, while
		// the polling coroutine can still call in.
		if (startingDownload < assetsList.Count)
		{
			btns[startingDownload].transform.FindChild("Progress Bar").transform.FindChild("ProgressPercentage").GetComponent<Text>().text = "" + percentage + "%";
			// Percentage_Range is the fraction done: 0.25 of a 40 MB file reads "10 MB /40 MB",
			// rounded to two decimals.
			btns[startingDownload].transform.FindChild("Progress Bar").transform.FindChild("value Size").GetComponent<Text>().text = "" + System.Math.Round(Percentage_Range * Assets.file_size, 2) + " MB /" + Assets.file_size + " MB";
			btns[startingDownload].transform.FindChild("Progress Bar").transform.FindChild("Progress").GetComponent<Image>().fillAmount = Percentage_Range;
		}
	}

	/// <summary>
	/// Sets AssetName from the component that matches the asset's type; engine names are
	/// upper-cased, and any other type leaves it null.
	/// </summary>
	public void AssetClass(AssetBundleClass assets)
	{
		AssetName = null;
		if (assets.assetType == AssetBundleType.engine)
		{
			AssetName = assets.GetComponent<EngineClass>().nameValue.ToUpper();
		}
		else if (assets.assetType == AssetBundleType.coach)
		{
			AssetName = assets.GetComponent<CoachClass>().nameValue;
		}
		else if (assets.assetType == AssetBundleType.chapter)
		{
			AssetName = assets.GetComponent<ChapterClass>().chapter_name;
		}
		else if (assets.assetType == AssetBundleType.sound)
		{
			AssetName = assets.GetComponent<SoundClass>().name;
		}
		else if (assets.assetType == AssetBundleType.route)
		{
			AssetName = assets.GetComponent<RouteClass>().name;
		}
	}
}
