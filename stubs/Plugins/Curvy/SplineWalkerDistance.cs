// Stand-in for Curvy splines SplineWalkerDistance: moves its object along a spline by distance at Speed units per second.
using UnityEngine;

public class SplineWalkerDistance : MonoBehaviour
{
    public CurvySpline Spline;
    public bool SetOrientation = true;
    public float InitialDistance;
    public float Speed;

    float distance;

    public float Distance
    {
        get { return distance; }
        set { distance = value; }
    }

    void Start()
    {
        InitPosAndRot();
    }

    void Update()
    {
        if (Spline == null) return;
        distance = Mathf.Clamp(distance + Speed * Time.deltaTime, 0f, Spline.Length);
        Place();
    }

    // Puts the object at InitialDistance.
    public void InitPosAndRot()
    {
        distance = InitialDistance;
        if (Spline != null) Place();
    }

    void Place()
    {
        transform.position = Spline.GetPositionAt(distance);
        if (SetOrientation) transform.rotation = Quaternion.LookRotation(Spline.GetTangentAt(distance), Vector3.up);
    }
}
