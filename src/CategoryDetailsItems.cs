/*
 * Holds the UI references for one item row: thumbnail, name, status text and image, and category.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryDetailsItems : MonoBehaviour {
	public Image ThumbNail;
	public Text Model_Name;
	public Text Status;
	public Text Model_Category;
	public Image Status_Image;

	void Start () {

	}
	
	void Update () {
	
	}
}
