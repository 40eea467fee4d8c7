/*
 * Holds the trip settings that the menus fill in and the loading screen reads back through
 * Game.gameData: time and weather indices, tier, engine and coach ids, stations, car count, layout
 * flags and display names.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour
{

	public int time;
	public int weather;
	public int tier;
	public int engine_id;	
	public int coach_id;
	public int starting_station;
	public int ending_station;
	public int number_of_stations;
	public int number_of_cars;
	public int mission_points=1000;
	public GameObject chapterLevel_Object;
	public GameObject StartingStation;
	public GameObject EndingStation;
	public List<int> route_id = new List<int>();
	public List<int> stationid = new List<int> ();
	public List<CityClass> StationList = new List<CityClass> ();
	public bool is_playerPre_Next;
	public List<int> stationId_Sample = new List<int>();
	public bool is_OnlyEngine;
	public bool is_DoubleEngine;
	public string coachName;
	public string engineName;
	public string expressName;
}
