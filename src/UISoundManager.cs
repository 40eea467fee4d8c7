/*
 * Keeps audio state in statics so other code can reach it. On Start it takes every AudioSource on
 * its object and reads a saved float preference. volumeControl sets engineVol to 0.05 for 0 and to
 * 0.3 for anything else.
 */
using UnityEngine;


public class UISoundManager : MonoBehaviour
{
    public static AudioSource[] AS = new AudioSource[6];
    public static GameObject SoundObject;
    public static float engineVol;
    public static float volumeFactor;
    int ev = 5;
	// Use this for initialization
	void Start () {
        SoundObject = gameObject;
        AS = SoundObject.GetComponents<AudioSource>();
        // The engine volume the options screen saves.
        volumeFactor = PlayerPrefs.GetFloat("sound0");
		volumeControl(1);
	}
	
    public static void volumeControl(int a)
    {
        if (a == 0)
        {
            engineVol = 0.05f;
        }
        else
        {
            engineVol = 0.3f;
        }

    }


}
