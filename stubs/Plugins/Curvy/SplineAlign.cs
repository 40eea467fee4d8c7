// Stand-in for Curvy splines SplineAlign: keeps its object on a spline at a fixed distance.
using UnityEngine;

public class SplineAlign : MonoBehaviour
{
    // Curvy types this as CurvySplineBase; the game assigns it straight to a CurvySpline (TrainManager), so it is a CurvySpline here.
    public CurvySpline Spline;
    public float Distance;

    void OnEnable()
    {
        Align();
    }

    void Update()
    {
        Align();
    }

    void Align()
    {
        if (Spline != null) transform.position = Spline.GetPositionAt(Distance);
    }
}
