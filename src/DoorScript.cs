/*
 * Swings a door about its local z axis. OpenDoor and CloseDoor stop any running swing and start a
 * coroutine that turns the door by speed degrees each frame toward an end angle, then sets that
 * angle exactly. clockwise picks the turning direction, and together with right it picks the end
 * angles. Right doors close to 180 and the others to 0. Clockwise right and anticlockwise left
 * doors open to 270, and the other two open to 90. Errors while starting a swing go to
 * FeatureManager.handleException.
 */
using UnityEngine;
using System.Collections;

public class DoorScript : MonoBehaviour {
    public bool clockwise;
    public bool right;
    public float speed;
    // Use this for initialization
    void Start () {
        // Sets speed to 2 degrees per frame at start, replacing any value set in the inspector.
        speed = 2f;
	}

    public void OpenDoor()
    {
        try
        {
            // A swing still running stops first, so open and close never turn the door both ways.
            StopAllCoroutines();
            StartCoroutine(OpenDoorRoutine());
        }
        catch (System.Exception e) { FeatureManager.handleException(e.StackTrace.ToString()); }
    }

    public void CloseDoor()
    {
        try
        {
            StopAllCoroutines();
            StartCoroutine(CloseDoorRoutine());
        }
        catch (System.Exception e) { FeatureManager.handleException(e.StackTrace.ToString()); }
    }
    /// <summary>
    /// Each branch reads the current z, so a swing cut short by CloseDoor or OpenDoor continues
    /// from wherever the door stopped.
    /// </summary>
    IEnumerator OpenDoorRoutine()
    {
        if(clockwise)
        {
            if (right)
            {
                while (transform.localEulerAngles.z < 270 - speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270);
            }
            else
            {
                // Loops stop once within one step of the end angle. With speed 2 from 0 toward 90,
                // z runs 0, 2, ... 88, then 88 < 88 fails and z is set to 90.
                while (transform.localEulerAngles.z < 90 - speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90);
            }
        }
        if(!clockwise)
        {
            if (right)
            {
                while (transform.localEulerAngles.z > 90 + speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90);
            }
            else
            {
                // localEulerAngles reads back between 0 and 360, so a closed door at 0 would fail
                // 0 > 272 at once; starting from 358 lets the decreasing turn run down to 270.
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 358);
                while (transform.localEulerAngles.z > 270 + speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270);
            }
        }
    }
    IEnumerator CloseDoorRoutine()
    {
        if (clockwise)
        {
            if (right)
            {
                // Closing a clockwise right door turns it back down from 270 toward 180.
                while (transform.localEulerAngles.z > 180 + speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180);
            }
            else
            {
                while (transform.localEulerAngles.z > 0 + speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
            }
        }
        if (!clockwise)
        {
            if (right)
            {
                while (transform.localEulerAngles.z < 180 - speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
                    yield return null;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180);
            }
            else
            {
                while (transform.localEulerAngles.z < 355 - speed)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
                    yield return null;
                }
                // Ends at 0, the same angle as 360. With speed 2 the loop stops between 353 and
                // 355, so this final set turns the rest of the way in one frame.
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
            }
        }
    }
}
