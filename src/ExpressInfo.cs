using UnityEngine;

/// <summary>
/// Named trains (Infos[5]).
/// </summary>
public class ExpressInfo : MonoBehaviour
{
    public ExpressClass[] expressClass;

    void Awake()
    {
        expressClass = GetComponentsInChildren<ExpressClass>(true);
    }
}
