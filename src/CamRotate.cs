/*
 * Rotates this camera with a one-finger drag. Horizontal movement changes yaw and vertical
 * movement changes pitch. Pitch is always clamped. In camera view 0, yaw is also limited to a
 * window around the campos0 anchor of the train.
 */
using UnityEngine;

public class CamRotate : MonoBehaviour
{
	public static CameraControls cameraControl;

	public float xSpeed = 80f;

	public float ySpeed = 40f;

	public float yMinLimit;

	public float yMaxLimit;

	public float xMinLimit;

	public float xMaxLimit;

	private Touch touch;

	private float x;

	private float y;

	private void Awake()
	{
	}

	private void Update()
	{
		if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.mousePosition.x < Screen.width / 1.2f)
		{
			touch = Input.GetTouch(0);
			x += touch.deltaPosition.x * xSpeed * 0.5f * Time.fixedDeltaTime;
			y -= touch.deltaPosition.y * ySpeed * 0.5f * Time.fixedDeltaTime;
		}
		if (Game.inputController.cameracontrols.CamCount == 0)
		{
			// In camera 0 the yaw limits follow campos0's yaw: 15 degrees below it and 20 above, the
			// upper bound that CameraControls gives view 0.
			xMinLimit = Game.inputController.cameracontrols.train_player.transform.GetChild(0).gameObject.transform.FindChild("campos0").transform.localEulerAngles.y - 15f;
			xMaxLimit = Game.inputController.cameracontrols.train_player.transform.GetChild(0).gameObject.transform.FindChild("campos0").transform.localEulerAngles.y + 20f;
			x = ClampAngle(x, xMinLimit, xMaxLimit);
			y = ClampAngle(y, yMinLimit, yMaxLimit);
		}
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		Quaternion localRotation = Quaternion.Euler(y, x, 0f);
		transform.localRotation = localRotation;
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		// Wraps at most once by 360 degrees before clamping, so 370 becomes 10.
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
}
