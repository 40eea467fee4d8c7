/*
 * Holds horn AudioSources assigned in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class HornManager : MonoBehaviour {
    public AudioSource[] hornSounds;
}
