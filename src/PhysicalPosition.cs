using UnityEngine;

/// <summary>
/// Keeps an engine or coach model on its two walking points: reference[0] is the front point,
/// reference[1] the rear one. The model stands at the front point, facing away from the rear,
/// until a crash turns the points' walkers off and leaves the model to its rigidbody.
/// </summary>
public class PhysicalPosition : MonoBehaviour {

    public GameObject[] reference = new GameObject[2];

    void LateUpdate()
    {
        if (reference.Length < 2 || reference[0] == null || reference[1] == null || !reference[0].GetComponent<SplineWalkerDistance>().enabled)
            return;
        Vector3 front = reference[0].transform.position;
        Vector3 heading = front - reference[1].transform.position;
        transform.position = front;
        if (heading.sqrMagnitude > 0.0001f)
            transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
    }
}
