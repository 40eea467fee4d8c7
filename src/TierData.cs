using UnityEngine;

/// <summary>
/// Limits on the number of coaches; the maximum follows the "graphics" setting.
/// </summary>
public class TierData : MonoBehaviour
{
    public int min_cars = 4;
    public int max_cars = 7;

    public void Init()
    {
        // Graphics 0, 1, 2 give 7, 8, 9 cars; other values leave max_cars as it is.
        int graphics = PlayerPrefs.GetInt("graphics");
        if (graphics >= 0 && graphics <= 2)
            max_cars = 7 + graphics;
    }
}
