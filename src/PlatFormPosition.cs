/// <summary>
/// Side of the train the platform is on, which decides the doors that open.
/// </summary>
public enum PlatFormPosition
{
    left, right
}
