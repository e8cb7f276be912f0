/*
 * Drives whole player flows through the scenes and checks the scripts under them: the tutorial
 * level and the menu's tutorial steps, the funnel analytics events, and the level data calls
 * behind layouts, ranges, obstacle settings and reward chunks. ToPlainMenu builds the usual
 * starting state: it finishes the early tutorial steps, restocks mountain 1 and pins levels 3 and
 * 4 to layout 133, then boots. EnterLevel and ClimbFromMenu drive the menu by scene paths, and
 * Flips feeds arrow-key pairs with a half-second wait after each. Sent lists the names of the
 * analytics events recorded so far, and the funnel tests compare it whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Path prefixes that tests join with child names. The trailing slash lets a child name be
    /// appended straight on.
    /// </summary>
    const string Tutorials = "Canvas/Tutorials/";
    const string Levels = "Canvas/LevelSelector/Mountains/Mountain1/Levels/";
    // From the spawn (4,8) these flips stay on slot 4 up to the flag at (4,14).
    static readonly string[] ToTheFlag = { "UpArrow RightArrow", "UpArrow LeftArrow", "UpArrow RightArrow", "UpArrow LeftArrow", "UpArrow RightArrow", "UpArrow LeftArrow" };

    /// <summary>
    /// Expression-bodied, so each read goes back to MountainsAdministrator and sees whatever the
    /// last boot or restock left there.
    /// </summary>
    static MountainData Mountain => MountainsAdministrator.MountainsData[0];

    /// <summary>
    /// Rebuilt on every read, in the order Analytics.Events holds the events. A test that clears
    /// Events compares only what is sent after the clear.
    /// </summary>
    static List<string> Sent => Analytics.Events.Select(e => e.name).ToList();

    /// <summary>
    /// activeInHierarchy, not activeSelf: a panel counts as shown only when its parents are active
    /// as well.
    /// </summary>
    static bool Active(string path) => StandIn.Find(path).activeInHierarchy;

    /// <summary>
    /// Each move string is one input step, a pair of arrow keys, followed by a half-second wait
    /// before the next move is fed.
    /// </summary>
    static void Flips(params string[] moves)
    {
        foreach (string move in moves) Play.Input(move, "wait 0.5");
    }

    // A player past the menu tutorials, mountain 1 restocked, levels 3 and 4 (Medium) on layout 133.
    static void ToPlainMenu(Action beforeBoot = null)
    {
        // Finishing these four steps before the boot lands a player on the menu with none of their
        // panels showing. beforeBoot runs after the restock and the layout pinning, so it can
        // override them, as the restock tutorial test does by marking every reward taken.
        Play.Fresh();
        foreach (TutorialKey key in new[] { TutorialKey.TutorialLevelCompleted, TutorialKey.Welcome, TutorialKey.Climb, TutorialKey.LevelPlayed })
            TutorialManager.Blocks[key].ForceFinish();
        Mountain.Restock();
        // LevelsData is zero-based, so indexes 2 and 3 are levels 3 and 4. Those are the levels
        // the funnel and Continue tests climb with ToTheFlag on layout 133.
        Mountain.LevelsData[2].UpdateGenerationDataId(133);
        Mountain.LevelsData[3].UpdateGenerationDataId(133);
        beforeBoot?.Invoke();
        Play.Boot();
    }

    static void EnterLevel(int level)
    {
        // Select the level, wait half a second for the confirm screen, click Climb and wait a
        // second. The assertion fails at once if the climb did not load Game.
        Play.Input("click " + Levels + "Level" + level + "/SelectButton", "wait 0.5", "click Canvas/LevelSelector/ConfirmScreen/ClimbButton", "wait 1");
        Assert.Equal("Game", StandIn.ActiveSceneName);
    }

    // Climbs a level of the menu to its reward and goes back to the menu from the reward screen.
    static void ClimbFromMenu(int level)
    {
        // After the flag, a two-second wait comes before the reward screen's back button is
        // clicked. The return to MainMenu is asserted so that the next ClimbFromMenu in the same
        // test starts from the menu.
        EnterLevel(level);
        Flips(ToTheFlag);
        Play.Input("wait 2", "click Canvas/RewardScreen/BackButton", "wait 1");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
    }

    /// <summary>
    /// Builds a layout whose floor i has floorLengths[i] null platforms. Only the lengths are
    /// tested this way: Layout(9, 8, 9, 8) gives four floors of 9, 8, 9 and 8 slots.
    /// </summary>
    static RuntimeLevelGenerationData Layout(params int[] floorLengths)
    {
        RuntimeLevelGenerationData data = new RuntimeLevelGenerationData();
        foreach (int length in floorLengths)
            data.floors.Add(new RuntimeLevelGenerationFloor(Enumerable.Repeat<RuntimeLevelGenerationPlatform>(null, length).ToList()));
        return data;
    }

    #region J22 tutorials

    [Fact]
    public void TutorialLevelHintsThenMenuStepsLeadToTheFirstLevel()
    {
        Play.Fresh();
        Play.Boot();
        // Kept across the scene change, so the end of the test can check this counter after Game
        // has reloaded for level 1.
        LevelTutorialManager level = Play.Find<LevelTutorialManager>("Canvas/LevelTutorial");

        // Up-left from the spawn hits the piggy bank: the first coin shows the counter.
        Flips("UpArrow LeftArrow");
        // The counter's animator must have been triggered exactly once, with Enter, when the first
        // coin was picked up.
        Assert.Equal(new[] { "Enter" }, level.coinsCounterAnimator.Triggers);

        // Two more flips along the path to the flag: the coin count reads 1 and the phone-tap hint
        // has not exited yet. The third flip makes it exit.
        Flips(ToTheFlag[0], ToTheFlag[1]);
        Assert.Equal("1", level.coinsCounterText.text);
        Assert.DoesNotContain("Exit", level.phoneTapAnimator.Triggers);
        Flips(ToTheFlag[2]);
        Assert.Equal("Exit", level.phoneTapAnimator.LastTrigger);

        // The last three flips reach the flag at (4,14). TutorialDone is set at once, and the menu
        // has loaded after the 1.5-second wait.
        Flips(ToTheFlag.Skip(3).ToArray());
        Assert.True(LevelTutorialManager.TutorialDone);
        Play.Input("wait 1.5");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);

        // The menu restocks mountain 1; when its last level's restock ends, Welcome shows.
        Assert.False(Active(Tutorials + "Welcome/Panel"));
        // Welcome is hidden at the moment the menu loads and shown three seconds later.
        Play.Input("wait 3");
        Assert.True(Active(Tutorials + "Welcome/Panel"));

        // Each OK finishes its own step and opens the next one, from Welcome to Climb to
        // LevelPlayed. The LevelPlayed hand first points at a level.
        Play.Input("click " + Tutorials + "Welcome/Panel/OkButton");
        Assert.True(TutorialManager.Finished(TutorialKey.Welcome));
        Assert.False(Active(Tutorials + "Welcome/Panel"));
        Assert.True(Active(Tutorials + "Climb/Panel"));

        Play.Input("click " + Tutorials + "Climb/Panel/OkButton");
        Assert.True(TutorialManager.Finished(TutorialKey.Climb));
        Assert.True(Active(Tutorials + "LevelPlayed/Screen/LevelHand"));

        // Selecting level 1 moves the LevelPlayed hand from the level to the confirm screen.
        // Climbing from there finishes the step and loads level 1, index 0, in place of the
        // tutorial level.
        Play.Input("click " + Levels + "Level1/SelectButton", "wait 0.5");
        Assert.False(Active(Tutorials + "LevelPlayed/Screen/LevelHand"));
        Assert.True(Active(Tutorials + "LevelPlayed/Screen/ConfirmHand"));
        Play.Input("click Canvas/LevelSelector/ConfirmScreen/ClimbButton", "wait 1");
        Assert.True(TutorialManager.Finished(TutorialKey.LevelPlayed));
        Assert.Equal("Game", StandIn.ActiveSceneName);
        Assert.Same(Mountain.LevelsData[0], GameManager.LoadedLevelData);
        // The tutorial level's counter, gone with its scene, follows the coins no more
        string shown = level.coinsCounterText.text;
        CurrencyManager.CoinCount = 7;
        Assert.Equal(shown, level.coinsCounterText.text);
    }

    [Fact]
    public void RestockTutorialRestocksForFreeWhenEveryRewardIsTaken()
    {
        // Every reward is taken before the boot, and the menu then opens the restock tutorial
        // screen.
        ToPlainMenu(() => Mountain.LevelsData.ForEach(l => l.Reward.Taked = true));
        Assert.True(Active(Tutorials + "MountainRestock/Screen"));

        // The fake restock button opens a restock screen whose message text is the tutorial
        // block's own message field.
        Play.Input("click " + Tutorials + "MountainRestock/Screen/FakeRestockButton");
        Assert.True(Active(Tutorials + "MountainRestock/Screen/RestockScreen"));
        Assert.Equal(TutorialManager.Blocks[TutorialKey.MountainRestock].message,
            Play.Find<TMPro.TextMeshProUGUI>(Tutorials + "MountainRestock/Screen/RestockScreen/Message").text);

        // The free restock closes the tutorial and finishes its step. It adds a second restock on
        // top of ToPlainMenu's one, clears every reward's taken flag and sends exactly one funnel
        // event.
        Play.Input("click " + Tutorials + "MountainRestock/Screen/RestockScreen/FreeRestockButton");
        Assert.False(Active(Tutorials + "MountainRestock/Screen"));
        Assert.True(TutorialManager.Finished(TutorialKey.MountainRestock));
        Assert.Equal(2, Mountain.RestockTimes);
        Assert.All(Mountain.LevelsData, l => Assert.False(l.Reward.Taked));
        Assert.Equal(new[] { "June 12 Free Restock" }, Sent);
    }

    [Fact]
    public void ContinueTutorialShowsBeforeTheFirstGameOverScreen()
    {
        // Level 4 was pinned to layout 133 by ToPlainMenu, which is what the hole position below
        // relies on.
        ToPlainMenu();
        EnterLevel(4);
        // Right from (4,11) is the hole at (5,12).
        Flips(ToTheFlag[0], ToTheFlag[1], ToTheFlag[2], "UpArrow RightArrow");
        // After the two-second wait the Continue panel comes first and the game over screen stays
        // hidden. Its OK finishes the step, and only then does the screen show, with the free
        // continue button.
        Play.Input("wait 2");
        Assert.True(Active("Canvas/ContinueTutorial/Panel"));
        Assert.False(Active("Canvas/GameOverScreen"));

        Play.Input("click Canvas/ContinueTutorial/Panel/OkButton");
        Assert.True(TutorialManager.Finished(TutorialKey.Continue));
        Assert.True(Active("Canvas/GameOverScreen"));
        Assert.True(Active("Canvas/GameOverScreen/ContinueButtons/ContinueFreeButton"));
    }

    [Fact]
    public void TutorialStepsTriggerOnceAfterTheirPrerequisiteAndFinishOnce()
    {
        Play.Fresh();
        // Welcome waits for the tutorial level; Continue has no prerequisite.
        Assert.False(TutorialManager.Trigger(TutorialKey.Welcome));
        Assert.False(TutorialManager.Triggered(TutorialKey.Welcome));
        Assert.True(TutorialManager.CanTrigger(TutorialKey.Continue));
        // Finish on a step that was never triggered returns false and changes nothing.
        Assert.False(TutorialManager.Finish(TutorialKey.Continue));

        // reentered starts true, so the false asserted below can only come from the nested Trigger
        // call.
        int triggered = 0, finished = 0, finishEvents = 0;
        bool reentered = true;
        TutorialManager.Blocks[TutorialKey.Continue].onFinish.AddListener(() => finishEvents++);
        // The trigger callback calls Trigger again for the same key. The nested call is refused
        // and the callback runs only once, so the step already counts as triggered when its
        // callback runs.
        Assert.True(TutorialManager.Trigger(TutorialKey.Continue,
            () => { triggered++; reentered = TutorialManager.Trigger(TutorialKey.Continue); }, () => finished++));
        Assert.False(reentered);
        Assert.False(TutorialManager.Trigger(TutorialKey.Continue));
        Assert.Equal((1, 0), (triggered, finished));

        // The first Finish runs the finish callback and the block's onFinish event once each.
        // Later Finish and Trigger calls return false.
        Assert.True(TutorialManager.Finish(TutorialKey.Continue));
        Assert.False(TutorialManager.Finish(TutorialKey.Continue));
        Assert.False(TutorialManager.Trigger(TutorialKey.Continue));
        Assert.Equal((1, 1, 1), (triggered, finished, finishEvents));
        // Saved under the key name plus _Triggered and _Finished. After finishing, the triggered
        // value reads 0 and the finished value 1.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Continue_Triggered"), PlayerPrefs.GetInt("Continue_Finished")));

        // ForceFinish needs no trigger, runs once, and opens the steps that wait for it.
        Assert.True(TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish());
        Assert.False(TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish());
        // Welcome opens once TutorialLevelCompleted is force-finished, while Climb stays closed at
        // this point.
        Assert.True(TutorialManager.CanTrigger(TutorialKey.Welcome));
        Assert.False(TutorialManager.CanTrigger(TutorialKey.Climb));

        // A step left triggered shows again when its scene starts.
        TutorialManager.Blocks[TutorialKey.Welcome].ForceFinish();
        TutorialManager.Blocks[TutorialKey.Climb].ForceFinish();
        // LevelPlayed is triggered here with no scene running and is never finished. The next boot
        // to MainMenu shows its level hand again.
        Assert.True(TutorialManager.Trigger(TutorialKey.LevelPlayed));
        Mountain.Restock();
        Play.Boot();
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
        Assert.True(Active(Tutorials + "LevelPlayed/Screen/LevelHand"));
    }

    [Fact]
    public void TheConfirmHandStaysHiddenOnceLevelPlayedIsFinished()
    {
        ToPlainMenu();
        Play.Input("click " + Levels + "Level1/SelectButton", "wait 0.5");
        Assert.True(Active("Canvas/LevelSelector/ConfirmScreen"));
        // activeSelf, not Active: the hand object itself stays off, whatever state its parents are
        // in.
        Assert.False(StandIn.Find(Tutorials + "LevelPlayed/Screen/ConfirmHand").activeSelf);
    }

    // UIArranger, which the restock tutorial lifts its counter with: each call lifts the element
    // above the one it names; Reset puts it back where it first was.
    [Fact]
    public void UIArrangerLiftsAboveTheNamedElementAndPutsItBack()
    {
        Play.Fresh();
        Transform home = new GameObject("Home").transform, other = new GameObject("Other").transform;
        Transform element = new GameObject("Element").transform, first = new GameObject("First").transform, second = new GameObject("Second").transform;
        element.SetParent(home);
        first.SetParent(other);
        second.SetParent(other);
        // Lifted above First, index 0 under Other, the element lands at index 1. Above Second,
        // index 1, it lands at index 2.
        UIArranger.BringToFront(element, first);
        Assert.Equal((other, 1), (element.parent, element.GetSiblingIndex()));
        UIArranger.Reset(element);
        UIArranger.BringToFront(element, second);
        Assert.Equal((other, 2), (element.parent, element.GetSiblingIndex()));
        UIArranger.Reset(element);
        // Back under Home at index 0, its only slot there.
        Assert.Equal((home, 0), (element.parent, element.GetSiblingIndex()));
    }

    #endregion

    #region J24 funnel

    [Fact]
    public void LevelFunnelEventsAreNumberedAndSentOncePerLevelAndRestock()
    {
        // Levels 4 and then 3 are climbed. Each level's event is numbered by the order in which
        // levels first finish in this restock, so level 4 sends Level 1 and level 3 sends Level 2.
        ToPlainMenu();
        ClimbFromMenu(4);
        ClimbFromMenu(3);
        // Level 4 again in the same restock: already counted.
        ClimbFromMenu(4);
        Assert.Equal(new[] { "June 12 Level 1 BFD", "June 12 Level 2 BFD" }, Sent);
    }

    [Fact]
    public void FunnelSendsEachEventOnceAndNumbersLevelEventsUpToTen()
    {
        Play.Fresh();
        // The repeat returns false and sends nothing. The recorded name has a fixed prefix in
        // front of the name passed in.
        Assert.True(FunnelManager.TrySendEvent("Free Restock"));
        Assert.False(FunnelManager.TrySendEvent("Free Restock"));
        Assert.Equal(new[] { "June 12 Free Restock" }, Sent);

        // Cleared so that only the level events sent below are compared.
        Analytics.Events.Clear();
        // Each round sends a new level name and repeats the first one. Repeats are dropped and
        // numbering stops at ten, so twelve new names give Level 1 to Level 10 BFD.
        for (int i = 1; i <= 12; i++)
        {
            FunnelManager.TrySendLevelEvent("Level " + i + " RestockTimes 1");
            FunnelManager.TrySendLevelEvent("Level 1 RestockTimes 1");
        }
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "June 12 Level " + i + " BFD"), Sent);
    }

    #endregion

    #region J26 level data calls

    [Fact]
    public void ParseAllRecordsFloorCountsAndEndlessCutsALayoutInSix()
    {
        Play.Fresh();
        // The parser pairs levelsGenerationData with chunksTexts by position. After ParseAll the
        // target asset holds the layout's floor count, 16 for layout 133.
        LevelGenerationDataParser parser = new GameObject("Parser").AddComponent<LevelGenerationDataParser>();
        LevelGenerationData parsed = ScriptableObject.CreateInstance<LevelGenerationData>();
        parser.levelsGenerationData.Add(parsed);
        parser.chunksTexts.Add(Resources.Load<TextAsset>("MountainsData/Mountains/JsonData_1/Level_133"));
        parser.ParseAll();
        Assert.Equal(16, parsed.floorCount);

        // Layout 131: 34 floors, less 8 at the start and 4 at the end, leaves 22: parts of 4 and a last of 2.
        List<RuntimeLevelGenerationData> parts = Mountain.GetLevelGenerationDataById(131).ReadDataAssetForEndless(out RuntimeLevelGenerationData full);
        // Joined in order, the parts are exactly the floors of full, so the cuts lose and
        // duplicate nothing.
        Assert.Equal(22, full.Count);
        Assert.Equal(new[] { 4, 4, 4, 4, 4, 2 }, parts.Select(p => p.Count));
        Assert.Equal(full.floors, parts.SelectMany(p => p.floors));
        // Floor 9 of the layout (piggy bank at slot 3) is the second floor of the first part.
        Assert.Equal(145, parts[0].floors[1].platforms[3].uniqueId);
    }

    [Fact]
    public void WriteDataAssetRejectsFloorsThatDoNotAlternate()
    {
        Play.Fresh();
        LevelGenerationData data = ScriptableObject.CreateInstance<LevelGenerationData>();
        // Lengths 9, 8, 9, 8 alternate, so the write succeeds and records 4 floors.
        data.WriteDataAsset(Layout(9, 8, 9, 8));
        Assert.Equal(4, data.floorCount);

        // Floors in the messages count from 1: the third floor, at 10, is too long and the fourth,
        // at 7, too short.
        Assert.Equal("Floor 3 its longer than it should be.", Assert.Throws<Exception>(() => data.WriteDataAsset(Layout(9, 8, 10, 8))).Message);
        Assert.Equal("Floor 4 its shorter than it should be.", Assert.Throws<Exception>(() => data.WriteDataAsset(Layout(9, 8, 9, 7, 9))).Message);
        // A failed write, with a null layout included, leaves the earlier floor count of 4.
        Assert.Throws<Exception>(() => data.WriteDataAsset(null));
        Assert.Equal(4, data.floorCount);
        // A single floor has nothing to alternate with and is accepted.
        data.WriteDataAsset(Layout(5));
        Assert.Equal(1, data.floorCount);

        // ParseAll stops at the first layout that fails.
        LevelGenerationDataParser parser = new GameObject("Parser").AddComponent<LevelGenerationDataParser>();
        LevelGenerationData after = ScriptableObject.CreateInstance<LevelGenerationData>();
        parser.levelsGenerationData.AddRange(new[] { ScriptableObject.CreateInstance<LevelGenerationData>(), after });
        // The bad text's second and third floors are both empty, so they do not alternate. Parsing
        // the first asset throws before the second text is read.
        TextAsset bad = new TextAsset("{\"floors\":[{\"platforms\":[{\"uniqueId\":141}]},{\"platforms\":[]},{\"platforms\":[]}]}");
        parser.chunksTexts.AddRange(new[] { bad, Resources.Load<TextAsset>("MountainsData/Mountains/JsonData_1/Level_133") });
        Assert.Throws<Exception>(() => parser.ParseAll());
        // after keeps its default of 0 floors, because ParseAll stopped before reaching it.
        Assert.Equal(0, after.floorCount);
    }

    [Fact]
    public void CreateAndAddCallsGiveIdsAndNamesByTheScriptsRules()
    {
        Play.Fresh();
        // The create and add calls write under relative Assets paths. The test runs them in a
        // fresh temp directory, and finally restores the working directory and deletes the temp
        // tree even when an assertion fails.
        string cwd = Directory.GetCurrentDirectory();
        string temp = Directory.CreateTempSubdirectory("flowtests").FullName;
        try
        {
            Directory.SetCurrentDirectory(temp);
            MountainData mountain = MountainData.Create(7);
            Assert.True(Directory.Exists("Assets/Resources/MountainsData/Mountains/JsonData_7"));
            LevelGenerationData generation = Assert.Single(mountain.levelsGenerationData);
            // The unique id is the mountain id's digits followed by the local id's digits, parsed
            // back to an int: mountain 7 with local 10 gives 710.
            Assert.Equal((int.Parse("7" + generation.LocalId), "LevelGenerationData_" + generation.UniqueId, 7),
                (generation.UniqueId, generation.name, generation.mountainId));
            Assert.Equal(("RewardsGenerationData", 7), (mountain.rewardsGenerationData.name, mountain.rewardsGenerationData.mountainId));
            // Create makes five pictures, JigsawPicture_1 to JigsawPicture_5, each with 18 pieces.
            Assert.Equal(Enumerable.Range(1, 5).Select(i => "JigsawPicture_" + i), mountain.jigsawPicturesData.Select(p => p.name));
            Assert.All(mountain.jigsawPicturesData, p => Assert.Equal(18, p.jigsawsData.Count));
            Assert.Equal(("CollectionData", 7), (mountain.collectionData.name, mountain.collectionData.mountainId));

            // 90 adds take every two-digit local id once; the unique id is the mountain id then the local id.
            CharactersData characters = CharactersData.Create(7, mountain);
            // The first level generation data comes from Create, so its add is skipped at i = 0.
            // That makes 90 of each kind in all.
            for (int i = 0; i < 90; i++)
            {
                if (i > 0) mountain.AddLevelGenerationData(mountain.LevelsGenerationJsonDataPathInResources);
                mountain.AddPlatform();
                mountain.AddLevelData();
                characters.AddCharacterData();
            }
            // Range(10, 90) is 10 through 99, the whole two-digit span. The ids are sorted before
            // comparing, since nothing fixes the order in which the adds pick them.
            IEnumerable<int> all = Enumerable.Range(10, 90);
            Assert.Equal(all, mountain.levelsGenerationData.Select(d => d.LocalId).OrderBy(i => i));
            Assert.Equal(all, mountain.platformsData.Select(d => d.LocalId).OrderBy(i => i));
            Assert.Equal(all, mountain.LevelsData.Select(d => d.LocalId).OrderBy(i => i));
            Assert.Equal(all, characters.characters.Select(d => d.LocalId).OrderBy(i => i));
            // 700 plus a two-digit local id equals 7 followed by that id: local 42 gives 742.
            Assert.All(mountain.platformsData, d => Assert.Equal((700 + d.LocalId, "Platform_Unnamed"), (d.UniqueId, d.name)));
            Assert.All(mountain.LevelsData, d => Assert.Equal((700 + d.LocalId, "LevelData_" + d.UniqueId), (d.UniqueId, d.name)));
            Assert.All(characters.characters, d => Assert.Equal((700 + d.LocalId, "Unnamed", 7), (d.UniqueId, d.name, d.mountainId)));

            mountain.collectionData.AddItem();
            mountain.collectionData.AddItem();
            // Two added items get two different unique ids and the same default name.
            Assert.Equal(2, mountain.collectionData.itemsData.Select(d => d.UniqueId).Distinct().Count());
            Assert.All(mountain.collectionData.itemsData, d => Assert.Equal("CollectionItem_Unnamed", d.name));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(temp, true);
        }
    }

    [Fact]
    public void RangeGroupSplitsMovesAndFindsRanges()
    {
        // The difficulty group: 0..100 shared boundaries, halved twice.
        RangeGroup difficulties = new LevelGenerationDataElement().difficultiesRangeGroup;
        Assert.Equal(new[] { (0, 50), (50, 75), (75, 100) }, difficulties.ranges.Select(r => (r.start, r.end)));
        // Each range's width as a share of the 0..100 span: 50, 25 and 25.
        Assert.Equal(new[] { 0.5f, 0.25f, 0.25f }, Enumerable.Range(0, 3).Select(difficulties.GetPercent));
        // On a shared boundary the lower range wins, so 50 falls in range 0.
        Assert.Equal(0, difficulties.GetRangeIndexOfValue(50));

        // Two adds split 0..10 into 0..5 and 6..10. Unlike the difficulty group, neighbours here
        // do not share a boundary.
        RangeGroup group = new RangeGroup(0, 10, true);
        group.AddRange();
        group.AddRange();
        Assert.Equal(new[] { (0, 5), (6, 10) }, group.ranges.Select(r => (r.start, r.end)));
        // Setting range 1's minimum to 8 pulls range 0's end to 7. A minimum of 100 is clamped to
        // the group's end of 10, which leaves range 0 at 0..9.
        group.SetMinimun(1, 8);
        Assert.Equal(new[] { (0, 7), (8, 10) }, group.ranges.Select(r => (r.start, r.end)));
        group.SetMinimun(1, 100);
        Assert.Equal(new[] { (0, 9), (10, 10) }, group.ranges.Select(r => (r.start, r.end)));
        group.SetMaximun(0, -5);
        group.SetMaximun(1, 3);
        group.SetMinimun(0, 3);
        Assert.Equal(new[] { (0, 0), (1, 10) }, group.ranges.Select(r => (r.start, r.end)));
        // A value outside every range, such as 11, gives -1.
        Assert.Equal((0, 1, -1), (group.GetRangeIndexOfValue(0), group.GetRangeIndexOfValue(5), group.GetRangeIndexOfValue(11)));
        Assert.Equal((0f, 0f, 1f), (group.GetPercentOfMinimun(1), group.GetPercentOfMaximun(0), group.GetPercentOfMaximun(1)));
        // Clamped, a left range's end stops one short of its neighbour's end.
        group.SetMaximun(0, 100);
        Assert.Equal(new[] { (0, 9), (10, 10) }, group.ranges.Select(r => (r.start, r.end)));
        // With one range removed, the remaining range spans the whole group, 0..10.
        group.RemoveRange();
        Assert.Equal((0, 10), (group.ranges.Single().start, group.ranges.Single().end));
    }

    [Fact]
    public void RetractObstacleSettingsRoundTripThroughJson()
    {
        RetractObstacleSettings settings = new RetractObstacleSettings
        {
            initialDelay = 0.5f,
            appear = new RetractObstacleBehaviourSettings { executionDelay = 1.5f, executionDuration = 0.3f },
            disappear = new RetractObstacleBehaviourSettings { executionDelay = 2f, executionDuration = 0.25f },
            jsonData = "stale"
        };
        // In both cases the second Setup argument over executionDuration is 2: 0.6 / 0.3 and 0.5 /
        // 0.25. That is the ExecutionSpeed read back below.
        settings.appear.Setup("Appear", 0.6f);
        settings.disappear.Setup("Disappear", 0.5f);
        // The JSON is built from the fields, not from the old jsonData, which is why stale is
        // absent.
        string json = settings.WriteJson();
        Assert.DoesNotContain("stale", json);

        RetractObstacleSettings read = new RetractObstacleSettings();
        // ReadJson fills the fields and also keeps the text it read in jsonData.
        read.ReadJson(json);
        Assert.Equal(json, read.jsonData);
        Assert.Equal(0.5f, read.initialDelay);
        Assert.Equal(("Appear", 1.5f, 2f), (read.appear.StateName, read.appear.executionDelay, read.appear.ExecutionSpeed));
        Assert.Equal(("Disappear", 2f, 2f), (read.disappear.StateName, read.disappear.executionDelay, read.disappear.ExecutionSpeed));
    }

    [Fact]
    public void SavedRewardChunksAreReadBack()
    {
        Play.Fresh();
        int coins = RewardsAdministrator.GetDataByType(RewardType.Coins).UniqueId;
        // Each reward is saved as a bracketed triple. The first two fields read back as the
        // reward's Id and taked flag, and the third is the coins reward data's unique id.
        PlayerPrefs.SetString("RewardChunk_M1_0", "(12,True," + coins + ")(13,False," + coins + ")");
        // Create(1, null) reads the saved text back as its one chunk.
        RuntimeRewardChunk chunk = Assert.Single(RuntimeRewardsData.Create(1, null).Chunks);
        Assert.Equal(new[] { (12, true), (13, false) }, chunk.rewards.Select(r => (r.Id, r.taked)));
    }

    #endregion
}
