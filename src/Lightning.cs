/*
 * Simulates lightning by switching the Light component on this object on and off.
 * GenerateLightning schedules the next strike and picks its flash length and flash count. Update
 * waits for that time, and StartLightning lights the flash and plays a random sound at the main
 * camera. While lit, the intensity fades linearly to zero by the end of the flash. A short random
 * cooldown separates flashes until the count runs out, and then a new strike is scheduled.
 * Exceptions from Awake and Update are passed to FeatureManager.handleException.
 */
using UnityEngine;

public class Lightning: MonoBehaviour
{



	public float MinLightningTimeDistance=5;
	public float MaxLightningTimeDistance=25;
	public float MinLightningFlashLength = 0.2f;
	public float MaxLightningFlashLength = 0.8f;
	public int MaxLightningFlashes = 2;
	public float MinFlashTimeDistance = 0.3f;
	public float MaxFlashTimeDistance = 0.6f;
	public float FlashStartIntensity = 1.5f;
	public System.Collections.Generic.List<AudioClip> LightningSounds;

	private float lastTime;
	private float CurrentFlashLength;
	private float NextLightningTime;
	private int NextLightningFlashes;
	private float NextLightningLength;
	private float FlashCooldown;
	private float FlashIntensityStep;

	void Start()
	{
	}

	void Awake()
	{
		try
		{

			GenerateLightning();
		}
		catch (System.Exception e)
		{

			FeatureManager.handleException(e.StackTrace.ToString());
		}
	}

	public void GenerateLightning()
	{
		// Time.time is added so the value is an absolute game time that Update compares against.
		NextLightningTime= Random.Range (MinLightningTimeDistance, MaxLightningTimeDistance) + Time.time;
		NextLightningLength = Random.Range (MinLightningFlashLength, MaxLightningFlashLength);
		// The integer Random.Range excludes its upper bound, so with MaxLightningFlashes 2 the
		// result is 1 or 2.
		NextLightningFlashes = Random.Range (1, MaxLightningFlashes + 1) ;

	}

	void Update()
	{
		try
		{

			if (GetComponent<Light>().enabled)
			{
				CurrentFlashLength += Time.deltaTime;

				if (CurrentFlashLength >= NextLightningLength)
				{
					CurrentFlashLength = 0;

					GetComponent<Light>().enabled = false;

					NextLightningFlashes--;
					if (NextLightningFlashes == 0)
					{
						GenerateLightning ();
					}
					else
					{
						FlashCooldown = Random.Range (MinFlashTimeDistance, MaxFlashTimeDistance);
					}

				}
				else
				{
					GetComponent<Light> ().intensity -= FlashIntensityStep * Time.deltaTime;
				}
			}
			else
			{
				if (FlashCooldown > 0)
				{
					FlashCooldown -= Time.deltaTime;
					if (FlashCooldown <= 0)
					{

						StartLightning ();
					}
					// Returning here skips the strike-time check, which is already in the past
					// during a burst and would otherwise start the next flash early.
					return;
				}
				if (Time.time >= NextLightningTime)
				{
					StartLightning ();
				}
			}
		}
		catch (System.Exception e)
		{

			FeatureManager.handleException(e.StackTrace.ToString());
		}
	}

	private void StartLightning()
	{
		// The step fades the light to zero over the flash: 1.5 intensity over 0.5 s gives 3 per
		// second.
		FlashIntensityStep = FlashStartIntensity / NextLightningLength;
		GetComponent<Light> ().intensity = FlashStartIntensity;
		GetComponent<Light>().enabled = true;

		if (LightningSounds != null && LightningSounds.Count > 0)
		{
			AudioSource.PlayClipAtPoint (LightningSounds [Random.Range (0, LightningSounds.Count)], Camera.main.transform.position);
		}

	}
}
