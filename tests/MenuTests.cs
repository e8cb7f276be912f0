/*
 * Drives the main menu after a boot and checks the scripts under it: level selection and climbing,
 * the character selector, the mountain restock and its timer, reward swaps, free and bought lives,
 * the store and its page selector, coin packs and the gacha. Menu finishes the first four tutorial
 * steps and restocks mountain 1. It then runs the caller's prepare step on that state, boots and
 * requires MainMenu; prefs are edited in prepare because the boot reads them. Helpers read UI by
 * scene path, and the date helpers save dates relative to now, so timers start part-way through.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's jobs (J10-J16) and the rules under them.
public class MenuTests
{
    /// <summary>
    /// Scene paths joined with child names. Most end in a slash so a child can be appended straight
    /// on.
    /// </summary>
    const string Selector = "Canvas/LevelSelector/";
    const string Levels = Selector + "Mountains/Mountain1/Levels/";
    const string Characters = "Canvas/CharacterSelector/Scroll/Content/";
    const string Lives = "Canvas/Lives/";
    const string Store = "Store(Clone)/";
    const string Gacha = "Canvas/GachaScreen/";
    const string Confirm = Selector + "ConfirmScreen/";
    const string RestockScreen = Selector + "RestockScreen/";

    static MountainData Mountain => MountainsAdministrator.MountainsData[0];

    // A returning player past the menu's first tutorial steps; prepare edits the prefs first.
    static void Menu(Action prepare = null)
    {
        foreach (TutorialKey key in new[] { TutorialKey.TutorialLevelCompleted, TutorialKey.Welcome, TutorialKey.Climb, TutorialKey.LevelPlayed })
            TutorialManager.Blocks[key].ForceFinish();
        Mountain.Restock();
        prepare?.Invoke();
        Play.Boot();
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
    }

    static CharacterData Character(int id) => Mountain.CharactersData.GetCharacterDataById(id);
    static string Text(string path) => Play.Find<TextMeshProUGUI>(path).text;
    /// <summary>
    /// TrimEnd lets a prefix constant that ends in a slash be passed as a path of its own.
    /// </summary>
    static bool Active(string path) => StandIn.Find(path.TrimEnd('/')).activeInHierarchy;
    /// <summary>
    /// Checks interactable, not active, since a button can be shown and still refuse clicks.
    /// </summary>
    static bool Pressable(string path) => Play.Find<Button>(path).interactable;
    /// <summary>
    /// The indicator's parent is compared against Node(i) below to tell which page node is
    /// selected.
    /// </summary>
    static Transform Indicator => Play.Find<PageSelector>(Store + "PageSelector").selectionIndicator.parent;
    static Transform Node(int i) => StandIn.Find(Store + "PageSelector/Nodes/Node" + i).transform;
    /// <summary>
    /// Angle between two rotations in degrees, 2·acos|dot|. The dot is clamped to 1 so rounding
    /// cannot push acos out of its domain, and identical rotations give 0.
    /// </summary>
    static float Angle(Quaternion a, Quaternion b) => 2 * MathF.Acos(Math.Min(1f, Math.Abs(Quaternion.Dot(a, b)))) * 180 / MathF.PI;

    /// <summary>
    /// Marks each level's saved reward as taken. Tests call it from prepare so the boot sees it.
    /// </summary>
    static void TakeAllRewards()
    {
        foreach (LevelData level in Mountain.LevelsData) level.Reward.Taked = true;
    }

    // Saved dates, under the scripts' own keys.
    static void FreeLivesClaimedAgo(double seconds) =>
        DatesManager.UpdateDate(LivesManager.LastFreeLivesClaimDateKey, DateTime.Now.AddSeconds(-seconds));

    /// <summary>
    /// Sets the started flag and moves the saved restock date back by time, so the menu reads a
    /// timer that has already run that long.
    /// </summary>
    static void RestockTimerStartedAgo(TimeSpan time)
    {
        ExtendedPlayerPrefs.SetBool(Mountain.RestockTimerStartedKey, true);
        DatesManager.UpdateDate("LastMountainRestockDate_M" + Mountain.mountainId, DateTime.Now - time);
    }

    // J10
    [Fact]
    public void LevelsShowTheirRewardsAndClimbLoadsTheSelectedLevelWithTheCurrentCharacter()
    {
        Play.Fresh();
        Menu(() =>
        {
            // Level 2 saved with a reward id no reward has: no reward.
            Mountain.ForceLevelsDataInitialization(); // as relaunched: the restock already shown
            // Level 2's select button is then not interactable, and its animator rests in Sleep.
            PlayerPrefs.SetString(Mountain.LevelsData[1].RewardDataKey, "0");
            // 177 is unlocked before the boot so it can be chosen later, while 199 stays locked.
            Character(177).Lock = false;
        });

        // The four levels other than 2 each show their reward icon, both on the level and, for
        // level 3, on the confirm screen.
        foreach (int i in new[] { 1, 3, 4, 5 })
        {
            Assert.NotNull(Mountain.LevelsData[i - 1].Reward.RewardData.icon);
            Assert.Same(Mountain.LevelsData[i - 1].Reward.RewardData.icon, Play.Find<Image>(Levels + "Level" + i + "/Reward/Reward").sprite);
            Assert.True(Pressable(Levels + "Level" + i + "/SelectButton"));
        }
        Assert.False(Pressable(Levels + "Level2/SelectButton"));
        Assert.Equal("Sleep", Play.Find<Animator>(Levels + "Level2").CurrentState);

        LevelData level3 = Mountain.LevelsData[2];
        Play.Input("click " + Levels + "Level3/SelectButton", "wait 0.5");
        Assert.True(Active(Confirm));
        Assert.NotNull(level3.mountainFaceSprite);
        Assert.Same(level3.mountainFaceSprite, Play.Find<Image>(Confirm + "Face").sprite);
        Assert.Same(level3.Reward.RewardData.icon, Play.Find<Image>(Confirm + "Reward").sprite);

        // Focusing the locked 199 hides the climb button, and focusing 177 brings it back. The
        // climb then loads level 3 with 177.
        Play.Input("click " + Characters + "Character199/FocusButton");
        Assert.False(Active(Confirm + "ClimbButton"));
        Play.Input("click " + Characters + "Character177/FocusButton");
        Assert.True(Active(Confirm + "ClimbButton"));

        Play.Input("click " + Confirm + "ClimbButton", "wait 1");
        Assert.Equal("Game", StandIn.ActiveSceneName);
        Assert.Same(level3, GameManager.LoadedLevelData);
        Assert.Same(Character(177), GameManager.LoadedCharacterData);
    }

    [Fact]
    public void TheCoinCounterShowsTheSavedCountAfterABoot()
    {
        Play.Fresh();
        Menu(() => CurrencyManager.CoinCount = 42);
        Assert.Equal("42", Text(Selector + "CoinsCounter/Text"));
    }

    // Events queued before the menu starts play, and the menu takes input once they end.
    [Fact]
    public void EventsQueuedBeforeTheMenuStartsPlayThenTheMenuTakesInput()
    {
        Play.Fresh();
        int started = 0;
        // The handler adds the event while MainMenu loads, before the menu has started running
        // events. It is not unsubscribed.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MainMenu") MainMenuController.Instance.AddEvent("Event", new MainMenuEvent(0, () => started++));
        };
        Menu();
        Assert.Equal(1, started);
        // While the event runs, the interaction blocker is up. After EndEvent and a one-second
        // wait the menu takes input again.
        Assert.True(Active("Canvas/InteractionBlocker"));
        MainMenuController.Instance.EndEvent("Event");
        Play.Input("wait 1");
        Assert.False(Active("Canvas/InteractionBlocker"));
    }

    // The climb button follows the character chosen before the confirm screen first opens too.
    [Fact]
    public void ClimbIsHiddenForALockedCharacterChosenBeforeTheConfirmScreenFirstOpens()
    {
        Play.Fresh();
        Menu();
        // Character 199 is focused before the confirm screen has ever opened, and the climb button
        // still hides.
        Play.Input("click " + Characters + "Character199/FocusButton", "click " + Levels + "Level1/SelectButton", "wait 0.5");
        Assert.True(Active(Confirm));
        Assert.False(Active(Confirm + "ClimbButton"));
    }

    // J11
    [Fact]
    public void FocusChangesTheSpinningCharacterAndTheLastUnlockedChoiceIsKeptAcrossLaunches()
    {
        Play.Fresh();
        // A unique temp prefs file lets the saved choice outlive Play.Fresh and be read by the
        // second boot. The file is deleted after that boot.
        string prefs = Path.Combine(Path.GetTempPath(), "MenuTests-" + Guid.NewGuid() + ".json");
        StandIn.PrefsFile = prefs;
        Menu(() => Character(177).Lock = false);
        var selector = Play.Find<CharacterSelectorManager>("Canvas/CharacterSelector");
        // 161 is the character selected on this menu before any focus click.
        Assert.Equal(161, selector.CurrentCharacter.characterData.UniqueId);
        Transform model161 = Play.Find<Transform>(Characters + "Character161/Model");
        Transform model177 = Play.Find<Transform>(Characters + "Character177/Model");
        Quaternion start161 = model161.rotation, start177 = model177.rotation;
        // Half a second of spinning must turn the selected model by more than 10 degrees.
        Play.Input("wait 0.5");
        Assert.True(Angle(start161, model161.rotation) > 10);

        Play.Input("click " + Characters + "Character177/FocusButton", "wait 0.5");
        Assert.Equal(177, selector.CurrentCharacter.characterData.UniqueId);
        Assert.True(Angle(start177, model177.rotation) > 10);
        // Once it loses focus, 161 is back at the start rotation that every model shares, within a
        // tenth of a degree.
        Assert.True(Angle(start177 /* every model's start */, model161.rotation) < 0.1f);

        // A locked character is shown but not remembered.
        Play.Input("click " + Characters + "Character199/FocusButton");
        Assert.Equal(199, selector.CurrentCharacter.characterData.UniqueId);

        // Save writes to the prefs file. After Fresh and a boot from the same file, the last
        // unlocked choice, 177, is selected rather than the locked 199.
        PlayerPrefs.Save();
        Play.Fresh();
        StandIn.PrefsFile = prefs;
        Play.Boot();
        File.Delete(prefs);
        Assert.Equal(177, Play.Find<CharacterSelectorManager>("Canvas/CharacterSelector").CurrentCharacter.characterData.UniqueId);
    }

    // J12
    [Fact]
    public void TakingAllRewardsStartsTheRestockTimerAndCoinsRestockTheMountain()
    {
        Play.Fresh();
        Menu(() =>
        {
            TakeAllRewards();
            TutorialManager.Blocks[TutorialKey.MountainRestock].ForceFinish();
            foreach (LevelData level in Mountain.LevelsData) level.UpdateGenerationDataId(0);
        });
        int restocks = Mountain.RestockTimes;
        Assert.True(Mountain.RestockTimerStarted);
        Assert.True(Active(Selector + "RestockButton"));
        // With the timer just started, the countdown shows just under an hour, 00:59:5x.
        Assert.Matches(@"^00:59:5\d$", Text(Selector + "RestockButton/LeftTime"));

        // While the timer runs the button opens the restock screen; too few coins do nothing.
        CurrencyManager.CoinCount = Mountain.restockPrice - 1;
        Play.Input("click " + Selector + "RestockButton", "click " + RestockScreen + "CoinsRestockButton");
        Assert.True(Active(RestockScreen));
        Assert.Equal(Mountain.restockPrice.ToString(), Text(RestockScreen + "CoinsRestockButton/Price"));
        Assert.Equal(restocks, Mountain.RestockTimes);
        Assert.Equal(Mountain.restockPrice - 1, CurrencyManager.CoinCount);

        // Paying from price + 5 coins leaves 5. After the three-second wait the restock has run,
        // and the screen, the button and the timer are all gone.
        CurrencyManager.CoinCount = Mountain.restockPrice + 5;
        Play.Input("click " + RestockScreen + "CoinsRestockButton", "wait 3");
        Assert.Equal(5, CurrencyManager.CoinCount);
        Assert.Equal(restocks + 1, Mountain.RestockTimes);
        Assert.False(Active(RestockScreen));
        Assert.False(Active(Selector + "RestockButton"));
        Assert.False(Mountain.RestockTimerStarted);
        // Every level has its reward back with its icon, and each level's difficult equals that of
        // its new generation data.
        for (int i = 1; i <= 5; i++)
        {
            LevelData level = Mountain.LevelsData[i - 1];
            Assert.False(level.Reward.Taked);
            Assert.Same(level.Reward.RewardData.icon, Play.Find<Image>(Levels + "Level" + i + "/Reward/Reward").sprite);
            Assert.Equal(level.difficult, level.GenerationData.difficult);
        }
        Assert.Equal(RewardType.Jigsaw, Mountain.LevelsData[0].Reward.Type);
    }

    [Fact]
    public void TheRestockScreenIsFreeWhileTheRestockTutorialRunsAndItsFreeRestockEndsTheStep()
    {
        Play.Fresh();
        Menu(TakeAllRewards);
        // All rewards taken while the restock step is unfinished triggers that step on the boot.
        Assert.True(TutorialManager.Triggered(TutorialKey.MountainRestock));
        int restocks = Mountain.RestockTimes;

        // The tutorial lifts the restock button over its screen.
        Play.Input("click Canvas/Tutorials/MountainRestock/Screen/RestockButton");
        // While the tutorial runs, the screen offers only the free restock, with no paid restock
        // and no close button.
        Assert.True(Active(RestockScreen + "FreeRestockButton"));
        Assert.False(Active(RestockScreen + "CoinsRestockButton"));
        Assert.False(Active(RestockScreen + "CloseButton"));
        Play.Input("click " + RestockScreen + "FreeRestockButton", "wait 3");
        Assert.Equal(restocks + 1, Mountain.RestockTimes);
        Assert.False(Active(RestockScreen));
        Assert.True(TutorialManager.Finished(TutorialKey.MountainRestock));
        Assert.False(Active("Canvas/Tutorials/MountainRestock/Screen"));
        // The menu's restock button object still exists after the tutorial ends.
        Assert.NotNull(StandIn.Find(Selector + "RestockButton"));
    }

    // MountainData's restock timer: not started while a reward is left; a started timer keeps its
    // date across launches; run out, the mountain restocks by itself.
    [Fact]
    public void TheRestockTimerStartsOnceKeepsItsDateAndRestocksWhenItRunsOut()
    {
        Play.Fresh();
        Menu(() =>
        {
            // Level 1's reward is left untaken, so there is no timer, no button and no restock
            // possible.
            for (int i = 1; i < Mountain.LevelsData.Count; i++) Mountain.LevelsData[i].Reward.Taked = true;
        });
        Assert.False(Mountain.RestockTimerStarted);
        Assert.False(Active(Selector + "RestockButton"));
        Assert.False(Mountain.CanRestock);

        // A second boot with every reward taken and the timer started 30 minutes ago shows
        // 00:30:00 or just under.
        Play.Fresh();
        Menu(() =>
        {
            TakeAllRewards();
            TutorialManager.Blocks[TutorialKey.MountainRestock].ForceFinish();
            RestockTimerStartedAgo(TimeSpan.FromMinutes(30));
        });
        int restocks = Mountain.RestockTimes;
        Assert.Matches(@"^00:(29:5\d|30:00)$", Text(Selector + "RestockButton/LeftTime"));

        // Moved back two hours, past the hour-long timer, the mountain restocks by itself within
        // three seconds.
        RestockTimerStartedAgo(TimeSpan.FromHours(2));
        Play.Input("wait 3");
        Assert.Equal(restocks + 1, Mountain.RestockTimes);
        Assert.False(Mountain.RestockTimerStarted);
        Assert.False(Active(Selector + "RestockButton"));
    }

    // A mountain with fewer levels than its selector has elements restocks its levels and ends.
    [Fact]
    public void ARestockOfFewerLevelsThanElementsEndsWithTheLastLevel()
    {
        Play.Fresh();
        Menu();
        // Removing level 5 leaves four levels for the selector's five elements, and onRestockEnd
        // must still fire.
        Mountain.LevelsData.RemoveAt(4);
        bool ended = false;
        Play.Find<LevelSelectorMountain>(Selector + "Mountains/Mountain1").onRestockEnd.AddListener(() => ended = true);
        Mountain.Restock();
        Play.Input("wait 3");
        Assert.True(ended);
    }

    // A menu loaded again leaves the earlier one's restock button alone.
    [Fact]
    public void ARestockAfterTheMenuReloadsReachesOnlyTheNewMenu()
    {
        Play.Fresh();
        Menu();
        // The first menu's restock button animator, kept across the reload. The restock after the
        // reload sends Exit only to the new menu's button.
        Animator before = Play.Find<Animator>(Selector + "RestockButton");
        GameManager.LoadMainMenu();
        Play.Input("wait 1");
        Mountain.Restock();
        Assert.Equal("Exit", Play.Find<Animator>(Selector + "RestockButton").LastTrigger);
        Assert.DoesNotContain("Exit", before.Triggers);
    }

    // RewardsGenerationData: a second jigsaw or collection item turns into the other kind and
    // leaves the one it replaced to later levels.
    [Fact]
    public void ARewardSwappedForTheOtherKindStaysForLaterLevels()
    {
        Play.Fresh();
        // Short names for the reward kinds in the expected arrays.
        const RewardType J = RewardType.Jigsaw, I = RewardType.CollectionItem, C = RewardType.Coins;
        RewardType[] Restocked()
        {
            Mountain.Restock();
            return Mountain.LevelsData.Select(l => l.Reward.Type).ToArray();
        }
        foreach (CharacterData character in Mountain.CharactersData.Characters) character.Lock = false;
        var pieces = Mountain.jigsawPicturesData.SelectMany(p => p.jigsawsData).ToList();

        // Levels ask [J, I], [I, J], [M, J], [C], [M, I]; two pieces left: level 3's jigsaw turns
        // into an item, level 5's item into the second piece.
        foreach (JigsawPictureDataElement piece in pieces.Skip(2)) piece.Lock = false;
        Assert.Equal(new[] { J, I, I, C, J }, Restocked());

        // Pieces enough, three items left, level 4 asking [I]: its item turns into a jigsaw and
        // level 5 still finds one (and turns it into a jigsaw too).
        foreach (JigsawPictureDataElement piece in pieces) piece.Lock = true;
        foreach (CollectionItemData item in Mountain.collectionData.itemsData.Skip(3)) item.Lock = false;
        // Level 4's first choice changes from coins to an item.
        Mountain.LevelsData[3].rewardGenerationConfig.posibleRewards[0] = I;
        Assert.Equal(new[] { J, I, I, J, J }, Restocked());
    }

    // J13
    [Fact]
    public void FreeLivesAccrueAndAreClaimedAndTheTotalButtonOpensTheLivesStore()
    {
        Play.Fresh();
        // Claimed 1299.5 s ago: two 600 s lives are free and 99.5 s of the third have passed. That
        // leaves 500.5 s, shown as 08:20, and a slider of 1 − 500/600 ≈ 0.17.
        Menu(() => FreeLivesClaimedAgo(1299.5));
        Play.Input("wait 0.1");
        Assert.Equal("+2", Text(Lives + "FreeLives/Lives"));
        Assert.Equal("08:20", Text(Lives + "FreeLives/LeftTime"));
        Assert.Equal(1 - 500f / 600, Play.Find<Image>(Lives + "FreeLives/Slider").fillAmount, 2);

        // The claim adds both lives to the total and keeps the time left to the next one.
        Play.Input("click " + Lives + "ClaimButton", "wait 2");
        Assert.Equal(2, LivesManager.TotalLives);
        Assert.Equal("2", Text(Lives + "TotalLives/Text"));
        Assert.Equal("0", Text(Lives + "FreeLives/Lives"));
        Assert.Equal("08:20", Text(Lives + "FreeLives/LeftTime"));

        // The total button opens the store on the lives page. Buying lives costs
        // LivesForCoinsPrice, which leaves the extra 10 coins, and the menu total updates.
        Play.Input("click " + Lives + "TotalLives/TotalLivesButton", "wait 0.5");
        Assert.True(Active(Store + "Pages/Lives"));
        Assert.Equal("2", Text(Store + "Pages/Lives/TotalLives"));
        CurrencyManager.CoinCount = LivesManager.LivesForCoinsPrice + 10;
        Play.Input("click " + Store + "Pages/Lives/LivesForCoins");
        Assert.Equal(10, CurrencyManager.CoinCount);
        Assert.Equal(2 + LivesManager.LivesObtainedForCoins, LivesManager.TotalLives);
        Assert.Equal(LivesManager.TotalLives.ToString(), Text(Lives + "TotalLives/Text"));

        // Unpaid: nothing; paid: infinite lives, the store closes.
        Play.Input("click " + Store + "Pages/Lives/InfiniteLives", "wait 1");
        Assert.False(LivesManager.InfiniteLives);
        Assert.True(Active(Store + "Pages/Lives"));
        Hyper.IAP.SetPaid(true);
        Play.Input("click " + Store + "Pages/Lives/InfiniteLives", "wait 1");
        Assert.True(LivesManager.InfiniteLives);
        Assert.Equal("Infinite", Text(Lives + "TotalLives/Text"));
        Assert.False(Active(Store));
    }

    // LivesManager: one free life per timeForAddFreeLive seconds since the claim, three at most;
    // a claim keeps the progress toward the next one.
    [Fact]
    public void FreeLivesFollowTheElapsedTimeUpToThreeAndAClaimKeepsTheProgress()
    {
        Play.Fresh();
        int step = LivesManager.TimeForAddFreeLive; // 600
        Assert.Equal(3, LivesManager.FreeLives); // never claimed
        Assert.Equal(TimeSpan.Zero, LivesManager.LeftTimeForAllFreeLives);
        // Each pair is seconds since the claim and free lives: floor(ago / 600) capped at 3, so
        // 1300 gives 2. Time to all three is 1800 − ago, never below 0.
        foreach ((double ago, int lives) in new[] { (10.0, 0), (599.0, 0), (601.0, 1), (1300.0, 2), (1801.0, 3), (100000.0, 3) })
        {
            FreeLivesClaimedAgo(ago);
            Assert.Equal(lives, LivesManager.FreeLives);
            Assert.Equal(Math.Max(0, 3 * step - ago), LivesManager.LeftTimeForAllFreeLives.TotalSeconds, 0);
        }

        // 1300 s is 100 s past the second life, so the next one is 500 s away. The reset keeps
        // those 100 s as time since the claim.
        FreeLivesClaimedAgo(1300);
        Assert.Equal(500, LivesManager.LeftTimeForOneFreeLive.TotalSeconds, 0);
        LivesManager.ResetFreeLives();
        Assert.Equal(0, LivesManager.FreeLives);
        Assert.Equal(100, LivesManager.TimeFromLastFreeLivesClaim.TotalSeconds, 0);

        // Past the cap, 100000 s ago, no progress is kept and the reset starts the time at 0.
        FreeLivesClaimedAgo(100000);
        LivesManager.ResetFreeLives();
        Assert.Equal(0, LivesManager.FreeLives);
        Assert.Equal(0, LivesManager.TimeFromLastFreeLivesClaim.TotalSeconds, 0);

        // In the menu: three lives are ready to claim; with none, the claim opens the lives store.
        Menu(() => FreeLivesClaimedAgo(100000));
        Play.Input("wait 0.1");
        Assert.Equal("+3", Text(Lives + "FreeLives/Lives"));
        Assert.True(Play.Find<Animator>(Lives + "FreeLives").GetBool("Ready"));
        // The first claim takes all three lives. The second claim, with none left, opens the lives
        // store instead.
        Play.Input("click " + Lives + "ClaimButton", "wait 2", "click " + Lives + "ClaimButton", "wait 0.5");
        Assert.Equal(3, LivesManager.TotalLives);
        Assert.False(Play.Find<Animator>(Lives + "FreeLives").GetBool("Ready"));
        Assert.True(Active(Store + "Pages/Lives"));
    }

    // J14
    [Fact]
    public void TheStoreOpensOnTheAskedPageWithoutTheExcludedOnesAndSwitchesPages()
    {
        Play.Fresh();
        Menu();
        Play.Input("click " + Lives + "TotalLives/TotalLivesButton", "wait 0.5");
        Assert.Equal("Lives", Text(Store + "Header/ScreenName"));
        Assert.True(Active(Store + "Pages/Lives"));
        // Opened from the lives button, the store has two pages, so the third node is hidden. Next
        // goes from Lives to Gacha, and IAP never shows.
        Assert.False(Node(2).gameObject.activeSelf);

        Play.Input("click " + Store + "PageSelector/Next", "wait 1");
        Assert.Equal("Gacha", Text(Store + "Header/ScreenName"));
        Assert.True(Active(Store + "Pages/Gacha"));
        Assert.False(Active(Store + "Pages/Lives"));
        Assert.False(Active(Store + "Pages/IAP"));

        Play.Input("click " + Store + "Header/CloseButton", "wait 1");
        Assert.False(Active(Store));
    }

    // StoreManager.Open: the pages left after the exclusions, in order, and the selector sized to
    // them, each time it opens.
    [Fact]
    public void EachOpeningOfTheStoreKeepsOnlyThePagesNotExcluded()
    {
        Play.Fresh();
        Menu();
        int closes = 0;
        // Excluding Gacha and IAP leaves one page, and the page selector hides.
        StoreManager.Open(StoreScreenType.Lives, () => closes++, StoreScreenType.Gacha, StoreScreenType.IAP);
        Play.Input("wait 0.5");
        Assert.False(Active(Store + "PageSelector"));
        Play.Input("click " + Store + "Header/CloseButton", "wait 1");

        // With only Gacha excluded, the pages are Lives and IAP: two nodes, with the indicator on
        // the first.
        StoreManager.Open(StoreScreenType.Lives, StoreScreenType.Gacha);
        Play.Input("wait 0.5");
        Assert.True(Active(Store + "PageSelector"));
        Assert.False(Node(2).gameObject.activeSelf);
        Assert.Same(Node(0), Indicator);
        Play.Input("click " + Store + "PageSelector/Next", "wait 1");
        Assert.Equal("Coins", Text(Store + "Header/ScreenName"));
        Assert.True(Active(Store + "Pages/IAP"));
        Play.Input("click " + Store + "Header/CloseButton", "wait 1");
        // The close callback goes with the opening that gave it.
        Assert.Equal(1, closes);

        // With no exclusions all three nodes are back, and opening on IAP puts the indicator on
        // node 2, titled Coins.
        StoreManager.Open(StoreScreenType.IAP);
        Play.Input("wait 0.5");
        Assert.True(Node(2).gameObject.activeSelf);
        Assert.Same(Node(2), Indicator);
        Assert.Equal("Coins", Text(Store + "Header/ScreenName"));
    }

    // PageSelector: wraps at both ends, and takes no input until the page change ends.
    [Fact]
    public void ThePageSelectorWrapsAtBothEndsAndWaitsForThePageChange()
    {
        Play.Fresh();
        Menu();
        StoreManager.Open(StoreScreenType.Gacha);
        Play.Input("wait 0.5");
        var selector = Play.Find<PageSelector>(Store + "PageSelector");
        var changes = new System.Collections.Generic.List<(int, int)>();
        selector.onSelectionChange.AddListener((previous, current) => changes.Add((previous, current)));

        // The first of two quick clicks wraps from page 0 to page 2. The second is ignored while
        // the change runs, and Next stays non-interactable until the wait ends.
        Play.Input("click " + Store + "PageSelector/Previous", "click " + Store + "PageSelector/Previous");
        Assert.Equal(new[] { (0, 2) }, changes);
        Assert.False(Pressable(Store + "PageSelector/Next"));
        Play.Input("wait 1");
        Assert.Equal("Coins", Text(Store + "Header/ScreenName"));
        Assert.True(Pressable(Store + "PageSelector/Next"));
        Assert.Same(Node(2), Indicator);

        // Next from the last page wraps back to page 0, Gacha.
        Play.Input("click " + Store + "PageSelector/Next", "wait 1");
        Assert.Equal(new[] { (0, 2), (2, 0) }, changes);
        Assert.Equal("Gacha", Text(Store + "Header/ScreenName"));
        Assert.True(Active(Store + "Pages/Gacha"));
        Assert.False(Active(Store + "Pages/IAP"));
    }

    // J15
    [Fact]
    public void CoinPacksGiveCoinsOnlyWhenPaidAndFreeCoinsOnlyWhenAnAdPlays()
    {
        Play.Fresh();
        Menu();
        StoreManager.Open(StoreScreenType.IAP);
        // Unpaid and with no ad available, neither the small pack nor the free coins adds a coin,
        // though coinpack1 was still the product asked for.
        Play.Input("wait 0.5", "click " + Store + "Pages/IAP/SmallPack", "click " + Store + "Pages/IAP/FreeCoins");
        Assert.Equal(0, CurrencyManager.CoinCount);
        Assert.Equal(IAP_Product.coinpack1, Hyper.IAP.LastProduct);

        Hyper.IAP.SetPaid(true);
        Hyper.Ads.SetAvailable(true);
        // Paid and with an ad available, the big pack's 500 and the ad's 10 arrive and show as 510
        // in the store header.
        Play.Input("click " + Store + "Pages/IAP/BigPack", "click " + Store + "Pages/IAP/FreeCoins");
        Assert.Equal(500 + 10, CurrencyManager.CoinCount);
        Assert.Equal("510", Text(Store + "Header/Coins/Count"));
    }

    // J16
    [Fact]
    public void GachaUnlocksAndShowsARandomLockedCharacterAndDoesNothingWithNoneLocked()
    {
        Play.Fresh();
        Menu();
        Play.Input("click " + Gacha + "GachaButton", "click " + Gacha + "Screen/UnlockButton");
        // Exactly one character that is not unlocked by default is now unlocked, and the screen
        // shows its mesh and texture.
        CharacterData unlocked = Assert.Single(Mountain.CharactersData.Characters, c => !c.Lock && !c.defaultUnlocked);
        MeshFilter model = Play.Find<MeshFilter>(Gacha + "Screen/ModelParent/Model");
        Assert.NotNull(unlocked.mesh);
        Assert.Same(unlocked.mesh, model.mesh);
        Assert.Same(unlocked.texture, model.GetComponent<MeshRenderer>().material.mainTexture);
        Animator screen = Play.Find<Animator>(Gacha + "Screen");
        Assert.Equal("Activate", screen.LastTrigger);
        // The menu's selector shows it unlocked
        Assert.False(Active(Characters + "Character" + unlocked.UniqueId + "/Padlock"));

        // With every character unlocked, Unlock and Retry set no trigger and the model stays the
        // same.
        foreach (CharacterData character in Mountain.CharactersData.Characters) character.Lock = false;
        int triggers = screen.Triggers.Count;
        Play.Input("click " + Gacha + "Screen/UnlockButton", "click " + Gacha + "Screen/RetryButton");
        Assert.Equal(triggers, screen.Triggers.Count);
        Assert.Same(unlocked.mesh, model.mesh);

        // A menu gone with its scene follows the coins no more
        TextMeshProUGUI coins = Play.Find<TextMeshProUGUI>(Gacha + "Screen/Coins");
        string shown = coins.text;
        GameManager.LoadMainMenu();
        Play.Input("wait 1");
        CurrencyManager.CoinCount = 7;
        Assert.Equal(shown, coins.text);
    }
}
