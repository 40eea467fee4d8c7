using UnityEngine;

/// <summary>
/// Routes (Infos[4]): routeClass[tier] is the route of that tier; child "cities" holds one
/// CityClass per city and child "states" one map per States value.
/// </summary>
public class Routeinfo : MonoBehaviour
{
    public RouteClass[] routeClass;

    void Awake()
    {
        routeClass = GetComponentsInChildren<RouteClass>(true);
    }
}
