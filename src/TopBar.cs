using UnityEngine;

/// <summary>
/// Holds the shared top bar's back button.
/// </summary>
public class TopBar : MonoBehaviour
{
    public GameObject back;
}
