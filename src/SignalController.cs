using UnityEngine;

/// <summary>
/// State of one signal. Every change is announced through signalStateChangedEvent; the tag only
/// names who set it.
/// </summary>
public class SignalController : MonoBehaviour {

    public delegate void SignalStateChanged(SignalState _state);
    public event SignalStateChanged signalStateChangedEvent;

    public SignalState state;

    public void changeSignalState(SignalState _state, string _tag = "")
    {
        state = _state;
        if (signalStateChangedEvent != null)
            signalStateChangedEvent(_state);
    }
}
