/*
 * Logs Mathf.RoundToInt results for positive and negative values, including halfway cases, at
 * start.
 */
using UnityEngine;

public class ROUND : MonoBehaviour {

	void Start () {
        Debug.Log(Mathf.RoundToInt(10.0f));
        Debug.Log(Mathf.RoundToInt(10.2f));
        Debug.Log(Mathf.RoundToInt(10.7f));
        // Halfway values round to the even integer: 10.5 gives 10, 11.5 gives 12.
        Debug.Log(Mathf.RoundToInt(10.5f));
        Debug.Log(Mathf.RoundToInt(11.5f));
        Debug.Log(Mathf.RoundToInt(-10.0f));
        Debug.Log(Mathf.RoundToInt(-10.2f));
        Debug.Log(Mathf.RoundToInt(-10.7f));
        Debug.Log(Mathf.RoundToInt(-10.5f));
        Debug.Log(Mathf.RoundToInt(-11.5f));
    }
	
	void Update () {
	
	}
}
