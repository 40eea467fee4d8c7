/// <summary>
/// Steps of the signal camera: no signal yet, following one, or the next one found.
/// </summary>
public enum SignalAssign
{
    NoSignalAssigned, SignalAssigned, NextSignalFound
}
