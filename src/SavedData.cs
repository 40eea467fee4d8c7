/*
 * Progress serialized into the snapshot description: the multiple-device flag and, per chapter,
 * the highest passed level index, -1 meaning none.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class SavedData : SerializationHighbrow
{
    public int multiple;
    public List<Chapterdata> chapterClass=new List<Chapterdata>();

}
[System.Serializable]
public class Chapterdata
{
    public int chapterLevels = -1;
}
