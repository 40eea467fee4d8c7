/// <summary>
/// Coach kind; COACH (0) is a passenger coach and stops at passenger platforms.
/// </summary>
public enum CoachType
{
    COACH = 0, Goods
}
