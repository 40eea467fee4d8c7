using UnityEngine;

/// <summary>
/// Orbits the camera around Target at Distance. A single moving finger turns it; the yaw stays in
/// xMinLimit..xMaxLimit and the pitch in yMinLimit..yMaxLimit.
/// </summary>
public class MouseOrbit : MonoBehaviour {

    [System.NonSerialized]
    public Transform Target;
    public float Distance = 10f;
    public float xSpeed = 80f;
    public float ySpeed = 40f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float xMinLimit = -360f;
    public float xMaxLimit = 360f;

    private float x;
    private float y;

    void OnEnable()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x > 180f ? angles.x - 360f : angles.x;
    }

    void LateUpdate()
    {
        if (!Target)
            return;
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            x += Input.GetTouch(0).deltaPosition.x * xSpeed * 0.02f;
            y -= Input.GetTouch(0).deltaPosition.y * ySpeed * 0.02f;
        }
        x = CamRotate.ClampAngle(x, xMinLimit, xMaxLimit);
        y = CamRotate.ClampAngle(y, yMinLimit, yMaxLimit);
        Quaternion rotation = Quaternion.Euler(y, x, 0f);
        transform.rotation = rotation;
        transform.position = rotation * new Vector3(0f, 0f, -Distance) + Target.position;
    }
}
