/*
 * Plays the first AudioSource in a loop. It waits 5 seconds, plays the clip, polls once per second
 * until the clip ends, and repeats. The loop is stopped when the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class AmbientStationSound : MonoBehaviour
{
	private Coroutine announcementRoutine;

	public AudioSource[] anouncement = new AudioSource[1];

	private void Start()
	{
		announcementRoutine = StartCoroutine(Sound());
	}

	private void Update()
	{
	}

	private IEnumerator Sound()
	{
		while (true)
		{
			yield return new WaitForSeconds(5f);
			anouncement[0].Play();
			while (anouncement[0].isPlaying)
			{
				yield return new WaitForSeconds(1f);
			}
		}
	}

	private void OnDestroy()
	{
		if (announcementRoutine != null)
		{
			StopCoroutine(announcementRoutine);
		}
	}
}
