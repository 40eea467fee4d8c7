/*
 * Turns mouse or touch drags on two on-screen levers into an accelerator value from 0 to 100 and a
 * brake value from 1 to 100, and rotates the lever models to match. Another script must call
 * MyUpdate every frame. A press that raycasts onto a lever's collider starts a drag. While the
 * button is held, the vertical offset from the press point is scaled and added to the value saved
 * at the last release. limitAccCounter then clamps the values and shaftMovement draws them.
 * autoShaftMovement draws values that code has set directly, and HideorShowAccelerator toggles the
 * whole driving HUD.
 */
using System;
using UnityEngine;

public class AccBrakeControls : MonoBehaviour
{
	public float accLeverFactor = 0.2f;

	public GameObject accelerationHandle;

	public GameObject brakeHandle;

	public GameObject accelerator;

	public GameObject brake;

	/// <summary>
	/// Scales brake drags the way accLeverFactor scales accelerator drags; it has no initial value
	/// here, so it comes from the inspector.
	/// </summary>
	public float brakingFactor;

	public float brakeFactor;

	public Camera Camera_HUD;

	public Ray r;

	public RaycastHit hitinfo;

	public GameObject accCollider;

	public GameObject brakeCollider;

	private Vector2 initPos = default(Vector2);

	private Vector2 binitPos = default(Vector2);

	private bool inputFlag = false;

	private bool binputFlag = false;

	public float accCounter = 0f;

	public float brakeCounter = 0f;

	private float oldAccCounter = 0f;

	private float oldBrakeCounter = 0f;

	public float accCounterTranslation = 0f;

	public float brakeCounterTranslation = 0f;

	/// <summary>
	/// Offsets of the current drags, recomputed each held frame from the fixed press positions, so
	/// they never accumulate across frames.
	/// </summary>
	private float diff = 0f;

	private float bdiff = 0f;

	public void Init()
	{
		accCounter = 0f;
		// Starts the brake at 1, its lowest clamped value, which maps to a 1 degree brake angle.
		brakeCounter = 1f;
	}

	public void MyUpdate()
	{
		try
		{
			if (Input.GetMouseButtonDown(0))
			{
				r = Camera_HUD.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(r, out hitinfo))
				{
					// The two checks are separate, so one press can start at most the drags whose
					// collider the ray actually hit.
					if (hitinfo.collider.gameObject == accCollider)
					{
						initPos = Input.mousePosition;
						inputFlag = true;
					}
					if (hitinfo.collider.gameObject == brakeCollider)
					{
						binitPos = Input.mousePosition;
						binputFlag = true;
					}
				}
			}
			if (Input.GetMouseButton(0))
			{
				if (inputFlag)
				{
					// Divides by screen width so the same physical drag gives a similar change on
					// any resolution. With accLeverFactor 0.2 on a 1080-pixel-wide screen,
					// dragging 540 pixels up adds 0.2 * 540 / 1080 = 0.1; dragging down subtracts.
					diff = accLeverFactor * (Input.mousePosition.y - initPos.y) / Screen.width;
					accCounter = oldAccCounter + diff;
				}
				if (binputFlag)
				{
					bdiff = brakingFactor * (Input.mousePosition.y - binitPos.y) / Screen.width;
					brakeCounter = oldBrakeCounter + bdiff;
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				// Saves the released values as the base for the next drag, so each drag continues
				// from where the last one ended.
				oldAccCounter = Mathf.Abs(accCounter);
				inputFlag = false;
				oldBrakeCounter = Mathf.Abs(brakeCounter);
				binputFlag = false;
			}
			// Clamping runs before drawing, so the levers never show a value outside the limits.
			limitAccCounter();
			shaftMovement();
		}
		catch (Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	private void limitAccCounter()
	{
		if (accCounter > 100f)
		{
			accCounter = 100f;
		}
		if (accCounter < 0f)
		{
			accCounter = 0f;
		}
		if (brakeCounter > 100f)
		{
			brakeCounter = 100f;
		}
		if (brakeCounter < 1f)
		{
			brakeCounter = 1f;
		}
	}

	public void shaftMovement()
	{
		accCounterTranslation = accCounter / 100f;
		// The lever and the percentage readout update only while an accelerator drag is active.
		if ((accCounter <= 100f || accCounter >= 0f) && inputFlag)
		{
			// Maps 0..1 to 90..0 degrees, so an accelerator value of 50 tilts the lever to 45
			// degrees and shows "50%".
			accelerator.transform.localEulerAngles = new Vector3(Remap(accCounterTranslation, 0f, 1f, 90f, 0f), 0f, 0f);
			if (Game.messagingSystem.alertText[6])
			{
				Game.messagingSystem.alertText[6].text = string.Empty + (int)Remap(accCounterTranslation, 0f, 1f, 0f, 100f) + "%";
			}
		}
		brakeCounterTranslation = brakeCounter / 100f;
		if ((brakeCounter <= 100f || brakeCounter >= 0f) && binputFlag)
		{
			// The brake angle is the value in degrees, from 1 to 100.
			brake.transform.localEulerAngles = new Vector3(Remap(brakeCounterTranslation, 0f, 1f, 0f, 100f), 0f, 0f);
		}
	}

	/// <summary>
	/// Same drawing as shaftMovement, but it runs without an active drag, so values set from code
	/// show on the levers and are where the next drag starts.
	/// </summary>
	public void autoShaftMovement()
	{
		try
		{
			// Copies the values into the drag bases so the next drag starts from them. Unlike
			// MyUpdate, it does not clamp first.
			oldAccCounter = accCounter;
			oldBrakeCounter = brakeCounter;
			accCounterTranslation = accCounter / 100f;
			if (accCounter <= 100f || accCounter >= 0f)
			{
				accelerator.transform.localEulerAngles = new Vector3(Remap(accCounterTranslation, 0f, 1f, 90f, 0f), 0f, 0f);
				if (Game.messagingSystem.alertText[6])
				{
					Game.messagingSystem.alertText[6].text = string.Empty + (int)Remap(accCounterTranslation, 0f, 1f, 0f, 100f) + "%";
				}
			}
			brakeCounterTranslation = brakeCounter / 100f;
			if (brakeCounter <= 100f || brakeCounter >= 0f)
			{
				brake.transform.localEulerAngles = new Vector3(Remap(brakeCounterTranslation, 0f, 1f, 0f, 100f), 0f, 0f);
			}
		}
		catch (Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	public void HideorShowAccelerator(bool check)
	{
		bool flag = true;
		// flag stays true only when the accelerator's active state differs from the requested one;
		// otherwise the call returns early and changes nothing.
		if (check)
		{
			if (accelerator.activeInHierarchy)
			{
				flag = false;
			}
		}
		else if (!accelerator.activeInHierarchy)
		{
			flag = false;
		}
		if (!flag)
		{
			return;
		}
		try
		{
			// When the HUD is shown and the saved showAd setting is 1, the banner ad is hidden.
			if (check && PlayerPrefs.GetInt("showAd") == 1)
			{
				UIManager.adObject.bannerHide();
			}
			Game.inputController.pauseMenuManager.camera_btn.gameObject.SetActive(check);
			Game.inputController.pauseMenuManager.gamemenu_Component.SetActive(check);
			Game.inputController.pauseMenuManager.accel_percentage.SetActive(check);
			accCollider.SetActive(check);
			brakeCollider.SetActive(check);
			accelerator.SetActive(check);
			brake.SetActive(check);
			accelerationHandle.SetActive(check);
			brakeHandle.SetActive(check);
			Game.messagingSystem.alertText[6].gameObject.SetActive(check);
			Game.inputController.SideButtonParent.SetActive(check);
			Game.inputController.fwd_rev_parent.SetActive(check);
		}
		catch (Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	public static float Remap(float value, float from1, float to1, float from2, float to2)
	{
		// Linear map from one range to another. For example, Remap(0.25, 0, 1, 90, 0) = 0.25 * -90
		// + 90 = 67.5.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}
