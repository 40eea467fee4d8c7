/*
 * Mirrors a linked signal's state: once the signal item has a SignalController, changeSignal joins
 * its state-change event and sets child SignalRed's material to match each new state.
 */
using UnityEngine;
using System.Collections;

public class ChangingSignal : MonoBehaviour {

    public GameObject signalitem; //can be seen in the editor window
    SignalState current_state;


    // Use this for initialization
    IEnumerator Start()
    {
        while (signalitem.GetComponent<SignalController>() == null)
        {
            yield return null;
        }

        signalitem.GetComponent<SignalController>().signalStateChangedEvent += changeSignal;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void changeSignal(SignalState _state)
    {

        // current_state starts at the enum's default value, so an event carrying that value first
        // changes nothing.
        if (_state != current_state)
        {
            current_state = _state;
            Material[] mats = transform.FindChild("SignalRed").GetComponent<Renderer>().materials;
            transform.FindChild("SignalRed").GetComponent<Renderer>().materials = new Material[]
            { mats[0] = Game.inputController.signal_mat[(int)_state] };
        }
    }
}
