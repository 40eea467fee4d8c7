using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A city on the route map; its display name is the object's name. stationid -1 marks a
/// junction, whose route_id entries run parallel to next_cities.
/// </summary>
public class CityClass : MonoBehaviour
{
    public int stationid;
    public List<int> route_id = new List<int>();
    public bool isAvailable;
    public List<CityClass> next_cities = new List<CityClass>();
    public List<CityClass> previous_cities = new List<CityClass>();
    public States indianStates;
    public int direction;
}
