/// <summary>
/// Kind of car behind a compartment point; a Generator car gets the generator noise.
/// </summary>
public enum CoachModel
{
    Enginemodel, Mail, Generator
}
