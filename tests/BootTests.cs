using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchLoadsTheTutorialLevelWithARestockedMountain()
    {
        Play.Fresh();
        Play.Boot();

        MountainData mountain = MountainsAdministrator.MountainsData[0];
        Assert.Equal("Game", StandIn.ActiveSceneName);
        Assert.Same(MountainsAdministrator.TutorialLevelData, GameManager.LoadedLevelData);
        Assert.Same(mountain.CharactersData.Characters[0], GameManager.LoadedCharacterData);
    }
}
