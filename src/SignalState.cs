/// <summary>
/// Aspect of a signal; the value indexes InputController.signal_mat, so the order is fixed.
/// </summary>
public enum SignalState
{
    Red, Yellow, Green
}
