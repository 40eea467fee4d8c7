/*
 * Keeps the object above the camera clone's x and z at a fixed height of 95.
 */
using UnityEngine;

public class SkyboxApplying : MonoBehaviour {
	private GameObject mycam;

	void Start () {

		// Looked up once by exact name, and Update needs it found.
		mycam = GameObject.Find ("Main Camera(Clone)");
	}

	void Update () {
		transform.position = new Vector3(mycam.transform.position.x,95,mycam.transform.position.z);
	}
}
