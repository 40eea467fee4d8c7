using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Messages to the driver on the "MessageMenu" object. messageQueue(id) queues kind[id].phrase;
/// the queued phrases are shown in turn in messageText (inside messagePanel), each for
/// show_time seconds of game time. Ids without a phrase from the scene get the default below.
/// </summary>
public class MessageSystem : MonoBehaviour {

    [System.Serializable]
    public class MessageKind
    {
        public string phrase;
    }

    public MessageKind[] kind;
    public Text messageText;
    public GameObject messagePanel;
    public float show_time = 3f;

    private Queue<int> queue = new Queue<int>();
    private bool isShowing;

    private static readonly string[] defaultPhrases = {
        "", "SIGNAL AT CAUTION", "RED SIGNAL PASSED", "SIGNAL CLEAR", "", "REACHED", "APPROACHING STATION", "",
        "STATION MISSED", "STOPPED AT SIGNAL", "OVERSPEEDING", "STATION MISSED: SIMULATION FAILED", "EMERGENCY BRAKE",
        "BUFFER STOP HIT: SIMULATION FAILED", "", "", "", "", "", "", "", "", "SIMULATION SUCCESSFUL",
        "PASSENGERS BOARDING", "PASSENGERS BOARDED: PROCEED", "WAITING FOR A ROUTE", "", "JUNCTION AHEAD: SLOW DOWN",
        "LOADING GOODS", "JUNCTION AHEAD", "GOODS LOADED: PROCEED", "RED SIGNAL PASSED: SIMULATION FAILED", "BUFFER STOP AHEAD: STOP"
    };

    public void init()
    {
        if (kind == null || kind.Length < defaultPhrases.Length)
        {
            MessageKind[] all = new MessageKind[defaultPhrases.Length];
            if (kind != null)
                System.Array.Copy(kind, all, kind.Length);
            kind = all;
        }
        for (int i = 0; i < kind.Length; i++)
        {
            if (kind[i] == null)
                kind[i] = new MessageKind();
            if (string.IsNullOrEmpty(kind[i].phrase) && i < defaultPhrases.Length)
                kind[i].phrase = defaultPhrases[i];
        }
        queue.Clear();
        isShowing = false;
        if (messagePanel != null)
            messagePanel.SetActive(false);
    }

    public void messageQueue(int id)
    {
        queue.Enqueue(id);
        if (!isShowing)
            StartCoroutine(showMessages());
    }

    IEnumerator showMessages()
    {
        isShowing = true;
        while (queue.Count > 0)
        {
            int id = queue.Dequeue();
            if (kind == null || id < 0 || id >= kind.Length || kind[id] == null || string.IsNullOrEmpty(kind[id].phrase))
                continue;
            if (messagePanel != null)
                messagePanel.SetActive(true);
            if (messageText != null)
                messageText.text = kind[id].phrase;
            yield return new WaitForSeconds(show_time);
        }
        if (messagePanel != null)
            messagePanel.SetActive(false);
        if (messageText != null)
            messageText.text = string.Empty;
        isShowing = false;
    }
}
