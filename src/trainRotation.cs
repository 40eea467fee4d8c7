using UnityEngine;

/// <summary>
/// Spins a showcase train at 40 degrees per second.
/// </summary>
public class trainRotation : MonoBehaviour {

	public int type;
	private float speed;

	// Use this for initialization
	void Start () {
		speed = 40.0f;
		}
	
	// Update is called once per frame
	void Update () {
		// Type 1 turns around local up; any other value turns around local right. deltaTime keeps
		// the speed independent of frame rate.
		if (type == 1)
						transform.Rotate (Vector3.up * speed * Time.deltaTime);
				else
						transform.Rotate (Vector3.right * speed * Time.deltaTime);
		}
}
