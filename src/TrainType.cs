/// <summary>
/// Service class of a train; a superfast train always extends a partial route.
/// </summary>
public enum TrainType
{
    normal, superfast
}
