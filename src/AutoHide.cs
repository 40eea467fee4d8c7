/*
 * Slides the sidebar off to the left after a period without input and slides it back when the
 * player presses near the left edge of the screen. The state is static, so other code can read it.
 * Hide and show run as coroutines that interrupt each other through isSidebarHiding.
 */
using System;
using System.Collections;
using UnityEngine;

public class AutoHide : MonoBehaviour
{
	public static int sidebarcount;

	public static bool isSidebarHiding;

	private float right = 0f;

	private float left = -180f;

	public static GameObject sidebar = null;

	private void Start()
	{
		if (PlayerPrefs.GetInt("gameplay3") == 0)
		{
			// Destroy takes effect at the end of the frame, so the rest of Start still runs and
			// sets the static sidebar.
			UnityEngine.Object.Destroy(GetComponent<AutoHide>());
		}
		sidebar = gameObject;
		try
		{
			isSidebarHiding = false;
			sidebarcount = 1;
		}
		catch (Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	private void Update()
	{
		try
		{
			// Counts frames since the last press in the left-edge zone; reaching a multiple of 400
			// starts hiding.
			sidebarcount++;
			// The zone is the leftmost eighth of the screen, computed with integer division, e.g.
			// x below 135 on a 1080-pixel-wide screen.
			if (Input.GetMouseButton(0) && Input.mousePosition.x < Screen.width / 8)
			{
				sidebarcount = 1;
				if (isSidebarHiding)
				{
					StartCoroutine(ShowSideBar());
				}
			}
			if (sidebarcount % 400 == 0 && !isSidebarHiding)
			{
				StartCoroutine(HideSideBar());
			}
		}
		catch (Exception ex)
		{
			FeatureManager.handleException(ex.StackTrace.ToString());
		}
	}

	private IEnumerator HideSideBar()
	{
		isSidebarHiding = true;
		while (sidebar.transform.localPosition.x > left && isSidebarHiding)
		{
			// Moves 700 * fixedDeltaTime units per frame; with a fixedDeltaTime of 0.02 that is 14
			// units, so about 13 frames to reach -180.
			sidebar.transform.localPosition = new Vector3(sidebar.transform.localPosition.x - 700f * Time.fixedDeltaTime, sidebar.transform.localPosition.y, sidebar.transform.localPosition.z);
			yield return null;
		}
		// The sidebar snaps to -180 only if no show has started in the meantime.
		if (isSidebarHiding) sidebar.transform.localPosition = new Vector3(left, 0f, 0f);
		yield return null;
	}

	private IEnumerator ShowSideBar()
	{
		isSidebarHiding = false;
		while (sidebar.transform.localPosition.x < right && !isSidebarHiding)
		{
			sidebar.transform.localPosition = new Vector3(sidebar.transform.localPosition.x + 1200f * Time.fixedDeltaTime, sidebar.transform.localPosition.y, sidebar.transform.localPosition.z);
			yield return null;
		}
		// Unlike the hide, the snap to the origin is unconditional.
		sidebar.transform.localPosition = Vector3.zero;
		yield return null;
	}
}
