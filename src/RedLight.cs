/*
 * Blinks the renderer's material between white and grey every half second, starting from white.
 */
using UnityEngine;
using System.Collections;

public class RedLight : MonoBehaviour {
    void Start() {
        GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 255);
        StartCoroutine(redlight());
    }
    void Update() { }

    IEnumerator redlight() {
        while (true) {
            // The test reads back the material colour, so any colour other than white switches to
            // white on the next tick.
            if (GetComponent<Renderer>().material.color == new Color32(255, 255, 255, 255))
            {
                GetComponent<Renderer>().material.color = new Color32(133, 133, 133, 255);
            }
            else {
                GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 255);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
