/*
 * Measures frame rate over short windows and folds about three in five window readings into a
 * running average. After 20 seconds it stores a graphics level from that average in PlayerPrefs
 * and shows a toast naming it. Four seconds later it destroys its own game object.
 */
using UnityEngine;
using System.Collections;

public class CheckFrameRate : MonoBehaviour {

    private int m_frameCounter;
    private float m_timeCounter;

    public float m_lastFramerate;
    public float m_Average = 30;
    int average_count = 1;
    public float m_refreshTime = 0.5f;

    #region Private Methods

    // Use this for initialization
    void Start()
    {
        StartCoroutine(changeSetting());
    }

    private void Update()
    {
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {

            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
            if (Random.Range(0,100)>40)
            {
                calculateAverage(m_lastFramerate);
            }

        }
    }
    public void calculateAverage(float val)
    {
        // The starting 30 counts as one sample: with average 30, count 1 and a reading of 60, the
        // result is (30+60)/2 = 45 and the count becomes 2.
        m_Average = (m_Average*average_count + val)/(average_count+1);
        average_count++;
    }

    IEnumerator changeSetting()
    {
        
        yield return new WaitForSeconds(20);
        // Above 43 stores level 2, below 30 level 0, and 30 to 43 inclusive level 1.
        if (m_Average>43)
        {
            PlayerPrefs.SetInt("graphics", 2);
            AndroidToast.ShowToastNotification("Graphics set to High");
        }

        else if (m_Average<30)
        {
            PlayerPrefs.SetInt("graphics", 0);
            AndroidToast.ShowToastNotification("Graphics set to Low");
        }
        else
        {
            PlayerPrefs.SetInt("graphics", 1);
            AndroidToast.ShowToastNotification("Graphics set to Medium");
        }
        yield return new WaitForSeconds(4); 
        Destroy(this.gameObject);

    }
    
    #endregion Private Methods
}
