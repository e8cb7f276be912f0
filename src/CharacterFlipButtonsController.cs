/// <summary>
/// Singleton holding the left and right virtual buttons used for flip input.
/// </summary>
public class CharacterFlipButtonsController : Singleton<CharacterFlipButtonsController>
{
    // Variables

    public VirtualButton leftButton;
    public VirtualButton rightButton;
}
