/*
 * Tests for the menu's screens. Each test starts the game through ToMenu or Play.ToMainMenu, then
 * drives it with scripted input strings ("click path", "wait seconds", key names, "background" and
 * "foreground"). It then checks which objects are active, the recorded animator triggers, the
 * saved prefs, and what the share and notification services recorded. ToMenu's callback runs after
 * the reset and tutorial setup but before the boot, so the screens read whatever it saves when
 * they load. The jigsaw tests mark pieces in the save with UnlockedEarlier and then reach a reward
 * through ClimbToAJigsawReward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hyper;
using RensaVia.AudioManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's screens: the dropdown and the collection, characters and jigsaw pictures screens it
/// opens, settings, notifications and the share buttons.
/// </summary>
public class ScreenTests
{
    /// <summary>
    /// Each path prefix ends in '/', so child names are appended directly. The settings test trims
    /// the slash to name the screen object itself.
    /// </summary>
    const string Menu = "Canvas/Dropdown/Menu/";
    const string Collection = "Canvas/CollectionScreen/Screen/";
    const string Pictures = "JigsawPictureScreen/Screen/";
    const string Settings = "Canvas/Settings/Screen/";

    /// <summary>
    /// Every mountain lookup in these tests goes to the first entry of the administrator's list.
    /// </summary>
    static MountainData Mountain => MountainsAdministrator.MountainsData[0];

    /// <summary>
    /// A returning player past the menu's first tutorial steps (the dropdown's pictures and characters
    /// entries wait for Climb); `saved` sets the saved state before the boot.
    /// </summary>
    static void ToMenu(Action saved = null)
    {
        // Play.Fresh comes first so that the forced tutorial finishes and the callback's saves are
        // not wiped by the reset. The four forced keys include Climb, which is what lets the
        // dropdown show its pictures and characters entries.
        Play.Fresh();
        foreach (TutorialKey key in new[] { TutorialKey.TutorialLevelCompleted, TutorialKey.Welcome, TutorialKey.Climb, TutorialKey.LevelPlayed })
            TutorialManager.Blocks[key].ForceFinish();
        Mountain.Restock();
        // The callback is optional. Boot runs right after it, so anything it saves is already
        // present when the menu builds.
        saved?.Invoke();
        Play.Boot();
    }

    // From the menu into the first level, through its confirm screen.
    static void ClimbLevel1()
    {
        // Half a second lets the confirm screen open, and one second covers the scene load before
        // the scene name is checked.
        Play.Input("click Canvas/LevelSelector/Mountains/Mountain1/Levels/Level1/SelectButton", "wait 0.5",
            "click Canvas/LevelSelector/ConfirmScreen/ClimbButton", "wait 1");
        Assert.Equal("Game", StandIn.ActiveSceneName);
    }

    // Level 1 with a jigsaw reward on layout 131, climbed right, left, ... from the spawn to the reward.
    static void ClimbToAJigsawReward()
    {
        LevelData level = Mountain.LevelsData[0];
        // The reward type and layout are written to the level data before LoadLevel, so the loaded
        // level uses them.
        level.UpdateReward(RewardType.Jigsaw);
        level.UpdateGenerationDataId(131);
        GameManager.LoadLevel(level, Mountain.CharactersData.Characters[0]);
        StandIn.Run(1f);
        // Alternating up-right and up-left jumps repeat every 0.4 s, stopping once the reward
        // screen is active or after 40 jumps. Active asserts the object exists, so the reward
        // screen must be in the scene even while it is hidden. If 40 jumps don't reach the reward,
        // the loop just ends and the later assertions fail instead.
        for (int flip = 0; flip < 40 && !Active("Canvas/RewardScreen"); flip++)
            Play.Input(flip % 2 == 0 ? "UpArrow RightArrow" : "UpArrow LeftArrow", "wait 0.4");
        // Gives the reward screen time to open before the caller checks it.
        Play.Input("wait 1.5");
    }

    static void OpenFromDropdown(string entry)
    {
        // Opens the dropdown, clicks the entry, then waits one second for the screen's entry.
        Play.Input("click Canvas/Dropdown/MenuButton", "click " + Menu + entry, "wait 1");
    }

    /// <summary>
    /// Fails with the path in the message when nothing is found, so a mistyped path is never read
    /// as inactive. It returns activeInHierarchy, so a child under an inactive parent counts as
    /// inactive.
    /// </summary>
    static bool Active(string path)
    {
        GameObject go = StandIn.Find(path);
        Assert.True(go != null, "nothing at " + path);
        return go.activeInHierarchy;
    }

    /// <summary>
    /// Returns the triggers fired on one piece's animator, in order. "Unlock" marks an animated
    /// unlock and "StaticUnlock" a piece shown already unlocked.
    /// </summary>
    static List<string> PieceTriggers(int picture, int piece)
    {
        return Play.Find<Animator>(Pictures + "Pictures/Picture" + picture + "/Pieces/Piece" + piece).Triggers;
    }

    static string ShareText(RewardType type)
    {
        // The expected share text is the first entry in that reward type's list.
        return RewardsAdministrator.GetDataByType(type).screenshootShareTexts[0];
    }

    // Saves a picture's pieces as unlocked in an earlier session (no new-unlock flag in memory).
    static void UnlockedEarlier(int picture, int pieces)
    {
        // Writes false under each of the first `pieces` lock keys, so they load as unlocked
        // without any in-memory new-unlock flag. A count of 0 writes nothing.
        for (int i = 0; i < pieces; i++) ExtendedPlayerPrefs.SetBool(Mountain.jigsawPicturesData[picture].jigsawsData[i].LockKey, false);
    }

    #region Jobs

    [Fact]
    public void CollectionScreenCountsShowsItemsByPageAndOpensThePopupForUnlockedItemsOnly()
    {
        CollectionData data = null;
        ToMenu(() =>
        {
            data = Mountain.collectionData;
            // Only item 6 is unlocked, which gives the counter of 1 unlocked out of 8.
            data.itemsData[6].Lock = false;
        });
        CollectionScreen screen = Play.Find<CollectionScreen>("Canvas/CollectionScreen");
        Animator animator = screen.screen.GetComponent<Animator>();

        OpenFromDropdown("CollectionButton");
        Assert.Equal("1/8", Play.Find<TMPro.TextMeshProUGUI>(Collection + "Counter").text);
        // The first page shows six items, 0 to 5, each placed on the slot with the same index.
        for (int i = 0; i < 8; i++) Assert.Equal(i < 6, Active(Collection + "Items/Item" + i));
        for (int i = 0; i < 6; i++)
        {
            Assert.Same(data.itemsData[i], screen.items[i].ItemData);
            Assert.Equal(StandIn.Find(Collection + "Slots/Slot" + i).transform.position, screen.items[i].transform.position);
        }
        // Item 0 is still locked, so it gets the locked colour, and clicking it must not fire the
        // popup trigger.
        Assert.Equal(screen.items[0].lockedColor, Play.Find<Image>(Collection + "Items/Item0/Icon").color);
        Play.Input("click " + Collection + "Items/Item0");
        Assert.DoesNotContain("PopupEnter", animator.Triggers);

        // The second page: items 6 and 7 on the first two slots, the first page's gone.
        Play.Input("click " + Collection + "PageSelector/NextButton", "wait 1");
        // Page two holds items 6 and 7. Each sits on slot index minus 6, so item 7 lands on slot
        // 1.
        for (int i = 0; i < 8; i++) Assert.Equal(i >= 6, Active(Collection + "Items/Item" + i));
        Assert.Same(data.itemsData[7], screen.items[7].ItemData);
        Assert.Equal(StandIn.Find(Collection + "Slots/Slot1").transform.position, screen.items[7].transform.position);
        // Unlocked items show an untinted white icon, and clicking item 6 opens the popup with its
        // name.
        Assert.Equal(Color.white, Play.Find<Image>(Collection + "Items/Item6/Icon").color);
        Play.Input("click " + Collection + "Items/Item6");
        Assert.Equal("PopupEnter", animator.LastTrigger);
        Assert.Equal(data.itemsData[6].collectableName, Play.Find<TMPro.TextMeshProUGUI>(Collection + "Popup/Name").text);
        // Back to the first page, once the second page's items have entered.
        Play.Input("click " + Collection + "PageSelector/PreviousButton", "wait 1");
        Assert.True(Active(Collection + "Items/Item0"));
        Assert.False(Active(Collection + "Items/Item6"));

        // The new-item badge is cleared.
        Assert.False(data.ItemRecentlyUnlocked);
        Play.Input("click Canvas/Dropdown/MenuButton");
        Assert.False(Active(Menu + "CollectionButton/Badge"));
    }

    [Fact]
    public void CharactersCollectionShowsCharactersInScreenOrderWithLockedOnesTinted()
    {
        List<int> order = null;
        ToMenu(() =>
        {
            // The stored order is the characters list's own; reversed so the screen order shows.
            order = Mountain.CharactersData.charactersScreenOrder;
            // The list is reversed in place before the boot, so the screen must follow the stored
            // order rather than the characters list's order.
            order.Reverse();
            Mountain.CharactersData.GetCharacterDataById(177).Lock = false;
        });

        OpenFromDropdown("CharactersButton");
        for (int i = 0; i < order.Count; i++)
        {
            string path = "Canvas/CharactersCollectionScreen/Screen/Items/Item" + i;
            CharacterCollectionItem item = Play.Find<CharacterCollectionItem>(path);
            Assert.True(Active(path));
            Assert.Equal(order[i], item.CharacterData.UniqueId);
            // Character 161 is expected unlocked without the callback touching it, and 177 was
            // unlocked by the callback. Every other character gets its item's locked colour.
            bool unlocked = order[i] == 161 || order[i] == 177;
            Assert.Equal(unlocked ? Color.white : item.lockedColor, Play.Find<Image>(path + "/Sprite").color);
        }
    }

    [Fact]
    public void JigsawRewardOpensItsPictureWithTheNewPieceAnimatingOnceAndHomeGoesToTheMenu()
    {
        // All JigsawCount pieces of picture 0 are marked unlocked, which leaves picture 0 with no
        // locked piece.
        ToMenu(() => UnlockedEarlier(0, JigsawPictureData.JigsawCount));
        ClimbToAJigsawReward();

        // Picture 0 is complete, so the piece comes from picture 1, whose page opens.
        List<JigsawPictureDataElement> unlocked = Mountain.jigsawPicturesData[1].GetJigsawsWithLockState(false);
        Assert.Single(unlocked);
        int piece = Mountain.jigsawPicturesData[1].jigsawsData.IndexOf(unlocked[0]);
        Assert.True(Active(Pictures + "Pictures/Picture1"));
        // When the picture is opened from a reward, the page selector is hidden, so the player
        // can't leave the rewarded picture.
        Assert.False(Active(Pictures + "PageSelector"));
        Assert.Equal(new[] { "Unlock" }, PieceTriggers(1, piece));
        // Summed over every piece of picture 1, exactly one trigger fired, so no other piece
        // animated.
        Assert.Equal(1, Enumerable.Range(0, JigsawPictureData.JigsawCount).Sum(i => PieceTriggers(1, i).Count));

        // The reward screen's share: the jigsaw's text.
        Play.Input("click Canvas/RewardScreen/ShareButton");
        Assert.Equal(ShareText(RewardType.Jigsaw), Share.LastText);

        // The picture's home button loads the menu scene, and two seconds covers the load.
        Play.Input("click " + Pictures + "HomeButton", "wait 2");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);

        // From the menu: the piece now shows unlocked without animating again.
        OpenFromDropdown("PicturesButton");
        Assert.True(Active(Pictures + "Pictures/Picture1"));
        Assert.True(Active(Pictures + "PageSelector"));
        Assert.False(Active(Pictures + "HomeButton"));
        // The trigger list still holds the reward visit's "Unlock". The menu visit adds only
        // "StaticUnlock", so the piece does not animate twice.
        Assert.Equal(new[] { "Unlock", "StaticUnlock" }, PieceTriggers(1, piece));
    }

    // With every piece unlocked, a jigsaw reward shows the first picture, whose home button leaves.
    [Fact]
    public void AJigsawRewardWithNoPieceLeftShowsTheFirstPictureAndHomeGoesToTheMenu()
    {
        ToMenu(() =>
        {
            // Every picture is fully unlocked, so the reward has no locked piece left to give.
            for (int i = 0; i < Mountain.jigsawPicturesData.Count; i++) UnlockedEarlier(i, JigsawPictureData.JigsawCount);
        });
        ClimbToAJigsawReward();
        // With nothing to unlock, the reward falls back to the first picture.
        Assert.True(Active(Pictures + "Pictures/Picture0"));
        Play.Input("click " + Pictures + "HomeButton", "wait 2");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
    }

    [Fact]
    public void DropdownOpensWithTheAvailableEntriesAndBadgesAndAnEntryClosesIt()
    {
        ToMenu(() =>
        {
            // One new collection item and one new character give the menu button its notification
            // icon at boot.
            Mountain.collectionData.itemsData[0].Lock = false;
            Mountain.CharactersData.GetCharacterDataById(162).Lock = false;
        });
        Assert.True(Active("Canvas/Dropdown/MenuButton/NotificationIcon"));

        Play.Input("click Canvas/Dropdown/MenuButton");
        Assert.True(Active("Canvas/Dropdown/Menu"));
        // Opening the dropdown hides the icon on the menu button and shows each entry's own badge
        // instead.
        Assert.False(Active("Canvas/Dropdown/MenuButton/NotificationIcon"));
        foreach (string entry in new[] { "CollectionButton", "PicturesButton", "CharactersButton", "CollectionButton/Badge", "CharactersButton/Badge" })
            Assert.True(Active(Menu + entry), entry);
        // The IAP and settings entries stay hidden even in a dropdown that is otherwise fully
        // unlocked.
        Assert.False(Active(Menu + "IAPButton"));
        Assert.False(Active(Menu + "SettingsButton"));

        Play.Input("click " + Menu + "CharactersButton", "wait 1");
        Assert.True(Active("Canvas/CharactersCollectionScreen/Screen"));
        Assert.False(Active("Canvas/Dropdown/Menu"));
        // The collection item is still new; the character was seen.
        Assert.True(Active("Canvas/Dropdown/MenuButton/NotificationIcon"));
        Play.Input("click Canvas/Dropdown/MenuButton");
        Assert.True(Active(Menu + "CollectionButton/Badge"));
        Assert.False(Active(Menu + "CharactersButton/Badge"));
    }

    [Fact]
    public void SettingsShowTheSavedStateAndSaveTheToggles()
    {
        ToMenu(() => ExtendedPlayerPrefs.SetBool(SettingsController.MusicMuteStateKey, true));
        // Read before any input, so the music volume comes from the saved mute flag when the game
        // boots.
        Assert.Equal(-80f, AudioManager.GetVolumeForTrack(ACollectionGroup.MUSIC));

        Play.Input("click Canvas/Settings/SettingsButton", "wait 0.1");
        Toggle music = Play.Find<Toggle>(Settings + "MusicToggle");
        Toggle sfx = Play.Find<Toggle>(Settings + "SFXToggle");
        Toggle notifications = Play.Find<Toggle>(Settings + "NotificationsToggle");
        Assert.False(music.isOn);
        Assert.True(sfx.isOn);
        Assert.True(notifications.isOn);
        // The toggle's image uses its off sprite while off and its on sprite while on, matching
        // the saved state.
        Assert.Same(music.GetComponent<CustomToggle>().offSprite, music.image.sprite);
        Assert.Same(sfx.GetComponent<CustomToggle>().onSprite, sfx.image.sprite);

        // Each click flips one setting. Music unmutes to 0 and its sprite switches, SFX mutes and
        // is saved, and notifications are disabled.
        Play.Input("click " + Settings + "MusicToggle", "click " + Settings + "SFXToggle", "click " + Settings + "NotificationsToggle");
        Assert.False(ExtendedPlayerPrefs.GetBool(SettingsController.MusicMuteStateKey));
        Assert.Equal(0f, AudioManager.GetVolumeForTrack(ACollectionGroup.MUSIC));
        Assert.Same(music.GetComponent<CustomToggle>().onSprite, music.image.sprite);
        Assert.True(ExtendedPlayerPrefs.GetBool(SettingsController.SFXMuteStateKey));
        Assert.Equal(-80f, AudioManager.GetVolumeForTrack(ACollectionGroup.SFX));
        Assert.False(NotificationScheduler.Enabled);

        // The link button records exactly one opened URL. The close button hides the screen after
        // its one-second exit.
        Play.Input("click " + Settings + "HyperButton", "click " + Settings + "CloseButton", "wait 1");
        Assert.Equal(new[] { "https://rensavia.com/" }, Application.OpenedUrls);
        Assert.False(Active(Settings.TrimEnd('/')));
    }

    [Fact]
    public void MutedMusicStaysSilentInALevel()
    {
        ToMenu(() => ExtendedPlayerPrefs.SetBool(SettingsController.MusicMuteStateKey, true));
        ClimbLevel1();
        // The saved mute flag also applies after the move into the game scene.
        Assert.Equal(-80f, AudioManager.GetVolumeForTrack(ACollectionGroup.MUSIC));
    }

    [Fact]
    public void NotificationsAreScheduledOnPauseCancelledOnResumeAndNoneWhenDisabled()
    {
        Play.ToMainMenu();

        Play.Input("background");
        // Going to the background schedules the reminders in order. The first falls within ten
        // seconds of an hour, which leaves room for time spent during the run.
        int[] seconds = Notifications.Scheduled.Select(n => n.seconds).ToArray();
        Assert.Equal(7, seconds.Length);
        Assert.InRange(seconds[0], 3590, 3600);
        // After the first, the delays are fixed hour counts. For example, 168 h gives 604800 s.
        Assert.Equal(new[] { 1, 6, 12, 24, 48, 168 }.Select(h => h * 3600), seconds.Skip(1));
        // Returning to the foreground cancels everything that was scheduled.
        Play.Input("foreground");
        Assert.Empty(Notifications.Scheduled);

        // Once the toggle has disabled notifications, going to the background schedules nothing.
        Play.Input("click Canvas/Settings/SettingsButton", "click " + Settings + "NotificationsToggle", "background");
        Assert.Empty(Notifications.Scheduled);
    }

    [Fact]
    public void NotificationsAreScheduledOnPauseInALevelToo()
    {
        ToMenu();
        ClimbLevel1();
        Play.Input("background");
        // A level scene schedules the same seven notifications as the menu does.
        Assert.Equal(7, Notifications.Scheduled.Count);
    }

    [Fact]
    public void ShareButtonsHandTheShareServiceTheTextOfTheirRewardTypeAndTheObjectsToHideAndShow()
    {
        ToMenu();
        // Each entry holds the input that opens a screen ('|' separates commands), the screen's
        // path prefix and the reward type whose share text it uses. The gacha screen shares the
        // character text.
        var shares = new[]
        {
            ("click Canvas/Dropdown/MenuButton|click " + Menu + "CollectionButton", Collection, RewardType.CollectionItem),
            ("click Canvas/Dropdown/MenuButton|click " + Menu + "CharactersButton", "Canvas/CharactersCollectionScreen/Screen/", RewardType.MountainCharacter),
            ("click Canvas/Dropdown/MenuButton|click " + Menu + "PicturesButton", Pictures, RewardType.Jigsaw),
            ("click Canvas/GachaScreen/GachaButton", "Canvas/GachaScreen/Screen/", RewardType.MountainCharacter),
        };
        foreach (var (open, screen, type) in shares)
        {
            Play.Input(open.Split('|'));
            Play.Input("wait 1", "click " + screen + "ShareButton");
            Assert.Equal(ShareText(type), Share.LastText);
            // The screenshot hides the share and close buttons and shows only the logo.
            Assert.Contains(StandIn.Find(screen + "ShareButton"), Share.mainScreenshot.goToHide);
            Assert.Contains(StandIn.Find(screen + "CloseButton"), Share.mainScreenshot.goToHide);
            Assert.Equal(new[] { StandIn.Find(screen + "ShareLogo") }, Share.mainScreenshot.goToShow);
        }
    }

    #endregion

    #region Rules

    [Fact]
    public void DropdownHidesTheEntriesThatWaitForTheClimbTutorialAndShowsNoBadgeWhenNothingIsNew()
    {
        // A plain boot without ToMenu leaves the Climb tutorial unfinished, and nothing is marked
        // new.
        Play.ToMainMenu();
        Assert.False(Active("Canvas/Dropdown/MenuButton/NotificationIcon"));

        Play.Input("click Canvas/Dropdown/MenuButton");
        Assert.True(Active(Menu + "CollectionButton"));
        // The pictures and characters entries wait for the Climb tutorial, so only the collection
        // entry shows.
        Assert.False(Active(Menu + "PicturesButton"));
        Assert.False(Active(Menu + "CharactersButton"));
        Assert.False(Active(Menu + "CollectionButton/Badge"));

        // The close button hides the dropdown after its one-second exit and brings back no icon.
        Play.Input("click " + Menu + "CloseButton", "wait 1");
        Assert.False(Active("Canvas/Dropdown/Menu"));
        Assert.False(Active("Canvas/Dropdown/MenuButton/NotificationIcon"));
    }

    [Fact]
    public void JigsawPagesShowEarlierPiecesWithoutAnimatingAndSwitchOnceEachPictureHasOpened()
    {
        ToMenu(() => UnlockedEarlier(0, 3));

        OpenFromDropdown("PicturesButton");
        // The page selector shows one active node per picture, five in all.
        Assert.Equal(5, Play.Find<PageSelector>(Pictures + "PageSelector").nodes.Count(n => n.gameObject.activeSelf));
        Assert.True(Active(Pictures + "Pictures/Picture0"));
        // Pieces unlocked in an earlier session show with "StaticUnlock" only, and locked piece 3
        // gets no trigger.
        for (int i = 0; i < 3; i++) Assert.Equal(new[] { "StaticUnlock" }, PieceTriggers(0, i));
        Assert.Empty(PieceTriggers(0, 3));

        // Each switch waits for the picture's enter; previous from the first page wraps to the last.
        Play.Input("click " + Pictures + "PageSelector/NextButton", "wait 1");
        Assert.True(Active(Pictures + "Pictures/Picture1"));
        Assert.False(Active(Pictures + "Pictures/Picture0"));
        // Going back twice from picture 1 goes first to picture 0 and then wraps to the last,
        // picture 4. Each click waits one second for the picture's entry.
        Play.Input("click " + Pictures + "PageSelector/PreviousButton", "wait 1", "click " + Pictures + "PageSelector/PreviousButton", "wait 1");
        Assert.True(Active(Pictures + "Pictures/Picture4"));
        Assert.False(Active(Pictures + "Pictures/Picture1"));
    }

    [Fact]
    public void NotificationsWhileTheRestockTimerRunsGiveItsTimeLeftAndNoUnfinishedMountainReminder()
    {
        ToMenu();
        // Marking every level's reward as taken and reloading the menu starts the mountain's
        // restock timer.
        foreach (LevelData level in Mountain.LevelsData) level.Reward.Taked = true;
        GameManager.LoadMainMenu();
        StandIn.Run(1f);
        Assert.True(Mountain.RestockTimerStarted);
        // The restock date is moved 30 minutes back, so the timer's remaining time is shorter than
        // the plain hour-long first reminder.
        DatesManager.UpdateDate("LastMountainRestockDate_M1", DateTime.Now.AddMinutes(-30));

        Play.Input("background");
        int[] seconds = Notifications.Scheduled.Select(n => n.seconds).ToArray();
        // The first notification carries the remaining restock time, between 1790 and 1800 s.
        Assert.InRange(seconds[0], 1790, 1800);
        // The 1-hour entry from the plain menu case is missing, and the remaining fixed delays
        // follow.
        Assert.Equal(new[] { 6, 12, 24, 48, 168 }.Select(h => h * 3600), seconds.Skip(1));
    }

    #endregion
}
