/*
 * Holds an inspector-assigned array of sublevel objects; Start and Update do nothing.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public GameObject[] sublevels;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
