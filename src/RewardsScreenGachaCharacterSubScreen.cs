/*
 * Reward panel that, when opened, unlocks a random character through CharactersDataAdministrator
 * and shows its mesh and texture on this panel's renderer.
 */
using UnityEngine;

public class RewardsScreenGachaCharacterSubScreen : RewardSubScreen
{
    #region Variables

    [Space]
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;

    #endregion Variables

    #region Methods

    public override void Open()
    {
        base.Open();

        var characterData = CharactersDataAdministrator.UnlockRandomCharacter();
        meshFilter.mesh = characterData.mesh;
        meshRenderer.material.mainTexture = characterData.texture;
    }
    #endregion Methods
}
