/*
 * After a one-second wait, refills the shared TrackManager's track list with the TrackType of each
 * direct child of the "main Splines" object, in child order.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Static, and null until Start finishes, so platforms poll until it is set before registering.
    /// </summary>
    public static TrackManager trackManager;
    public GameObject mainspline;
	// Use this for initialization
    IEnumerator Start()
    {
		yield return new WaitForSeconds (1);
		trackManager = GameObject.Find ("TrackManager").GetComponent<TrackManager> ();
        trackManager.tracks.Clear();
		mainspline = GameObject.Find ("main Splines");
        for (int i=mainspline.transform.childCount, j=0; j<i; j++)
        {
            trackManager.tracks.Add(mainspline.transform.GetChild(j).GetComponent<TrackType>());

        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
