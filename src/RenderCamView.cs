/// <summary>
/// View of the picture-in-picture camera on the train being waited for.
/// </summary>
public enum RenderCamView
{
    aerial, cabin
}
