/// <summary>
/// Which trains a platform takes; both takes passenger and goods trains.
/// </summary>
public enum PlatformType
{
    passenger, goods, both
}
