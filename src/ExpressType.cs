/// <summary>
/// Named train kind; fixeds (0) keeps its own name on AI trains.
/// </summary>
public enum ExpressType
{
    fixeds = 0, oridinary, locals
}
