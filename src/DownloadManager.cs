using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the download tab and five option buttons; it has no behaviour of its own.
/// </summary>
public class DownloadManager : MonoBehaviour {



	public GameObject download_Tab;

	public Button[] DownloadManager_Option = new Button[5];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
