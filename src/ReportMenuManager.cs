/*
 * Shows the end-of-run report and then returns to scene 0. Init must run first: it caches the
 * player train's ScoreManager, hides CareerDetails and wires the OK button. SetValues starts a
 * 10-second auto-exit, derives penalty and average stop accuracy, and animates each meter through
 * meterFillUp. In career mode it also computes mission and experience points and adds them to the
 * stored ExperiencePoints. Otherwise it shows SimulationsCompleted. OkBtn cancels the auto-exit
 * and leaves early.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReportMenuManager : MonoBehaviour {
	public GameObject ReportMenu;
    public GameObject Container;
    public GameObject mission_parent;

    public Image comfortMeter;
	public Image accuracyMeter;
	public Image missionPointsMeter;
	public Image penaltyMeter;
	public Image totalMeter;
    public Image levelOldMeter;
    public Image levelNewMeter;
    public Text comfort_text;
	public Text accuracy_text;
	public Text missionPoints_text;
	public Text penalty_text;
	public Text total_text;
    public Text missionPoints_label;
    public Text total_label;

    public Button ok_btn;

    public ScoreManager scoremanager;

    public Coroutine autoExitRoutine;

    public Image CareerDetails;

    public void Init()
    {
        // Hidden here, so the career block in SetValues only fills it if something else has
        // activated it.
        CareerDetails.gameObject.SetActive(false);
        scoremanager = Game.playerTrainManager.scoremanager;
        ReportMenu.SetActive(false);
        ok_btn.onClick.AddListener(() => { OkBtn(); });
    }

	public void SetValues(GameMode gamemode)
	{
       // The handle is kept so OkBtn can cancel the pending exit.
       autoExitRoutine = StartCoroutine(AutoExitRoutine());

        ReportMenu.SetActive(true);

        scoremanager.penalty = scoremanager.speedPenalty + scoremanager.stationMissedPenalty;
		if (scoremanager.stationsStopped > 0) {
						// Integer cast truncates, so 250 points over 3 stops gives 83. With no
						// stops, the previous value is kept.
						scoremanager.stopAverageAccuracyPoints = (int)(scoremanager.stopAccuracyPoints / scoremanager.stationsStopped);
				}


		Debug.Log ("stopAccuracyPoints2\t" + scoremanager.stopAccuracyPoints);
		Debug.Log ("stopAverageAccuracyPoints2\t" + scoremanager.stopAverageAccuracyPoints);
        penalty_text.text = "" + scoremanager.penalty;
        comfort_text.text = "" + scoremanager.comfort;
        accuracy_text.text = "" + scoremanager.stopAverageAccuracyPoints;

		// changing statistics
        StartCoroutine(meterFillUp(scoremanager.penalty, scoremanager.penalty, penaltyMeter, penalty_text));
        StartCoroutine(meterFillUp(100, scoremanager.comfort, comfortMeter, comfort_text));
		StartCoroutine(meterFillUp(100, scoremanager.stopAverageAccuracyPoints, accuracyMeter, accuracy_text));
        if (gamemode == GameMode.career_mode)
        {
            if (CareerDetails.gameObject.activeInHierarchy && CareerLevelSelections.CareerLevelLocked != null)
            {
                CareerDetails.transform.FindChild("Thumbnail1").GetComponent<Image>().sprite = CareerLevelSelections.CareerLevelLocked.ThumbnailImage;
                CareerDetails.transform.FindChild("Category_Name").GetComponent<Text>().text = "" + CareerLevelSelections.CareerLevelLocked.assetType.ToString().ToUpper();
                CareerDetails.transform.FindChild("Model_Status").GetComponent<Text>().text = "Unlocked";
                if (CareerLevelSelections.CareerLevelLocked.gameObject.GetComponent<EngineClass>())
                    CareerDetails.transform.FindChild("Model_Name").GetComponent<Text>().text = CareerLevelSelections.CareerLevelLocked.gameObject.GetComponent<EngineClass>().nameValue.ToString().ToUpper();
                else
                    CareerDetails.transform.FindChild("Model_Name").GetComponent<Text>().text = CareerLevelSelections.CareerLevelLocked.gameObject.GetComponent<CoachClass>().nameValue.ToString().ToUpper();
            }

            // 100 per listed station id, plus 100 for each matching condition. Five stations with
            // time 4 and weather 1 give 600.
            scoremanager.missionPoints = Game.gameData.stationid.Count * 100;
			if(Game.gameData.time == 4)
				scoremanager.missionPoints += 100;
			if(Game.gameData.weather == 3 || Game.gameData.weather == 4)
				scoremanager.missionPoints += 100;
            // For example, 600 mission points, penalty 2, comfort 90 and accuracy 80 give 768.
            scoremanager.experiencePoints = (scoremanager.missionPoints - scoremanager.penalty) + scoremanager.comfort + (scoremanager.stopAverageAccuracyPoints);
            // Adds to the stored running total after truncating to an int, so each call to
            // SetValues adds again.
            if (!PlayerPrefs.HasKey("ExperiencePoints"))
                PlayerPrefs.SetInt("ExperiencePoints", (int)scoremanager.experiencePoints);
            else
                PlayerPrefs.SetInt("ExperiencePoints", PlayerPrefs.GetInt("ExperiencePoints") + (int)scoremanager.experiencePoints);

            StartCoroutine(meterFillUp(scoremanager.missionPoints, scoremanager.missionPoints, missionPointsMeter, missionPoints_text));
            // The maximum leaves out the penalty. With the numbers above, the meter fills to 768
            // of 770.
            StartCoroutine(meterFillUp(scoremanager.missionPoints + scoremanager.comfort + scoremanager.stopAverageAccuracyPoints, scoremanager.experiencePoints, totalMeter, total_text));
            missionPoints_text.text = "" + scoremanager.missionPoints;
            total_text.text = "" + scoremanager.experiencePoints;
        }
        else
        {
            // Outside career mode, the mission row is hidden and the total shows the stored
            // simulation count as a full meter.
            Container.transform.localPosition = new Vector3(-91f, 0, 0);
            mission_parent.SetActive(false);
            total_text.text = "" + PlayerPrefs.GetInt("SimulationsCompleted");
            StartCoroutine(meterFillUp(PlayerPrefs.GetInt("SimulationsCompleted"), PlayerPrefs.GetInt("SimulationsCompleted"), totalMeter, total_text));
        }
    }

    public IEnumerator AutoExitRoutine()
    {
        // Unlike OkBtn, this path leaves Game.loadingScreenMenu in place.
        yield return new WaitForSeconds(10f);
        ReportMenu.SetActive(false);
        Game.loadingScreenGame.SetActive(true);
        Application.LoadLevel(0);
    }

    public void OkBtn()
    {
        // Needs the handle set by SetValues.
        StopCoroutine(autoExitRoutine);
        ReportMenu.SetActive(false);
        Game.loadingScreenGame.SetActive(true);
        Destroy(Game.loadingScreenMenu);
        Application.LoadLevel(0);
    }

    public IEnumerator meterFillUp(float maximum , float achieved, Image meter, Text value)
    {
		meter.fillAmount = 0;
		// The label shows the raw value before it is normalised.
		value.text = "" + achieved;
		// A zero maximum shows as a full meter.
		if(maximum == 0) 
		{
			maximum = 1f;
			achieved = 1f;
		}
		else
			achieved = achieved / maximum;
		maximum = 1f;
        float i = 0;
        // Rises 0.01 per frame, so a ratio of 0.75 takes about 75 frames. A zero or negative ratio
        // skips the loop.
        while (i < achieved)
        {
            yield return null;
            i += 0.01f;
            meter.fillAmount = i;
        }
		// Sets the exact ratio after the loop overshoots by up to one step. Image fill clamps this
		// to the 0 to 1 range.
		meter.fillAmount = achieved;

		yield return null;
    }

	static public float Remap (float value, float from1, float to1, float from2, float to2) {
		// Maps value linearly between ranges. Remap(5, 0, 10, 0, 100) returns 50, and equal from1
		// and to1 divide by zero.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}
