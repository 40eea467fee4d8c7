using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Messages to the driver on the "MessageMenu" object. messageQueue(id) queues kind[id].phrase;
/// the queued phrases are shown in turn in messageText (inside messagePanel), each for
/// show_time seconds of game time. The phrases are the scene's data; ids without one are skipped.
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

    public void init()
    {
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
