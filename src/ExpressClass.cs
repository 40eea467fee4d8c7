using UnityEngine;

/// <summary>
/// A named train: engine and coach ids and the usual number of coaches; its name is the object's
/// name.
/// </summary>
public class ExpressClass : MonoBehaviour
{
    public ExpressType type;
    public int engine_id;
    public int coach_id;
    public int num_of_coaches;
}
