using UnityEngine;

/// <summary>
/// Sound pack text; its name is the object's name.
/// </summary>
public class SoundClass : MonoBehaviour
{
    public string description;
}
