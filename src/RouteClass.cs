using UnityEngine;

/// <summary>
/// Route (tier) text; its name is the object's name.
/// </summary>
public class RouteClass : MonoBehaviour
{
    public string description;
}
