/*
 * Advances a speed by one frame using a power curve sampled at the speed's fraction of top_speed,
 * scaled by throttle, and stores the throttle in a shared static.
 */
using UnityEngine;

public class EnginePowerCalculation : MonoBehaviour
{
    public AnimationCurve power_curve;
    public int top_speed;
    public int max_power;
    public static float lever_factor=0;

    void Start() { }
    void Update() { }

    public float calculateSpeed(float current_speed, float throtle_percentage)
    {
        float power = power_curve.Evaluate(current_speed / top_speed) * max_power;
        // Truncates toward zero. For example, curve 0.5, max_power 100 and throttle 0.75 give
        // 37.5, which is kept as 37.
        power = (int)(power * throtle_percentage); //convert to int np
        current_speed += power * Time.deltaTime * 0.01f;
        lever_factor = throtle_percentage;
        return current_speed;
    }

   
}
