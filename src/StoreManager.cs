using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store screen (MenuList slot 5, with AssetInstaller). The layout objects are placed by
/// UIManager; back returns to the screen that opened the store.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public GameObject title;
    public GameObject Store_Parent;
    public GameObject Subcategories_optionpage;
    public GameObject buttonCategoryList;
    public GameObject buttonCategoryParent;
    public GameObject categoriesParent;
    public GameObject categoryText;
    public GameObject topsellingparent;
    public TopBar topBar;
    private MenuType returnMenu;

    public void DrawScreen()
    {
        returnMenu = MenuITS.uiManager.previousMenu;
        gameObject.SetActive(true);
        title.SetActive(true);
        Store_Parent.SetActive(true);
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => BackButton());
    }

    /// <summary>
    /// Hides the store list; the object stays active for the asset installer on it.
    /// </summary>
    public void ClearScreen()
    {
        Store_Parent.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }

    /// <summary>
    /// Does nothing while a download runs.
    /// </summary>
    public void BackButton()
    {
        if (AssetInstaller.downloadstate == AssetDownloadState.Downloading)
            return;
        ClearScreen();
        title.SetActive(false);
        MenuITS.uiManager.AssetInstaller.AssetDetails.SetActive(false);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
        MenuITS.uiManager.DrawMenu(returnMenu);
    }
}
