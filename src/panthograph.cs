using UnityEngine;

public class panthograph : MonoBehaviour {
    public GameObject panthograph1;
    public GameObject panthograph2;
    void Start() {
        // Both children must exist under these exact names. A missing one makes Start throw, and
        // Update throws every frame after.
        panthograph1 = transform.FindChild("pantograph-01").gameObject;
        panthograph2 = transform.FindChild("pantograph-02").gameObject;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // At 0.1 × 30 = 3 degrees a second, a raise from 0 to 90 takes about 30 seconds. The
        // second pantograph climbs 0.03 units and turns 30 degrees a second over the same time.
        if (panthograph1.transform.eulerAngles.x < 90)
        {
            Debug.Log("" + panthograph1.transform.eulerAngles.x);
            // The steps are those of a frame at the game's 30 frames a second, scaled by the
            // frame's time so the raise takes as long at any frame rate.
            panthograph1.transform.eulerAngles = new Vector3(panthograph1.transform.eulerAngles.x + 0.1f * Time.deltaTime * 30, panthograph1.transform.eulerAngles.y, panthograph1.transform.eulerAngles.z);
            panthograph2.transform.localPosition = new Vector3(panthograph2.transform.localPosition.x, panthograph2.transform.localPosition.y + 0.001f * Time.deltaTime * 30, panthograph2.transform.localPosition.z);
            panthograph2.transform.eulerAngles = new Vector3(panthograph2.transform.eulerAngles.x + Time.deltaTime * 30, panthograph2.transform.eulerAngles.y , panthograph2.transform.eulerAngles.z);
        }	
	}
}
