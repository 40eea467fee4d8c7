using UnityEngine;

/// <summary>
/// Career chapter title and text.
/// </summary>
public class ChapterClass : MonoBehaviour
{
    public string chapter_name;
    public string description;
}
