/*
 * Checks what a boot does with the saved prefs. On a first launch it goes straight to the Game
 * scene on the tutorial level, with mountain 1's first character and a mountain restocked once. A
 * build flag in the prefs can make the boot wipe the prefs once before it chooses between Game and
 * MainMenu. Both tests set the prefs and tutorial state first and only then call Play.Boot,
 * because the boot reads that state as it runs.
 */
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
        // Same, not Equal: the loaded level must carry the tutorial level's own
        // customGenerationData object.
        Assert.Same(MountainsAdministrator.TutorialLevelData.customGenerationData, GameManager.LoadedLevelData.GenerationData);
        RuntimeRewardData tutorialReward = MountainsAdministrator.TutorialLevelData.Reward;
        Assert.Equal(MountainsAdministrator.TutorialLevelData.rewardGenerationConfig.posibleRewards[0], tutorialReward.RewardData.type);
        // One restock has run by the end of the first boot. Assert.All then checks each level: it
        // has a reward and a saved key for its generation data id.
        Assert.Equal(1, mountain.RestockTimes);
        Assert.All(mountain.LevelsData, level =>
        {
            Assert.True(level.Reward.HasReward);
            Assert.True(PlayerPrefs.HasKey(level.GenerationDataIdKey));
        });
    }

    [Fact]
    public void OldBuildFlagWipesPrefsOnceAndAReturningPlayerBootsToTheMenu()
    {
        // The first boot starts without NewBuild saved and wipes the prefs. The second boot finds
        // NewBuild saved and wipes nothing.
        const string OldBuild = "Build 29.05.19", NewBuild = "Build 12.06.19";
        Play.Fresh();
        ExtendedPlayerPrefs.SetBool(OldBuild, true);
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        // A finished tutorial level would send a returning player to the menu. Landing in Game
        // therefore shows that the wipe ran before the scene was chosen.
        Play.Boot();

        // Wiped: the finished tutorial level is forgotten, so it is a first launch; the new flag stays.
        Assert.Equal("Game", StandIn.ActiveSceneName);
        Assert.False(ExtendedPlayerPrefs.GetBool(OldBuild));
        Assert.True(ExtendedPlayerPrefs.GetBool(NewBuild));

        // With the new flag kept nothing is wiped again, and a finished tutorial level boots to the menu.
        ExtendedPlayerPrefs.SetBool(OldBuild, true);
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        Play.Boot();
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
        // OldBuild was set again before this boot and is still there. With NewBuild saved, the old
        // flag no longer causes a wipe.
        Assert.True(ExtendedPlayerPrefs.GetBool(OldBuild));
    }
}
