/// <summary>
/// The block's AI part, reachable through CharacterBase.AI; the scripts call none of its members,
/// so it holds none.
/// </summary>
public class CharacterAI : CharacterBase
{
}
