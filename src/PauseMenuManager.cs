using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The pause button and pause menu of the driving screen. Pausing stops game time
/// (Time.timeScale 0) and shows pauseMenu; Resume, Restart (the same route from the start), Exit
/// (back to the menu scene) and Screenshot (CameraToGallery) are its buttons. Escape toggles it.
/// Also holds the HUD groups other scripts show and hide.
/// </summary>
public class PauseMenuManager : MonoBehaviour {

    public Button camera_btn;
    public Button pause_btn;
    public GameObject gamemenu_Component;
    public GameObject accel_percentage;
    public GameObject Hud_Component;
    public GameObject no_path_message;
    public GameObject pauseMenu;
    public Button resume_btn;
    public Button restart_btn;
    public Button exit_btn;
    public Button screenshot_btn;
    public bool isPaused;

    public void Init()
    {
        isPaused = false;
        if (pauseMenu != null)
            pauseMenu.SetActive(false);
        pause_btn.onClick.AddListener(() => { PauseBtn(true); });
        if (resume_btn != null)
            resume_btn.onClick.AddListener(() => { PauseBtn(false); });
        if (restart_btn != null)
            restart_btn.onClick.AddListener(() => { RestartBtn(); });
        if (exit_btn != null)
            exit_btn.onClick.AddListener(() => { ExitBtn(); });
        if (screenshot_btn != null)
            screenshot_btn.onClick.AddListener(() => { ScreenshotBtn(); });
    }

    public void MyUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            PauseBtn(!isPaused);
    }

    public void PauseBtn(bool pause)
    {
        isPaused = pause;
        Time.timeScale = pause ? 0f : 1f;
        if (pauseMenu != null)
            pauseMenu.SetActive(pause);
    }

    /// <summary>
    /// The picture is taken without the menu; CameraToGallery's cancel resumes the drive.
    /// </summary>
    public void ScreenshotBtn()
    {
        if (pauseMenu != null)
            pauseMenu.SetActive(false);
        Game.inputController.screenShot.MakeScreenShot();
    }

    public void RestartBtn()
    {
        PauseBtn(false);
        Game.reLoadScene = false;
        // The menu's loading screen was moved into this scene; it is kept for the new one.
        if (Game.loadingScreenMenu != null)
        {
            Game.loadingScreenMenu.transform.parent = null;
            DontDestroyOnLoad(Game.loadingScreenMenu);
            Game.loadingScreenMenu.SetActive(true);
        }
        SceneManager.LoadScene(Game.gameData.tier == 0 ? "TrackSet0" : "TrackSet_Server");
    }

    public void ExitBtn()
    {
        PauseBtn(false);
        Game.loadingScreenGame.SetActive(true);
        Destroy(Game.loadingScreenMenu);
        Application.LoadLevel(0);
    }
}
