using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Career chapters (Infos[2]) and the engines and coaches each level unlocks.
/// </summary>
public class CareerInfo : MonoBehaviour
{
    public ChapterClass[] chapterClass;
    public List<CareerLevelUnlocked> career_unlocks = new List<CareerLevelUnlocked>();

    void Awake()
    {
        chapterClass = GetComponentsInChildren<ChapterClass>(true);
    }
}
