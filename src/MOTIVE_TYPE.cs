/// <summary>
/// Engine traction; anything other than DIESEL raises a pantograph.
/// </summary>
public enum MOTIVE_TYPE
{
    ELECTRIC, DIESEL
}
