/// <summary>
/// Regions of the route map. AllStates (0) means every region; the others follow the order of
/// the children of Routeinfo's "states" object.
/// </summary>
public enum States
{
    AllStates = 0, Goa, Karnataka
}
