using UnityEngine;

/// <summary>
/// Coach details shown in the menus; locked coaches open through career unlocks.
/// </summary>
public class CoachClass : MonoBehaviour
{
    public bool locked;
    public string nameValue;
    public string description;
    public CoachType coachType;
}
