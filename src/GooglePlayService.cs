/*
 * Signs in to Google Play and, after a successful sign-in while no cloud save has been loaded yet,
 * offers the first available snapshot, merges its stored progress with local PlayerPrefs and may
 * upload a new snapshot with a screenshot. Each request attaches its handler to a static plugin
 * event just before the call, and the handler detaches itself first, so it runs once per request.
 * PlayerPrefs keys "login", "loadGame", "ChapterComplete" and "MultipleDevice" are the state
 * shared between steps. LogIn and LogOut are coroutines and must be started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SA.Common.Models;

public class GooglePlayService : MonoBehaviour
{
    public string incrementString;
    /// <summary>
    /// Kept so OnSpanshotLoadDialogComplete can detach from the same dialog instance it was
    /// attached to.
    /// </summary>
    public AndroidDialog dialog;

    void Start()
    {
    }

    void Update()
    {

    }
    /// <summary>
    /// Waits one second, then connects only when the network is reachable and no connection exists
    /// or is under way, so the result handler is not attached while a connect is already pending.
    /// </summary>
    public IEnumerator LogIn()
    {
        yield return new WaitForSeconds(1f);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED && GooglePlayConnection.State != GPConnectionState.STATE_CONNECTING)
            {
                GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                GooglePlayConnection.Instance.Connect();
            }
        }
    }
    public IEnumerator LogOut()
    {
        yield return new WaitForSeconds(1f);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GooglePlayConnection.State != GPConnectionState.STATE_DISCONNECTED)
            {
                GooglePlayConnection.Instance.Disconnect();
            }
        }
    }
    public void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            PlayerPrefs.SetInt("login", 1);
            if (PlayerPrefs.GetInt("loadGame") == 0)
            {
                LoadSavedGames();
            }
        }
        else
        {
            PlayerPrefs.SetInt("login", 0);
        }
    }
    /// <summary>
    /// Also called directly after a load that found differing local progress.
    /// </summary>
    public void ActionNewGameSaveRequest()
    {
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }
    IEnumerator MakeScreenshotAndSaveGameData()
    {
        // ReadPixels reads the current frame buffer, which holds the full rendered frame only
        // after the end of the frame.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();
        // Played time is fixed at 10 and the name is empty; the progress itself travels in the
        // description taken from "ChapterComplete", while the data field gets a random number from
        // 1 to 9999.
        long TotalPlayedTime = 10;
        string currentSaveName = string.Empty;

        string description = PlayerPrefs.GetString("ChapterComplete");
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(currentSaveName, description, Screenshot, "some save data" + UnityEngine.Random.Range(1, 10000).ToString(), TotalPlayedTime);
        Destroy(Screenshot);
    }
    /// <summary>
    /// Copies the description stored in the cloud back into "ChapterComplete" so local and cloud
    /// text match.
    /// </summary>
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        if (result.IsSucceeded)
        {
            PlayerPrefs.SetString("ChapterComplete", result.Snapshot.meta.Description);
        }
    }
    public void LoadSavedGames()
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();

    }
    /// <summary>
    /// Only the first listed save is offered; on failure or an empty list nothing happens. The
    /// title is appended to the question without a space.
    /// </summary>
    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
        if (res.IsSucceeded)
        {
            if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
            {
                GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
                dialog = AndroidDialog.Create("Load Progress", "Would you like to load your saved progress?" + meta.Title);
                dialog.ActionComplete += OnSpanshotLoadDialogComplete;
            }
        }
    }

    /// <summary>
    /// The list is read again when the answer arrives and the save is fetched by its title.
    /// </summary>
    void OnSpanshotLoadDialogComplete(AndroidDialogResult res)
    {
        dialog.ActionComplete -= OnSpanshotLoadDialogComplete;
        if (res == AndroidDialogResult.YES)
        {
            GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
        }
    }

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        if (result.IsSucceeded)
        {
            if (result.Snapshot.meta.Description != null)
            {
                PlayerPrefs.SetString("ChapterComplete", result.Snapshot.meta.Description);


                // The description holds the serialized SavedData; DeSerialize is called on the
                // existing instance, so saveData must not be null here.
                MenuInstantiator.saveData = (SavedData)MenuInstantiator.saveData.DeSerialize(PlayerPrefs.GetString("ChapterComplete"));
                bool change = false;
                // With MultipleDevice set, local prefs are not overwritten; a save is requested
                // once if any locally completed level's index differs from the chapter's recorded
                // count.
                if (PlayerPrefs.GetInt("MultipleDevice") == 1)
                {
                    for (int i = 0; i < MenuInstantiator.chapterData.Length; i++)
                    {
                        // Example: chapterData[0] is 3, levels 0 and 1 passed locally and the
                        // cloud records 1; at j = 0 the index 0 differs from 1, so change is set.
                        for (int j = 0; j < MenuInstantiator.chapterData[i]; j++)
                        {
                            if (PlayerPrefs.GetInt("ChapterLevelSucess" + i + j) == 1 && MenuInstantiator.saveData.chapterClass[i].chapterLevels != j)
                            {
                                change = true;
                            }
                        }
                    }
                    // One upload of this device's progress: Gamesave rebuilds "ChapterComplete" from the local levels.
                    if (change)
                    {
                        MenuInstantiator.Gamesave();
                        ActionNewGameSaveRequest();
                    }
                }
                else
                {
                    // Cloud progress is written into local prefs. chapterLevels 2 marks levels 0,
                    // 1, 2 as passed and unlocks 1, 2, 3. chapterClass needs at least
                    // chapterData.Length entries.
                    for (int i = 0; i < MenuInstantiator.chapterData.Length; ++i)
                    {
                        if (MenuInstantiator.saveData.chapterClass[i].chapterLevels >= 0)
                        {
                            for (int j = 0; j <= MenuInstantiator.saveData.chapterClass[i].chapterLevels; ++j)
                            {
                                PlayerPrefs.SetInt("ChapterLevelUnlock" + i + (j + 1), 1);
                                PlayerPrefs.SetInt("ChapterLevelSucess" + i + j, 1);
                            }
                        }
                        else
                        {
                            // No level of this chapter passed (-1), so this unlocks level 0 only.
                            PlayerPrefs.SetInt("ChapterLevelUnlock" + i + 0, 1);

                        }
                    }
                }
                if (PlayerPrefs.GetInt("loadGame") == 0)
                {
                    PlayerPrefs.SetInt("loadGame", 1);
                }
            }
            else
            {
                

                // Reached when the snapshot has no description; an install with gameversion up to
                // 28 then calls Gamesave.
                if (PlayerPrefs.GetInt("gameversion") <= 28)
                {
                    MenuInstantiator.Gamesave();
                    PlayerPrefs.SetInt("gameversion", 29);
                }
            }




            PlayerPrefs.SetInt("MultipleDevice", MenuInstantiator.saveData.multiple);


        }
    }
}
