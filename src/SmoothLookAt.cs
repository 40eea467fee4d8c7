using UnityEngine;
 
public class SmoothLookAt : MonoBehaviour {
     
    public Transform target;
    private float damping = 6.0f;
    private bool smooth = true;
     
    // Late update is called once per frame
    void LateUpdate() {
        if(target) {
            if(smooth)
            {
                // Look at and dampen the rotation
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // At 60 fps, 6 × 1/60 closes a tenth of the remaining turn each frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                // Just lookat
                transform.LookAt(target);
            }
        }
    }
 
    /// <summary>
    /// Physics must not turn the body against the rotation set in LateUpdate.
    /// </summary>
    void Start() {
        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }
}
