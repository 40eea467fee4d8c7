using UnityEngine;

/// <summary>
/// Engine list (Infos[0]); engineClass[i] is engine id i + 1.
/// </summary>
public class EngineInfo : MonoBehaviour
{
    public EngineClass[] engineClass;

    void Awake()
    {
        engineClass = GetComponentsInChildren<EngineClass>(true);
    }
}
