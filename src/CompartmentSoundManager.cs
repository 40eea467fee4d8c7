/*
 * Drives one compartment's train audio each frame from the speed and braking values of its train's
 * TrainSoundManager. Start finds that manager through the parent TrackItem's controller. Update
 * then copies speed, braking and the brake source, and cross-fades the track loops over
 * overlapping speed bands. The static bridge and tunnel flags from WeatherInitialiser override the
 * bands and feed specialSound.
 */
using UnityEngine;

public class CompartmentSoundManager : MonoBehaviour
{


    public TrainSoundManager trainSoundManager;
    public AudioSource[] TrackSounds;
    public float TrainSpeed;
    public AudioSource[] TrackInteractionCompSound;
    public AudioSource CompartmentBrakeSound;
    public float CompartmentBraking;
    public AudioSource[] special_Sound;
    public AudioSource trackChange_CompartmentSound;
    public bool IsMute;

    /// <summary>
    /// Each table is indexed by band, so index i belongs to TrackSounds[i]. Neighbouring speed
    /// windows overlap, so two loops can play at once.
    /// </summary>
    float[] min = { 0.01f, 0.01f, 0.2f, 0.35f, 0.6f, 0.6f };
    float[] max = { 0.3f, 0.15f, 0.4f, 0.8f, 0.9f, 1.0f };
    float[] min_pitch = { 0.38f, 0.6f, 0.8f, 0.9f, 0.6f, 0.8f };
    float[] max_pitch = { 1.45f, 1.2f, 1.15f, 1.38f, 1.4f, 1.1f };
    float[] volume_map = { 0.8f, 0.6f, 1.0f, 1.0f, 1.0f, 1.0f };

    // Use this for initialization
    void Start()
    {
        // The parent must carry a TrackItem whose controller has a TrainSoundManager child.
        trainSoundManager = transform.parent.GetComponent<TrackItem>().getTrainController().GetComponentInChildren<TrainSoundManager>();
        TrainSpeed = trainSoundManager.speed;
        CompartmentBraking = trainSoundManager.braking;
        CompartmentBrakeSound = trainSoundManager.brake_sound;
        IsMute = false;
        if (special_Sound[0].volume > 0)
        {
        }
        else if (special_Sound[1].volume > 0)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsMute == false && trainSoundManager.isMute == false && trainSoundManager.gameObject.activeInHierarchy)
        {
            TrainSpeed = trainSoundManager.speed;
            CompartmentBraking = trainSoundManager.braking;
            CompartmentBrakeSound = trainSoundManager.brake_sound;
            for (int i = 0; i < 4; i++)
            {
                // Inside a bridge or tunnel, every track loop gets a flat 0.5 volume while moving
                // and silence when stopped, and its pitch is left unchanged.
                if (WeatherInitialiser.bridgeSound_ON || WeatherInitialiser.tunnelBounds_ON)
                {
                    if (Mathf.Abs(trainSoundManager.trainController.current_speed) > 0.0f)
                    {
                        TrackSounds[i].volume = 0.5f;

                    }
                    else
                    {
                        TrackSounds[i].volume = 0f;
                    }
                }
                else
                if (TrainSpeed > min[i] && TrainSpeed < max[i])
                {


                    // For band 2 at TrainSpeed 0.25, the percent is 0.25, the pitch is 0.8 + 0.25
                    // × 0.35 = 0.8875, and the volume is (1 − |0.0833 − 0.1|) × 1.0 ≈ 0.983.
                    TrackSounds[i].pitch = getValue(getPercent(TrainSpeed, min[i], max[i]), min_pitch[i], max_pitch[i]);
                    TrackSounds[i].volume = (1 - Mathf.Abs(getPercent(TrainSpeed, min[i], max[i]) / 3 - 0.1f)) * volume_map[i];
                }
                else
                {
                    // A loop outside its band loses a quarter of full volume per second, whatever
                    // the frame rate.
                    TrackSounds[i].volume -= Time.deltaTime / 4.0f;
                }
            }

            if (TrainSpeed > 0.01f)
            {
                // A braking value of 20 gives a brake volume of 0.5.
                CompartmentBrakeSound.volume = CompartmentBraking / 40.0f;
            }
            else
            {
                CompartmentBrakeSound.volume = 0;
            }
        }

        // This runs even when muted, so the bridge and tunnel sounds still play or fade.
        if (WeatherInitialiser.bridgeSound_ON || WeatherInitialiser.tunnelBounds_ON)
            specialSound();
        else
        {
            // The fade is a fixed 0.08 per frame, so its speed depends on the frame rate.
            special_Sound[0].volume -= 0.08f;
            special_Sound[1].volume -= 0.08f;
        }
    }

    /// <summary>
    /// Gives the fraction of the way from min to max; it is not clamped, so values outside the
    /// range give results below 0 or above 1.
    /// </summary>
    public float getPercent(float value, float min, float max)
    {
        return (value - min) / (max - min);
    }

    /// <summary>
    /// Linear interpolation, the inverse of getPercent.
    /// </summary>
    public float getValue(float percent, float min, float max)
    {
        return (min + (percent) * (max - min));
    }

    public void specialSound()
    {
        // The threshold tests the controller's current_speed, while the pitch uses TrainSpeed. For
        // bridges, pitch = 1 + TrainSpeed. Below the threshold, or outside its bounds, each sound
        // fades as it does outside both.
        if (WeatherInitialiser.bridgeSound_ON && Mathf.Abs(trainSoundManager.trainController.current_speed) > 2.0f)
        {
            special_Sound[0].volume = 1f;
            special_Sound[0].pitch = getValue(TrainSpeed, 1, 2);
        }
        else
            special_Sound[0].volume -= 0.08f;
        if (WeatherInitialiser.tunnelBounds_ON && Mathf.Abs(trainSoundManager.trainController.current_speed) > 2.0f)
        {
            special_Sound[1].volume = 1f;
            // The tunnel pitch works out to 0.1 + 0.9 × TrainSpeed.
            special_Sound[1].pitch = getValue(TrainSpeed, 0.1f, 1);
        }
        else
            special_Sound[1].volume -= 0.08f;
    }
}
