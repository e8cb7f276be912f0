/*
 * Reward panel that, when opened, unlocks a random character from the current mountain's character
 * data and shows that character's mesh and texture on its own renderer.
 */
using UnityEngine;

public class CharacterRewardSubScreen : RewardSubScreen
{
    #region Variables

    MountainData MountainData => GameManager.CurrentMountainData;
    [Space]
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;

    #endregion Variables

    #region Methods

    public override void Open()
    {
        base.Open();

        var characterData = MountainData.CharactersData.UnlockRandomCharacter();
        meshFilter.mesh = characterData.mesh;
        meshRenderer.material.mainTexture = characterData.texture;
    }
    #endregion Methods
}
