using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The driving HUD texts. alertText: 0 signal distance, 1 junction distance, 2 current limit,
/// 3 speed, 4 station distance, 5 limit distance, 6 throttle %, 7 next limit; alertUnit and
/// alertLabel are the units and captions beside them. text_parent holds the HUD groups: 0 (signal)
/// and 5 (speed limit) are shown by PlayerTrainManager when in range, the others while a route is
/// known (PathFound). textposition holds the red, yellow and green places of SignalLight.
/// </summary>
public class MessagingSystem : MonoBehaviour {

    public Text[] alertText = new Text[8];
    public Text[] alertUnit = new Text[4];
    public Text[] alertLabel = new Text[5];
    public GameObject SignalDisplay;
    public GameObject SignalLight;
    public Vector3[] textposition = new Vector3[3];
    public GameObject[] text_parent = new GameObject[6];

    public void init()
    {
        for (int i = 0; i < text_parent.Length; i++)
        {
            if (text_parent[i] != null)
                text_parent[i].SetActive(false);
        }
        if (SignalDisplay != null)
            SignalDisplay.SetActive(false);
        if (SignalLight != null)
            SignalLight.SetActive(false);
        if (alertText.Length > 1 && alertText[1] != null)
            alertText[1].gameObject.SetActive(false);
        if (alertLabel.Length > 1 && alertLabel[1] != null)
            alertLabel[1].gameObject.SetActive(false);
        if (alertUnit.Length > 1 && alertUnit[1] != null)
            alertUnit[1].gameObject.SetActive(false);
    }

    public void PathFound(bool found)
    {
        for (int i = 0; i < text_parent.Length; i++)
        {
            if (i != 0 && i != 5 && text_parent[i] != null)
                text_parent[i].SetActive(found);
        }
    }
}
