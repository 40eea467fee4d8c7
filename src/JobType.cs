/// <summary>
/// Work an engine does; goods engines haul the AI freight trains.
/// </summary>
public enum JobType
{
    Passenger, Goods
}
