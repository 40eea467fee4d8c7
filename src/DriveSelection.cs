/*
 * Offers two choices, each of which clears the screen and opens another menu: the first button
 * opens the Express menu and the second the engine selection menu. The top bar back button or
 * Escape returns to the main menu. DrawScreen calls Init to wire the top bar and both buttons
 * before showing the screen, and ClearScreen removes those listeners again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriveSelection : MonoBehaviour
{
	
    public TopBar topBar;
	public Button[] btns = new Button[2];

	
	public void Init()
	{
        TopBarItems();
        for (int i = 0; i < 2; i++)
        {
            btns[i].onClick.RemoveAllListeners();
            // Each lambda captures its own copy, because the for loop variable is shared and would
            // read 2 by the time of a click.
            int iNew = i;
             btns[i].onClick.AddListener(() =>
             {
                ButtonClicked(iNew);
                 
             });
        }
	}

	public void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}
	}

	public void BackButton()
	{
        topBar.back.GetComponent<Button> ().onClick.RemoveAllListeners ();
        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.MainMenu);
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


    public void DrawScreen()
	{
		Init();
        gameObject.SetActive (true);
	}

	public void ClearScreen()
	{
        topBar.gameObject.SetActive(false);
        gameObject.SetActive (false);
		for (int i = 0; i < 2; i++) 
		{
			btns[i].onClick.RemoveAllListeners ();
		}
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
    }

	public void ButtonClicked(int index)
	{
        switch (index)
        {
            case 0:
                ClearScreen();
                MenuITS.uiManager.DrawMenu(MenuType.Express);
                break;
            case 1:
                ClearScreen();
                MenuITS.uiManager.DrawMenu(MenuType.EngineSelectionMenu);
                break;
            default:
                break;
        }
	}
}
