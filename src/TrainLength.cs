using UnityEngine;

/// <summary>
/// Per-model train values; wheel_pos1, wheel_pos2 and offset are overwritten from length when the
/// train is generated.
/// </summary>
public class TrainLength : MonoBehaviour {

    //this script is used for important values of a train

    public float length;
    /// <summary>
    /// Category number of the coach model.
    /// </summary>
    public int category;
	public float wheel_pos1;
	public float wheel_pos2;
	public float offset;
    /// <summary>
    /// Copied onto the compartment point as its coach type when coach models are present.
    /// </summary>
    public  CoachModel CoachType;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
