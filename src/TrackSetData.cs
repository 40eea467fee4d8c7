using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the IDs of the stations in a track set.
/// </summary>
public class TrackSetData : MonoBehaviour {

    public List<int> stationIDs = new List<int>();

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
