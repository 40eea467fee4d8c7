/*
 * Holds an engine and a horn AudioSource with default minimum pitch, minimum volume and scaling
 * factors.
 */
using UnityEngine;

public class EngineSoundInfo : MonoBehaviour
{

    public AudioSource engineClip;
    public AudioSource hornClip;
    public float min_pitch = 0.9f;
    public float min_volume = 0.2f;
    public float pitch_factor = 1f;
    public float volume_factor = 1f;

    void Start()
    {

    }

    void Update()
    {

    }
}
