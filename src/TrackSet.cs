using UnityEngine;

/// <summary>
/// Holds the terrain objects and the sector and station indices of one track layout.
/// </summary>
public class TrackSet : MonoBehaviour {

    public GameObject[] high_terrains;
    public int[] sectors;
    public int[] stations;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
