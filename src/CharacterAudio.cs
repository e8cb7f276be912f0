using RensaVia.AudioManagement;

/// <summary>
/// Sounds of the player's block.
/// </summary>
public class CharacterAudio : CharacterBase
{
    public void PlayDeathSound()
    {
        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.Death);
    }
}
