using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Store screen (MenuList slots 5 and 13, with AssetInstaller and DownloadList). Lists the assets
/// of AllAssetManager.Infos by category; a row opens AssetInstaller's details. The layout objects
/// are placed by UIManager; back returns from the details to the list, and from the list to the
/// screen that opened the store.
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
    /// <summary>
    /// Row of one asset: Button with "Model_Name", "Asset_Size", "Category_Name", "Model_Status".
    /// </summary>
    public GameObject sampleButton;
    /// <summary>
    /// Category button with child "Text".
    /// </summary>
    public GameObject sampleCategory;
    private AssetBundleType category;
    private List<GameObject> btns = new List<GameObject>();
    private MenuType returnMenu;
    private bool detailsFromList;

    public void DrawScreen()
    {
        returnMenu = MenuITS.uiManager.previousMenu;
        detailsFromList = false;
        gameObject.SetActive(true);
        title.SetActive(true);
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => BackButton());
        ShowList(category);
    }

    /// <summary>
    /// One button per asset type found in the infos, and the rows of the chosen type.
    /// </summary>
    public void ShowList(AssetBundleType type)
    {
        category = type;
        ClearList();
        Store_Parent.SetActive(true);
        List<AssetBundleType> types = new List<AssetBundleType>();
        List<AssetBundleClass> assets = new List<AssetBundleClass>();
        foreach (GameObject info in MenuITS.allAssetManager.Infos)
        {
            if (info == null)
                continue;
            foreach (AssetBundleClass abc in info.GetComponentsInChildren<AssetBundleClass>(true))
            {
                if (!types.Contains(abc.assetType))
                    types.Add(abc.assetType);
                if (abc.assetType == type)
                    assets.Add(abc);
            }
        }
        types.Sort();
        foreach (AssetBundleType t in types)
        {
            GameObject btn = Instantiate<GameObject>(sampleCategory);
            btn.name = t.ToString().ToUpper();
            btn.transform.FindChild("Text").GetComponent<Text>().text = btn.name;
            btn.transform.SetParent(categoriesParent.transform, false);
            AssetBundleType k = t;
            btn.GetComponent<Button>().onClick.AddListener(() => ShowList(k));
            btns.Add(btn);
        }
        categoryText.GetComponent<Text>().text = type.ToString().ToUpper();
        for (int i = 0; i < assets.Count; i++)
        {
            AssetBundleClass abc = assets[i];
            MenuITS.uiManager.AssetInstaller.AssetClass(abc);
            GameObject row = Instantiate<GameObject>(sampleButton);
            row.name = abc.asset_name;
            row.transform.FindChild("Model_Name").GetComponent<Text>().text = MenuITS.uiManager.AssetInstaller.AssetName;
            row.transform.FindChild("Asset_Size").GetComponent<Text>().text = abc.file_size + " MB";
            row.transform.FindChild("Category_Name").GetComponent<Text>().text = abc.assetType.ToString().ToUpper();
            bool local = MenuITS.assetBundleDownload.checkIfLocal(abc);
            row.transform.FindChild("Model_Status").GetComponent<Text>().text = !local ? "FREE" : PlayerPrefs.GetInt("AssetState" + abc.id) == 1 ? "UPDATE" : "INSTALLED";
            row.transform.SetParent(buttonCategoryParent.transform, false);
            int index = i;
            row.GetComponent<Button>().onClick.AddListener(() =>
            {
                detailsFromList = true;
                MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen(index, MenuITS.assetBundleDownload.checkIfLocal(abc), abc);
            });
            btns.Add(row);
        }
    }

    void ClearList()
    {
        for (int i = 0; i < btns.Count; i++)
            Destroy(btns[i]);
        btns.Clear();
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
        MenuITS.uiManager.AssetInstaller.AssetDetails.SetActive(false);
        if (detailsFromList)
        {
            detailsFromList = false;
            MenuITS.uiManager.currentMenu = MenuType.DownloadManager;
            ShowList(category);
            return;
        }
        ClearScreen();
        ClearList();
        title.SetActive(false);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
        MenuITS.uiManager.DrawMenu(returnMenu);
    }
}
