/*
 * Reshapes one spline from another. setObjects moves each control point of resultSpline to the
 * child at the same index in sourceSpline, then shifts it sideways by ofset. setHeight sets the
 * heights of resultSpline's points: flat at minHeight before startPoint, rising in steps up to
 * endPoint, and flat at maxHeight after it. Both run as coroutines. Points are paired by child
 * index, so sourceSpline needs at least as many children as resultSpline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplineItemPlacement : MonoBehaviour {


    public CurvySpline sourceSpline;
    public CurvySpline resultSpline;
    public float minHeight;
    public float maxHeight;
    public int startPoint;
    public int endPoint;
    /// <summary>
    /// World-space distance each result point is pushed along the helper walker's right axis; a
    /// negative value pushes it to the other side.
    /// </summary>
    public float ofset=5f;


    public void setHeight()
    {
        StartCoroutine(setHeightThread());
    }

    public void setObjects()
    {
        StartCoroutine(setObjectsThread());
    }

    IEnumerator setHeightThread()
    {

        // The height step is spread over all children. Example: min 0, max 10 and 20 children give
        // 0.5, so the child at startPoint+4 gets height 2.
        float perHeight = (maxHeight - minHeight) / resultSpline.transform.childCount;


        Debug.Log("perHeight: " + perHeight);


        for (int a = 0; a < startPoint; a++)
        {

            GameObject point = resultSpline.transform.GetChild(a).gameObject;
            point.transform.localPosition = new Vector3(point.transform.localPosition.x, minHeight, point.transform.localPosition.z);
        }


        for (int a = startPoint; a < endPoint; a++)
        {

            GameObject point = resultSpline.transform.GetChild(a).gameObject;
            point.transform.localPosition = new Vector3(point.transform.localPosition.x, minHeight + (perHeight * (a - startPoint)), point.transform.localPosition.z);
        }

        for (int a = endPoint; a < resultSpline.transform.childCount; a++)
        {

            GameObject point = resultSpline.transform.GetChild(a).gameObject;
            point.transform.localPosition = new Vector3(point.transform.localPosition.x, maxHeight, point.transform.localPosition.z);
        }

        // Every point is set before the first yield, so the heights change during the setHeight
        // call itself.
        yield return null;

    }

    IEnumerator setObjectsThread()
    {
       
        
        GameObject temp   = new GameObject("temp");
        SplineWalkerDistance tempSwd =  temp.AddComponent<SplineWalkerDistance>();
    
        tempSwd.Spline = sourceSpline;
        tempSwd.SetOrientation = true;
        // Waits one frame after adding the walker, before it is first used.
        yield return null;

        for (int a = 0; a < resultSpline.transform.childCount;a++ )
        {
          
            

            GameObject point = resultSpline.transform.GetChild(a).gameObject;
            CurvySplineSegment sourceSegment = sourceSpline.transform.GetChild(a).GetComponent<CurvySplineSegment>();
            tempSwd.InitialDistance = sourceSegment.Distance;
            
            
            tempSwd.InitPosAndRot();


            // The sideways direction is the temp object's right axis, as InitPosAndRot leaves it
            // at this segment's distance.
            point.transform.position = sourceSpline.transform.GetChild(a).transform.position + temp.transform.right * ofset;
            // On the last index the result spline is refreshed once and the helper object is
            // removed.
            if (a == resultSpline.transform.childCount - 1)
            {
                resultSpline.RefreshImmediately();
                DestroyImmediate(temp);
               
            }
        }

        Debug.Log("different Splines assigned");


    }



   


}
