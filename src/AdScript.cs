/*
 * Keeps per-game tables of ad unit IDs and store links, configures the mobile ads manager at
 * Start, and wraps banner and interstitial calls. Start uses table row 14 for the ad units, sets
 * the static flag that allows a banner, and initializes the manager. The Init coroutine then
 * creates the banner once and requests an interstitial on each run. The banner handle returned at
 * creation is stored in playerid, and every later hide, show or refresh call targets that banner.
 * Failures in these calls go to FeatureManager.handleException with the stack trace, and execution
 * continues.
 */
using System.Collections;
using UnityEngine;

public class AdScript : MonoBehaviour
{
	public static string version = "1.6.1";

	public static bool adscriptInit = true;

	public static bool adscriptCreateBanner = false;

	public static int platform = 1;

	public static int game = 14;

	/// <summary>
	/// Eighteen rows indexed by game number, with the banner unit in column 0 and the interstitial
	/// unit in column 1; rows 0 and 13 are empty.
	/// </summary>
	public static string[,] adUnitIDCollection = new string[18, 2]
	{
		{ string.Empty, string.Empty },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_01", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_01" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_02", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_02" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_03", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_03" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_04", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_04" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_05", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_05" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_06", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_06" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_07", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_07" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_08", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_08" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_09", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_09" },
		{ "ca-app-pub-YYYYYYYYYYYYYYYY/BANNER_10", "ca-app-pub-YYYYYYYYYYYYYYYY/INTERSTITIAL_10" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_11", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_11" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_12", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_12" },
		{ string.Empty, string.Empty },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_14", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_14" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_15", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_15" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_16", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_16" },
		{ "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_17", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_17" }
	};

	/// <summary>
	/// Uses the same 18-slot game indexing as adUnitIDCollection, with slots 0 and 13 empty.
	/// </summary>
	public static string[] rateIt = new string[18]
	{
		string.Empty,
		"http://play.google.com/store/apps/details?id=com.ZenveTec.ToyCarChallenge",
		"itms-apps://itunes.apple.com/app/id884673135",
		"http://play.google.com/store/apps/details?id=com.ZenveTec.BusDriverHK",
		"itms-apps://itunes.apple.com/app/id908904054",
		"itms-apps://itunes.apple.com/app/id834400814",
		"itms-apps://itunes.apple.com/app/id969066568",
		"itms-apps://itunes.apple.com/app/id811969135",
		"itms-apps://itunes.apple.com/app/id899481552",
		"itms-apps://itunes.apple.com/app/id967907482",
		"http://play.google.com/store/apps/details?id=com.ZenveTec.TrainSimLite",
		"itms-apps://itunes.apple.com/app/id980861238",
		"http://play.google.com/store/apps/details?id=com.PeldaNo.EuroTrainSim",
		string.Empty,
		"http://play.google.com/store/apps/details?id=com.PeldaNo.IndianTrainSim",
		"itms-apps://itunes.apple.com/app/id1030248722",
		"http://play.google.com/store/apps/details?id=com.PeldaNo.IndonesianTrainSim",
		"itms-apps://itunes.apple.com/app/id1156617731"
	};

	public static string[] moreGames = new string[3] { "itms-apps://itunes.apple.com/artist/id784724128", "http://play.google.com/store/apps/developer?id=Example%20Studio", string.Empty };

	public bool bannerRefresh;

	/// <summary>
	/// Handle of the banner that RequestBanner created; it is overwritten each time a banner is
	/// created.
	/// </summary>
	public int playerid;

	private void Start()
	{
		adscriptCreateBanner = true;
		// Row 14 is written into the settings before UM_AdManager.Init runs.
		GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = adUnitIDCollection[14, 1];
		GoogleMobileAdSettings.Instance.Android_BannersUnitId = adUnitIDCollection[14, 0];
		GoogleMobileAdSettings.Instance.DefaultKeywords.Add("Game");
		UM_AdManager.Init();
	}

	public IEnumerator Init()
	{
		// The flag is static and is cleared after the first banner, so later Init runs on any
		// instance only reload the interstitial. Start sets it to true again.
		if (adscriptCreateBanner)
		{
			RequestBanner();
			adscriptCreateBanner = false;
		}
		RequestInterstitial();
		yield return null;
	}

	public void RequestBanner()
	{
		// An aspectRatio of 0 selects the fixed-size banner; any other value selects the smart
		// banner.
		if (InputController.aspectRatio == 0)
		{
			playerid = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
		}
		else
		{
			playerid = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}
		// The new banner is hidden right away, so it stays invisible until bannerShow is called.
		bannerHide();
	}

	public void RequestInterstitial()
	{
		UM_AdManager.LoadInterstitialAd();
	}

	public void bannerHide()
	{
		try
		{
			UM_AdManager.HideBanner(playerid);
		}
		catch (System.Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	public void bannerShow()
	{
		try
		{
			UM_AdManager.ShowBanner(playerid);
		}
		catch (System.Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	public void refreshBanner()
	{
		try
		{
			UM_AdManager.RefreshBanner(playerid);
		}
		catch (System.Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	public void ShowInterstitial()
	{
		try
		{
			UM_AdManager.ShowInterstitialAd();
		}
		catch (System.Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}
}
