/*
 * Captures the rendered screen into a texture and shows it in a preview panel with save, share and
 * cancel buttons. Init hides the panel and wires each button to its handler. MakeScreenShot starts
 * the TakeSnapshot coroutine, which reads the frame into the shared texture field, lays out the
 * preview around its size and shows the panel. Save and share both read that texture field, and
 * CancelButtons hides the panel again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraToGallery : MonoBehaviour

{
	public Vector3 size = new Vector3(100f, 10f, 100f);

	public Texture2D screenshot;

	public Texture2D snapshot;

	public Texture2D texture;

	public Texture2D heightmap;

	public Button save;

	public Button socailShare;

    public Button CancelButton;

    public Image screenShot;

    public Image screenshotParent;

    public Image falshscreen;

    public Image gameIcon;

    public Image bgScreenShot;

    public GameObject commonButton;

    public GameObject ButtonParent;

    public GameObject title;

    public GameObject parent;

    public AudioSource cameraClick;

	public Renderer display;

	public bool grab;

	private void Start()
	{
	}

	private void Update()
	{
    
	}


  /// <summary>
  /// Hides the preview pieces and rewires the buttons; listeners are cleared first so calling Init
  /// again does not stack handlers that would run twice per click.
  /// </summary>
  public void Init()
  {
      // Integer division puts the icon one eighth of the screen width from its anchor on both
      // axes, for example (135, 135) on a screen 1080 wide.
      gameIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width / 8, Screen.width / 8);

      ButtonParent.gameObject.SetActive(false);

      screenshotParent.gameObject.SetActive(false);

      gameIcon.gameObject.SetActive(false);

      bgScreenShot.gameObject.SetActive(false);

      save.onClick.RemoveAllListeners();

      CancelButton.onClick.RemoveAllListeners();

      socailShare.onClick.RemoveAllListeners();

          save.onClick.AddListener(delegate
              {
                  ScreenShoptAutoSave();
              });

          CancelButton.onClick.AddListener(delegate
              {
                  CancelButtons();
              });

          socailShare.onClick.AddListener(delegate
              {
                  Share();
              });

  }



	public IEnumerator TakeSnapshot(int width, int height)
	{
      
      // ReadPixels copies from the current render target, so waiting for the end of the frame lets
      // the whole frame be drawn before it is read.
      yield return new WaitForEndOfFrame();
      // The previous capture and its sprite are let go first, so each shot does not keep the last.
      if (screenShot.sprite != null && screenShot.sprite.texture == this.texture)
      {
          Destroy(screenShot.sprite);
          Destroy(this.texture);
      }
      // RGB24 drops alpha and the final true requests mipmaps; Apply then uploads the read pixels.
      this.texture = new Texture2D(width, height, TextureFormat.RGB24, true);
		this.texture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		this.texture.Apply();
      
      Game.inputController.screenShot.gameIcon.gameObject.SetActive(false);

      screenshotParent.GetComponent<RectTransform>().sizeDelta = new Vector2(texture.width, texture.height);

      screenshotParent.GetComponent<RectTransform>().localScale = new Vector2(0.8734972f, 0.8734972f);

      screenShot.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0, 0), 100);

      screenShot.GetComponent<Image>().GetComponent<RectTransform>().sizeDelta =new Vector2(texture.width, texture.height);

      screenShot.GetComponent<Image>().GetComponent<RectTransform>().localScale = new Vector2(0.98f, 0.98f);
      
      screenShot.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

      ButtonParent.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

      // Button, title and cancel offsets scale with the capture size; a 1920x1080 capture puts
      // commonButton at about (873, -491) and the title at about 541 high.
      commonButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(texture.width/2.2f, -(texture.height/2.2f), 0);

      title.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (texture.height / 2.2f)+50f, 0);

      CancelButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(texture.width / 2.2f+30f, texture.height / 2.4f, 0);

      // Shrinks the whole panel on dense screens: at 480 dpi the scale is 320/480, about 0.67,
      // while 320 dpi or less keeps 1.
      float Size = 1f;
      if (Screen.dpi > 320)
      {
          Size = 320f / Screen.dpi;
      }
      parent.transform.localScale = new Vector3(Size, Size, Size);

      save.gameObject.SetActive(true);

      CancelButton.gameObject.SetActive(true);

      socailShare.gameObject.SetActive(true);

      screenshotParent.gameObject.SetActive(true);

      bgScreenShot.gameObject.SetActive(true);

      ButtonParent.SetActive(true);
  }

  /// <summary>
  /// Hiding the save button marks the image as saved, which Share checks so it does not save the
  /// same capture again.
  /// </summary>
  public void ScreenShoptAutoSave()
  {
      SA.Common.Pattern.Singleton<UM_Camera>.Instance.SaveImageToGalalry(texture);

      save.gameObject.SetActive(false);
     
  }
  public void MakeScreenShot()
  {
      StartCoroutine(TakeSnapshot(Screen.width, Screen.height));
      // This runs straight away, before the coroutine's capture, which waits for the end of the
      // frame.
      if (PlayerPrefs.GetInt("showAd") == 1) UIManager.adObject.bannerHide();
  }

  public void Share()
  {

      if (Game.gamemode == GameMode.express_mode)
      {
          UM_ShareUtility.ShareMedia("Share", "Driving " + Game.gameData.expressName + " Express in #IndianTrainSimulator for Android.", texture);
      }
      else
      {
          UM_ShareUtility.ShareMedia("Share", "Driving " + Game.gameData.engineName + " in #IndianTrainSimulator for Android.", texture);
      }
      socailShare.gameObject.SetActive(false);

      if (save.gameObject.activeInHierarchy)
      {
          ScreenShoptAutoSave();
      }
     
  }

  public void CancelButtons()
  {
      // Only hides the panel; the captured texture stays alive until the next TakeSnapshot
      // destroys it.
      Game.inputController.pauseMenuManager.PauseBtn(false);
      ButtonParent.SetActive(false);

      screenshotParent.gameObject.SetActive(false);

      bgScreenShot.gameObject.SetActive(false);
  }

}
