// Stand-in for Curvy splines CurvySplineBase, CurvySpline and CurvySplineSegment: a polyline through the "CPnnn" control points in name order.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CurvySplineBase : MonoBehaviour
{
}

public class CurvySpline : CurvySplineBase
{
    internal class Shape
    {
        public List<CurvySplineSegment> points = new List<CurvySplineSegment>();
        public List<Vector3> pos = new List<Vector3>();
        public List<float> dist = new List<float>(); // distance of each control point from the start
    }

    // Kept by object identity, so a copy made by Instantiate never shares the original's shape.
    static readonly ConditionalWeakTable<CurvySpline, Shape> shapes = new ConditionalWeakTable<CurvySpline, Shape>();

    internal Shape Data
    {
        get
        {
            Shape s;
            if (!shapes.TryGetValue(this, out s)) { Refresh(); shapes.TryGetValue(this, out s); }
            return s;
        }
    }

    public float Length
    {
        get { List<float> d = Data.dist; return d.Count == 0 ? 0f : d[d.Count - 1]; }
    }

    // Re-reads the control points (children with CurvySplineSegment) and their world positions.
    public void Refresh()
    {
        Shape s = new Shape();
        for (int i = 0; i < transform.childCount; i++)
        {
            CurvySplineSegment cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
            if (cp != null) s.points.Add(cp);
        }
        s.points.Sort((a, b) =>
        {
            string x = a.gameObject.name, y = b.gameObject.name;
            return x.Length != y.Length ? x.Length.CompareTo(y.Length) : string.CompareOrdinal(x, y);
        });
        float d = 0f;
        foreach (CurvySplineSegment cp in s.points)
        {
            Vector3 p = cp.transform.position;
            if (s.pos.Count > 0) d += Vector3.Distance(s.pos[s.pos.Count - 1], p);
            s.pos.Add(p);
            s.dist.Add(d);
        }
        shapes.AddOrUpdate(this, s);
    }

    public void RefreshImmediately()
    {
        Refresh();
    }

    // Follows control points that moved or were added.
    void Update()
    {
        Refresh();
    }

    // Index of the first point of the piece holding this distance (0 .. count-2).
    static int PieceAt(Shape s, float distance)
    {
        int i = s.dist.BinarySearch(distance);
        if (i < 0) i = ~i - 1;
        return Mathf.Clamp(i, 0, s.dist.Count - 2);
    }

    public Vector3 GetPositionAt(float distance)
    {
        Shape s = Data;
        if (s.pos.Count == 0) return transform.position;
        if (s.pos.Count == 1) return s.pos[0];
        distance = Mathf.Clamp(distance, 0f, Length);
        int i = PieceAt(s, distance);
        float piece = s.dist[i + 1] - s.dist[i];
        return Vector3.Lerp(s.pos[i], s.pos[i + 1], piece > 0f ? (distance - s.dist[i]) / piece : 0f);
    }

    // Unit direction of travel (towards higher distance) at this distance.
    public Vector3 GetTangentAt(float distance)
    {
        Shape s = Data;
        if (s.pos.Count < 2) return transform.forward;
        int i = PieceAt(s, Mathf.Clamp(distance, 0f, Length));
        Vector3 t = s.pos[i + 1] - s.pos[i];
        return t.sqrMagnitude > 0f ? t.normalized : transform.forward;
    }
}

public class CurvySplineSegment : MonoBehaviour
{
    // Length of the piece from this control point to the next (0 for the last).
    public float Length
    {
        get
        {
            CurvySpline.Shape s = Shape(out int i);
            return i < 0 || i + 1 >= s.dist.Count ? 0f : s.dist[i + 1] - s.dist[i];
        }
    }

    // Distance of this control point from the spline's start.
    public float Distance
    {
        get
        {
            CurvySpline.Shape s = Shape(out int i);
            return i < 0 ? 0f : s.dist[i];
        }
    }

    CurvySpline.Shape Shape(out int index)
    {
        CurvySpline spline = transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null;
        CurvySpline.Shape s = spline != null ? spline.Data : new CurvySpline.Shape();
        index = s.points.FindIndex(p => ReferenceEquals(p, this));
        return s;
    }
}
