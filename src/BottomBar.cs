/*
 * Holds a bottom bar's selection object and its text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBar : MonoBehaviour {
	public GameObject select;
    public Text bottomBarText;
}
