/*
 * Stores the current local time with StoreTime; getDifference returns how much time has passed
 * since then.
 */
using UnityEngine;
using System;

[Serializable]
public class TimeCalculation : SerializationHighbrow
{

    public  DateTime storedTime;
	



    public void StoreTime()
    {
        storedTime = DateTime.Now;
    }

    public TimeSpan getDifference()
    {
        DateTime curretTime = DateTime.Now;
        TimeSpan span = curretTime.Subtract(storedTime);
        return span; 
    }

}
