/*
 * Holds the counters that ReportMenuManager turns into a score. Init resets them and starts a
 * check loop that restarts itself every 4 seconds. The penalty methods each count one kind of
 * fault with their own guard against double counting.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {
    public float penalty;
    public float speedPenalty;
    public float stationMissedPenalty;
    public int stationsStopped;
    public float stopAccuracyPoints;
    public float stopAverageAccuracyPoints;
    public int comfort = 100;
    public float missionPoints;
    public float experiencePoints;
    /// <summary>
    /// Starts at -100 so the first missed station always counts.
    /// </summary>
    private int missedStationID=-100;
    private int brakingLimit = -10;
    private int accelerationLimit = 10;
    public Coroutine speedComfortCheckRoutine;
    public int level=0;

    private int speedPenaltyCheck =0;

    public void Init()
    {
        missedStationID = -100;
        speedPenaltyCheck =0;
        speedPenalty = 0;
        stationMissedPenalty = 0;
        stopAccuracyPoints = 0;
        stopAverageAccuracyPoints = 0;
        comfort = 100;
        stationsStopped = 0;
        missionPoints = 0;
        experiencePoints = 0;
        speedComfortCheckRoutine = StartCoroutine(SpeedComfortCheckRoutine());
    }

    public void PenaliseForStationMissed(int stationID)
    {
        // Only a repeat of the most recent id is ignored, so misses at A, B, A count three times.
        if (missedStationID != stationID)
        {
            missedStationID = stationID;
            stationMissedPenalty++;
        }
    }

    public void PenaliseForSpeed(bool penalise)
    {
        // Counts consecutive penalised calls. True, true adds one penalty; a third true adds
        // nothing more; a false resets the count, so each streak of two or more costs one.
        int tempSpeedCheck = speedPenaltyCheck;
        if(penalise)
        {
            speedPenaltyCheck++;
            if(speedPenaltyCheck==2)
            {
                speedPenalty++;
            }

        }
        if (tempSpeedCheck == speedPenaltyCheck)
            speedPenaltyCheck = 0;
            
    }

    public void PenaliseForComfort()
    {
        // Drops in steps of 2, so from 100 it stops at 0.
        if (comfort > 0)
        {
            comfort -= 2;
        }
    }

    public IEnumerator SpeedComfortCheckRoutine()
    {
        // Samples the static speed one second apart; a positive diff means the train slowed.
        float speed1 = PlayerTrainManager.speed;
        yield return new WaitForSeconds(1f);
        float speed2 = PlayerTrainManager.speed;
        float diff = speed1 - speed2;
        if (diff > accelerationLimit)
        {
        }
        else if (diff < brakingLimit)
        {
        }
        yield return new WaitForSeconds(3f);
        // Each run starts the next one 3 seconds after its sample, so a cycle lasts 4 seconds.
        // Each Init call starts another chain.
        speedComfortCheckRoutine = StartCoroutine(SpeedComfortCheckRoutine());
    }
}
