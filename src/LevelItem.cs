/*
 * Holds per-level integer settings: a station array, tier, weather and time.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
	public int[] stations;
	public int tier;
	public int weather;
	public int time;
}
