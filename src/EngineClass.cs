using UnityEngine;

/// <summary>
/// Engine details shown in the menus; locked engines open through career unlocks.
/// </summary>
public class EngineClass : MonoBehaviour
{
    public bool locked;
    public string nameValue;
    public string description;
    public string speedValue;
    public string powerValue;
    public string serviceValue;
    public string operatorValue;
    public string jobValue;
    public int maxspeed;
    public JobType jobType;
    public MOTIVE_TYPE motiveType;
}
