using UnityEngine;

public class SpeedLimitController : MonoBehaviour {

    /// <summary>
    /// Two limit slots.
    /// </summary>
    public int[] speedlimit = new int[2];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
