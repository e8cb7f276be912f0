/*
 * The tests put a player past the tutorial level into a level or endless run with StartLevel or
 * StartEndless, drive the block with keys, flip-button clicks, swipes and waits through
 * Play.Input, and assert on the block's grid cell, LevelManager flags, active UI objects, animator
 * states and saved coins. Play.Fresh starts every test, so the static singletons and prefs the
 * helpers read start out clear. Grid rows are offset: from an even row a left flip goes to x-1 and
 * a right flip keeps x, and from an odd row left keeps x and right goes to x+1. For example, (4,8)
 * Up Right leads to (4,9), and (4,9) Up Right leads to (5,10).
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level scene: climbing, obstacles, coins, the reward, fail and continue, pause, endless
/// mode, and the rules they rest on (continue offer, flip directions, level rewards).
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Found by UniqueId in Mountain.LevelsData in StartLevel. Most tests pair it with
    /// MediumLayout, so the cells named in the layout comment below hold for them.
    /// </summary>
    const int CoinsLevel = 114;   // Medium; Coins is its only possible reward
    const int EasyLevel = 111;
    // Spawn (4,8); right/left/right/left stays on slot 4 up to the flag (4,14).
    const int MediumLayout = 133; // box (3,9), spikes (5,10), solid (3,11), hole (5,12), piggy bank (3,13)
    /// <summary>
    /// Used with EasyLevel and spawns at (4,8) too. From there Up Left hits the piggy bank, Up
    /// Right twice reaches the mud, and Up Right, Up Left, Up Left reaches the mushroom.
    /// </summary>
    const int EasyLayout = 131;   // piggy bank (3,9), mud (5,10), mushroom (3,11)
    /// <summary>
    /// Path of the game-over screen, also the prefix for its buttons and slider.
    /// </summary>
    const string GameOver = "Canvas/GameOverScreen";
    /// <summary>
    /// After the first death this panel is shown in place of the game-over screen, and clicking its
    /// OK button opens GameOver.
    /// </summary>
    const string ContinueOk = "Canvas/ContinueTutorial/Panel/OkButton";

    /// <summary>
    /// These getters read the statics on each access, so after a retry or a scene change they
    /// follow whatever instance is current then.
    /// </summary>
    static MountainData Mountain => MountainsAdministrator.MountainsData[0];
    static Character Block => CharacterBase.Character;
    static LevelManager Level => LevelManager.Instance;

    // A player past the tutorial level, mountain 1 restocked, starts the level with the layout set
    // as a restock sets it; the level loads as from the menu.
    static LevelData StartLevel(int levelId, int layoutId, float loadTime = 1f)
    {
        Play.Fresh();
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        // The restock is done before the layout is set, because the next steps override the layout
        // it picked.
        Mountain.Restock();
        LevelData level = Mountain.LevelsData.Find(l => l.UniqueId == levelId);
        // Forces the chunk layout whose cells the tests name, in place of the one the restock
        // chose.
        level.UpdateGenerationDataId(layoutId);
        level.Initialize(out bool _);
        GameManager.LoadLevel(level, Mountain.CharactersData.Characters[0]);
        // One second by default lets the fade and the load finish. The spikes test passes
        // FadeScreen.FadeTime + 0.1 so it acts while the spikes are still in their initial delay.
        StandIn.Run(loadTime);
        return level;
    }

    // Endless mode for a player past the tutorial level, mountain 1 restocked.
    static void StartEndless()
    {
        Play.Fresh();
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        Mountain.Restock();
        // Endless mode takes no level or layout; the block spawns at (4,0).
        GameManager.LoadEndlessLevel(Mountain.CharactersData.Characters[0]);
        StandIn.Run(1f);
    }

    // Each entry: keys held for a frame (e.g. "Up Left"), then the flip's time.
    static void Flips(params string[] keys)
    {
        // Each key line holds the named keys for one frame, and the 0.4 s wait lets the flip
        // finish before the next input or assertion.
        foreach (string key in keys) Play.Input(key, "wait 0.4");
    }

    /// <summary>
    /// Positive x and y swipe up and right. Swipe(30, 20) from (4,10), an even row, lands on
    /// (4,11).
    /// </summary>
    static void Swipe(float x, float y)
    {
        VirtualSwipeZone zone = Play.Find<VirtualSwipeZone>("Canvas/SwipeZone");
        // The same delta goes to begin, drag and end, so the zone sees one swipe of that size.
        PointerEventData drag = new PointerEventData(null) { delta = new Vector2(x, y) };
        zone.OnBeginDrag(drag);
        zone.OnDrag(drag);
        zone.OnEndDrag(drag);
        Play.Input("wait 0.4");
    }

    /// <summary>
    /// Fails with an exception if nothing exists at the path. It is false when the object or any
    /// parent is inactive.
    /// </summary>
    static bool Active(string path) => StandIn.Find(path).activeInHierarchy;

    static ChunkBasePlatform PlatformAt(int x, int y) => LevelGenerator.Instance.GetChunkBasePlatform(new Vector2Int(x, y));

    // The block stands on the platform at (x, y) and reads that position.
    static void AssertOn(int x, int y)
    {
        // Checks the grid cell and the world x and z to two decimals. Height is left out here; the
        // down-flip test checks it on its own.
        Assert.Equal(new Vector2Int(x, y), Block.PositionInLevel);
        Vector3 platform = PlatformAt(x, y).transform.position;
        Assert.Equal(platform.x, Block.Position.x, 2);
        Assert.Equal(platform.z, Block.Position.z, 2);
    }

    static void WaitForFail()
    {
        // Polls in one-second steps for at most 40 seconds of game time and stops as soon as
        // LevelFail is set.
        for (int i = 0; i < 40 && !Level.LevelFail; i++) Play.Input("wait 1");
        Assert.True(Level.LevelFail);
    }

    // Death animation over: model hidden, tombstone where the block died.
    static void AssertDeadWithTombstone()
    {
        // 1.5 s covers the death animation before the model and the tombstone are checked.
        Play.Input("wait 1.5");
        Assert.False(Block.model.gameObject.activeSelf);
        Assert.True(Level.lastTombstone != null);
        Assert.Equal(Block.Position.x, Level.lastTombstone.transform.position.x, 2);
        Assert.Equal(Block.Position.z, Level.lastTombstone.transform.position.z, 2);
    }

    [Fact]
    public void KeysButtonsAndSwipesFlipTheBlockToTheDiagonalNeighbour()
    {
        LevelData level = StartLevel(CoinsLevel, MediumLayout);
        AssertOn(4, 8);
        // LevelStart stays false until the first flip.
        Assert.False(Level.LevelStart);

        Flips("Up Right");
        AssertOn(4, 9);
        Assert.True(Level.LevelStart);
        Play.Input("click Canvas/FlipButtons/LeftButton", "wait 0.4");
        AssertOn(4, 10);
        Swipe(30, 20);
        AssertOn(4, 11);
        // Three rows above the spawn (8 to 11) give progress 3 / PlayableLenght. After the two
        // down flips below, (4,9) gives 1 / PlayableLenght.
        Assert.Equal(3f / level.GenerationData.PlayableLenght, Level.LevelProgress, 4);

        // Down: the arrow keys, and a flip button while S is held
        Flips("Down Left");
        AssertOn(4, 10);
        // With S held, the right flip button flips down-right: from (4,10), an even row, to (4,9).
        // The empty call ends the hold so later flips go up again.
        StandIn.HoldKeys(KeyCode.S);
        Play.Input("click Canvas/FlipButtons/RightButton", "wait 0.4");
        StandIn.HoldKeys();
        AssertOn(4, 9);
        Assert.Equal(1f / level.GenerationData.PlayableLenght, Level.LevelProgress, 4);
    }

    [Fact]
    public void ADownFlipRestsTheBlockOnTheLowerPlatformAtItsHeight()
    {
        StartLevel(CoinsLevel, MediumLayout);
        // The block's height above its platform at the spawn. After Down Left to (3,7) it must be
        // the same within three decimals.
        float rest = Block.Position.y - PlatformAt(4, 8).transform.position.y;
        Flips("Down Left");
        AssertOn(3, 7);
        Assert.Equal(rest, Block.Position.y - PlatformAt(3, 7).transform.position.y, 3);
    }

    [Fact]
    public void AFlipWithNoPlatformAtItsTargetLeavesTheBlockWhereItIs()
    {
        StartEndless();
        Vector3 start = Block.Position;
        Flips("Down Left");
        // From (4,0) Down Left would target (3,-1), where there is no platform. Cell and world
        // position stay unchanged and the level does not fail.
        Assert.Equal(new Vector2Int(4, 0), Block.PositionInLevel);
        Assert.Equal(start, Block.Position);
        Assert.False(Level.LevelFail);
        Flips("Up Right");
        Assert.Equal(new Vector2Int(4, 1), Block.PositionInLevel);
    }

    [Fact]
    public void BoxBouncesTheBlockAndBreaksWithTheLevelGoingOnAndSpikesKill()
    {
        StartLevel(CoinsLevel, MediumLayout);
        // Taken before any hit, because the box object is destroyed on the third hit.
        Box box = PlatformAt(3, 9).GetComponentInChildren<Box>();
        Material material = box.GetComponentInChildren<MeshRenderer>().material;

        // Up Left from (4,8) targets the box at (3,9). The block bounces back to (4,8) and the box
        // shows one of its damage textures.
        Flips("Up Left");
        AssertOn(4, 8);
        Assert.Contains(material.mainTexture, box.damageTextures);
        Flips("Up Left", "Up Left");
        AssertOn(4, 8);
        // Unity's overloaded == reports a destroyed object as null, so this checks the box is gone
        // after three hits.
        Assert.True(box == null);
        Flips("Up Left");
        AssertOn(3, 9);
        Assert.False(Level.LevelComplete);

        // From (3,9), an odd row: Down Right to (4,8), Up Right to (4,9), Up Right onto the spikes
        // at (5,10), which kills the block.
        Flips("Down Right", "Up Right", "Up Right");
        AssertOn(5, 10);
        Assert.True(Level.LevelFail);
        AssertDeadWithTombstone();
    }

    [Fact]
    public void JigsawBoxCountsItsHitsDownWithADamageStageEvenForFewMaxHits()
    {
        StartLevel(CoinsLevel, 132); // jigsaw box (3,9)
        JigsawBox box = PlatformAt(3, 9).GetComponentInChildren<JigsawBox>();
        TextMeshProUGUI counter = box.GetComponentInChildren<TextMeshProUGUI>();
        // Lowered before any hit. After two bounces the counter reads "1" with the first damage
        // texture, and a third hit destroys the box.
        box.maxHits = 2;
        Flips("Up Left", "Up Left");
        AssertOn(4, 8);
        Assert.Equal("1", counter.text);
        Assert.Same(box.damageTextures[0], box.GetComponentInChildren<MeshRenderer>().material.mainTexture);
        Flips("Up Left");
        Assert.True(box == null);
    }

    [Fact]
    public void SpikesForcedDownInTheirInitialDelayStayDown()
    {
        StartLevel(CoinsLevel, MediumLayout, FadeScreen.FadeTime + 0.1f);
        Spikes spikes = PlatformAt(5, 10).GetComponent<Spikes>();
        // Called while the spikes are still in their initial delay. Two seconds later the animator
        // must still be in Disappear.
        spikes.ForceDisappearAndStop();
        Play.Input("wait 2");
        Assert.Equal("Disappear", spikes.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void SolidObstacleOnlyBouncesAndAHoleSwallowsTheBlock()
    {
        StartLevel(CoinsLevel, MediumLayout);
        SolidObstacle solid = PlatformAt(3, 11).GetComponentInChildren<SolidObstacle>();
        // Up Right to (4,9), Up Left to (4,10), then two Up Left flips bounce off the solid
        // obstacle at (3,11).
        Flips("Up Right", "Up Left", "Up Left", "Up Left");
        // The bounce tilts the block by half a flip, 45 degrees, and back
        float lowestUp = 1;
        Play.Input("Up Left");
        // Samples 24 frames of the third bounce for the lowest cosine between the block's up and
        // world up. A 45-degree tilt gives sqrt(0.5), about 0.7071.
        for (int i = 0; i < 24; i++, StandIn.Step()) lowestUp = Mathf.Min(lowestUp, Vector3.Dot(Block.transform.rotation * Vector3.up, Vector3.up));
        Assert.Equal(Mathf.Sqrt(0.5f), lowestUp, 3);
        AssertOn(4, 10);
        Assert.True(solid != null);
        // One HitBounce trigger per bounce, three in all, and the obstacle survives them.
        Assert.Equal(3, solid.GetComponent<Animator>().Triggers.Count(t => t == "HitBounce"));

        // From (4,10): Up Right to (4,11), then Up Right to the hole at (5,12). The hole's
        // animator fires Down, then Up.
        Flips("Up Right", "Up Right");
        Assert.True(Level.LevelFail);
        AssertDeadWithTombstone();
        Assert.Equal(new[] { "Down", "Up" }, PlatformAt(5, 12).GetComponent<Animator>().Triggers);
        AssertOn(5, 12);
    }

    [Fact]
    public void MudHoldsTheBlockUntilTapsToUnstickThenThePeaksRollOverIt()
    {
        StartLevel(EasyLevel, EasyLayout);
        Flips("Up Right", "Up Right");
        AssertOn(5, 10);
        Assert.True(Active("Canvas/MudEffect/Content"));
        // The loop makes taps - 1 flips, each leaving the block stuck on (5,10). With 3 taps, two
        // flips stay put and the third moves the block Up Left to (4,11).
        int taps = Block.GetComponent<CharacterTrapInteraction>().tapsToUnstick;
        for (int i = 1; i < taps; i++)
        {
            Flips("Up Left");
            AssertOn(5, 10);
        }
        Flips("Up Left");
        AssertOn(4, 11);

        // The rolling peaks catch up with the block standing still
        WaitForFail();
        AssertDeadWithTombstone();
    }

    [Fact]
    public void MushroomSwapsLeftAndRightForInvertFlipsWithTheDizzyEffect()
    {
        StartLevel(EasyLevel, EasyLayout);
        // Up Right to (4,9), Up Left to (4,10), Up Left onto the mushroom at (3,11).
        Flips("Up Right", "Up Left", "Up Left");
        AssertOn(3, 11);
        Assert.True(Block.FlipInfo.InvertDirection);
        Assert.True(Active("Canvas/DizzyEffect/Content"));

        // The flip onto the mushroom is the first of the invertFlips (3) counted.
        Flips("Up Left");
        AssertOn(4, 12);
        Flips("Up Right");
        AssertOn(3, 13);
        // The third counted flip ends the inversion, so Up Left from (3,13) keeps x and gives
        // (3,14).
        Assert.False(Block.FlipInfo.InvertDirection);
        Flips("Up Left");
        AssertOn(3, 14);
        Play.Input("wait 1");
        Assert.False(Active("Canvas/DizzyEffect/Content"));
    }

    [Fact]
    public void PiggyBankHitSavesACoinAndTheHudCountsItWhenItsFlightEnds()
    {
        StartLevel(EasyLevel, EasyLayout);
        TextMeshProUGUI hud = Play.Find<TextMeshProUGUI>("Canvas/HUD/CoinCounter");
        Play.Input("Up Left");
        // Steps single frames, up to 60, until the coin count changes after the bounce off the
        // piggy bank.
        for (int i = 0; i < 60 && CurrencyManager.CoinCount == 0; i++) StandIn.Step();

        // The coin is already saved to prefs, while the HUD still reads "0" until the coin's
        // flight ends a second later.
        Assert.Equal(1, PlayerPrefs.GetInt(CurrencyManager.CoinCountKey));
        Assert.Equal("0", hud.text);
        Play.Input("wait 1");
        Assert.Equal("1", hud.text);
        AssertOn(4, 8);
    }

    [Fact]
    public void ReachingTheRewardCompletesTheLevelAndTheCoinsScreenPaysTen()
    {
        LevelData level = StartLevel(CoinsLevel, MediumLayout);
        TutorialManager.Blocks[TutorialKey.Welcome].ForceFinish();
        // Six alternating up flips go straight up column 4 from (4,8) to the flag at (4,14).
        Flips("Up Right", "Up Left", "Up Right", "Up Left", "Up Right", "Up Left");
        Play.Input("wait 1");

        Assert.True(level.Reward.Taked);
        Assert.True(Level.LevelComplete);
        Assert.Equal("Prize", Play.Find<Animator>("MountainFace").LastTrigger);
        Assert.True(Active("Canvas/RewardScreen/Coins"));
        Assert.False(Active("Canvas/RewardScreen/Jigsaw"));
        // Fresh cleared prefs, so the ten coins of the reward make a total of exactly 10.
        Assert.Equal("+10", Play.Find<TextMeshProUGUI>("Canvas/RewardScreen/Coins/Count").text);
        Assert.Equal(10, CurrencyManager.CoinCount);

        Play.Input("click Canvas/RewardScreen/BackButton", "wait 1");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
        // Leaving through the reward screen records an analytics event named with the funnel
        // prefix and "Level ".
        Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.name.StartsWith(FunnelManager.KeyPrefix + "Level "));
    }

    [Fact]
    public void WinningTheLastLockedCharacterUnlocksItOnTheRewardScreen()
    {
        StartLevel(113, MediumLayout); // level 3: a mountain character first
        // The first character won is always 199: leave only that one locked
        List<CharacterData> characters = Mountain.CharactersData.Characters;
        // Every character except 199 is unlocked, so winning 199 leaves none locked.
        foreach (CharacterData character in characters.Where(c => c.UniqueId != 199)) character.Lock = false;
        Flips("Up Right", "Up Left", "Up Right", "Up Left", "Up Right", "Up Left");
        Play.Input("wait 1");

        Assert.True(Active("Canvas/RewardScreen/Character"));
        Assert.DoesNotContain(characters, c => c.Lock);
    }

    [Fact]
    public void DeathOffersAFreeContinueAfterItsTutorialThenOneForCoins()
    {
        StartLevel(CoinsLevel, MediumLayout);
        // Up Right twice reaches the spikes at (5,10).
        Flips("Up Right", "Up Right");
        Play.Input("wait 1.5");
        Assert.False(Active(GameOver));
        Play.Input("click " + ContinueOk, "wait 1");
        Assert.True(Active(GameOver));
        // The game-over slider shows the level progress at the time of death.
        Assert.Equal(Level.LevelProgress, Play.Find<Slider>(GameOver + "/ProgressSlider").value, 4);
        Assert.True(Active(GameOver + "/ContinueButtons/ContinueFreeButton"));
        Assert.False(Active(GameOver + "/ContinueButtons/ContinueCoinsButton"));
        Assert.False(Active(GameOver + "/ContinueButtons/ContinueAdButton"));

        // Kept before reviving, because lastTombstone may change on a later death.
        Tombstone tombstone = Level.lastTombstone;
        Play.Input("click " + GameOver + "/ContinueButtons/ContinueFreeButton", "wait 1");
        Assert.False(Level.LevelFail);
        Assert.False(Active(GameOver));
        Assert.True(Block.model.gameObject.activeSelf);
        Assert.Equal("Revive", Block.Animator.CurrentState);
        Assert.Equal("Disappear", tombstone.GetComponent<Animator>().CurrentState);
        // Up Left from (5,10), an even row, gives (4,11).
        Flips("Up Left");
        AssertOn(4, 11);

        // Exactly the price, so paying it leaves 0. Up Right from (4,11) then drops the block into
        // the hole at (5,12).
        CurrencyManager.CoinCount = ContinueManager.ContinuePrice;
        Flips("Up Right");
        Play.Input("wait 1.5");
        Assert.True(Active(GameOver + "/ContinueButtons/ContinueCoinsButton"));
        Assert.False(Active(GameOver + "/ContinueButtons/ContinueFreeButton"));
        Play.Input("click " + GameOver + "/ContinueButtons/ContinueCoinsButton", "wait 1");
        Assert.Equal(0, CurrencyManager.CoinCount);
        Assert.False(Level.LevelFail);
        // Up Left from (5,12) gives (4,13).
        Flips("Up Left");
        AssertOn(4, 13);
    }

    [Fact]
    public void GameOverRetryReloadsTheLevelAndBackGoesToTheMenu()
    {
        StartLevel(CoinsLevel, MediumLayout);
        Flips("Up Right", "Up Right");
        // The first death still goes through the continue panel; its OK button opens the game-over
        // screen.
        Play.Input("wait 1.5", "click " + ContinueOk, "wait 1");
        Play.Input("click " + GameOver + "/RetryButton", "wait 1");
        Assert.Equal("Game", StandIn.ActiveSceneName);
        Assert.False(Level.LevelFail);
        Assert.False(Level.LevelStart);
        AssertOn(4, 8);

        Flips("Up Right", "Up Right");
        Play.Input("wait 1.5");
        Assert.True(Active(GameOver));
        // After the retry the free continue is used up and there are no coins or ads, so no
        // continue buttons show.
        Assert.False(Active(GameOver + "/ContinueButtons"));
        Play.Input("click " + GameOver + "/BackButton", "wait 1");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndHomeGoesToTheMenuWithTimeRunning()
    {
        StartLevel(CoinsLevel, MediumLayout);
        Play.Input("click Canvas/Pause/PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Canvas/Pause/PauseScreen"));
        // The flip is not carried out while paused. After Resume the same input moves the block to
        // (4,9) within 0.4 s.
        Flips("Up Right");
        Play.Input("wait 1");
        AssertOn(4, 8);

        Play.Input("click Canvas/Pause/PauseScreen/ResumeButton", "wait 0.4");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("Canvas/Pause/PauseScreen"));
        AssertOn(4, 9);

        // Going home from the pause screen puts timeScale back to 1.
        Play.Input("click Canvas/Pause/PauseButton", "click Canvas/Pause/PauseScreen/HomeButton", "wait 1");
        Assert.Equal("MainMenu", StandIn.ActiveSceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EndlessModeShowsEasySubChunksAsTheBlockClimbsAndADeathOpensGameOver()
    {
        StartEndless();
        EndlessLevelGenerator generator = EndlessLevelGenerator.Instance;
        EndlessLevelGeneratorChunk first = generator.currentChunk;
        EndlessLevelGeneratorChunk[] chunks = generator.GetComponentsInChildren<EndlessLevelGeneratorChunk>(true);
        // Every Easy generation data of the mountain gets one chunk, compared by sorted id so the
        // shuffle order does not matter.
        Assert.Equal(Mountain.GetAllLevelsGenerationDataByDifficult(LevelDifficult.Easy).Select(d => d.UniqueId).OrderBy(i => i),
            chunks.Select(c => c.GenerationData.UniqueId).OrderBy(i => i));
        // One character per sub chunk of the first chunk, "1" when active. The six sub chunks
        // start as "100000".
        string Shown() => string.Concat(first.subChunks.Select(s => s.gameObject.activeSelf ? "1" : "0"));
        int flips = 0;
        void Climb(int count)
        {
            for (int i = 0; i < count; i++) Flips(flips++ % 2 == 0 ? "Up Right" : "Up Left");
        }
        Assert.Equal("100000", Shown());
        Climb(1);
        Assert.Equal("110000", Shown());
        Climb(4);
        // After five flips a second sub chunk is shown and the oldest is hidden, giving "011000".
        Assert.Equal("011000", Shown());

        // Past the last sub chunk the other chunk of the shuffle goes on at the connection, and the
        // old one keeps hiding its oldest sub chunk
        for (int i = 0; i < 30 && generator.currentChunk == first; i++) Climb(1);
        Assert.NotSame(first, generator.currentChunk);
        // The new chunk starts within 0.01 of the old chunk's connection position.
        Assert.True((first.ConnectionPosition - generator.currentChunk.transform.position).magnitude < 0.01f);
        Assert.Equal("000011", Shown());
        Climb(2);
        Assert.Equal("000001", Shown());

        WaitForFail();
        Play.Input("wait 1.5", "click " + ContinueOk, "wait 1");
        Assert.True(Active(GameOver));
        Play.Input("click " + GameOver + "/BackButton", "wait 1");
        // Leaving endless mode through the back button sets the game mode back to Normal.
        Assert.Equal(GameMode.Normal, GameManager.GameMode);
    }

    [Fact]
    public void EndlessModeChainsAnotherChunkAfterARoundOfTheShuffleEnds()
    {
        StartEndless();
        EndlessLevelGenerator generator = EndlessLevelGenerator.Instance;
        List<EndlessLevelGeneratorChunk> chain = new List<EndlessLevelGeneratorChunk> { generator.currentChunk };
        // Up to 150 flips. The loop stops once three chunks are chained or the block dies.
        for (int i = 0; i < 150 && chain.Count < 3 && !Level.LevelFail; i++)
        {
            Flips(i % 2 == 0 ? "Up Right" : "Up Left");
            // A new entry is added only when the current chunk differs from the last one recorded.
            if (generator.currentChunk == chain[chain.Count - 1]) continue;
            chain.Add(generator.currentChunk);
            // A seed whose shuffle of the next round deals the chunk that ended this one first
            Random.InitState(1);
        }
        // The third chunk of the chain (the first chunk again) went on
        Assert.Equal(3, chain.Count);
    }

    [Fact]
    public void ContinueOfferIsFreeInItsTutorialThenAlternatesCoinsAndAdWhileAffordable()
    {
        Play.Fresh();
        // While the Continue tutorial block is unfinished the offer is Free, and that offer does
        // not set LastContinueOfferType.
        Assert.Equal(ContinueType.Free, ContinueManager.GetContinueType());
        Assert.Equal(ContinueType.None, ContinueManager.LastContinueOfferType);
        TutorialManager.Blocks[TutorialKey.Continue].ForceFinish();
        // With the tutorial done, no coins and no ad, nothing is offered.
        Assert.Equal(ContinueType.None, ContinueManager.GetContinueType());

        CurrencyManager.CoinCount = ContinueManager.ContinuePrice;
        Assert.Equal(ContinueType.Coins, ContinueManager.GetContinueType());
        Assert.Equal(ContinueType.Coins, ContinueManager.GetContinueType()); // no ad to alternate with
        Hyper.Ads.SetAvailable(true);
        // With both an ad and the coins available, the offer alternates: Ad, then Coins.
        Assert.Equal(ContinueType.Ad, ContinueManager.GetContinueType());
        Assert.Equal(ContinueType.Coins, ContinueManager.GetContinueType());

        CurrencyManager.CoinCount = ContinueManager.ContinuePrice - 1;
        // One coin short of the price, the ad is offered every time.
        Assert.Equal(ContinueType.Ad, ContinueManager.GetContinueType());
        Assert.Equal(ContinueType.Ad, ContinueManager.GetContinueType()); // too few coins: the ad again
        CurrencyManager.CoinCount = ContinueManager.ContinuePrice;
        Assert.Equal(ContinueType.Coins, ContinueManager.GetContinueType());
        Hyper.Ads.SetAvailable(false);
        CurrencyManager.CoinCount = ContinueManager.ContinuePrice - 1;
        // No ad and one coin short again gives None.
        Assert.Equal(ContinueType.None, ContinueManager.GetContinueType());
    }

    [Fact]
    public void FlipInfoPivotsOnTheEdgeAheadAndInversionSwapsLeftAndRight()
    {
        Play.Fresh();
        Transform block = new GameObject("Block").transform;
        // A yaw of -45 degrees. left and right are half of the block's forward and right vectors,
        // and up is a quarter unit.
        block.eulerAngles = new Vector3(0, -45, 0);
        Vector3 left = block.forward / 2, right = block.right / 2, p = new Vector3(1, 2, 3), up = Vector3.up * .25f;
        CharacterFlipInfo info = new CharacterFlipInfo(block, 0.3f);
        // The results must still match the vectors taken before this turn, so CharacterFlipInfo
        // keeps its directions from construction.
        block.eulerAngles = new Vector3(90, 0, 0); // later turns of the block change nothing

        void Check(int x, int y, Vector3 forward, Vector3 axis, Vector3 pivot)
        {
            info.Update(p, x, y);
            Assert.Equal(forward, info.Forward);
            Assert.Equal(axis, info.RotationAxis);
            Assert.Equal(pivot, info.RotationPivot);
        }
        // Up-right: forward is the right half-vector, the axis is -left, and the pivot is on the
        // edge ahead, a quarter unit above p.
        Check(1, 1, right, -left, p + right + up);
        Check(-1, 1, left, right, p + left + up);
        // Down: the edges swap and turn round, the pivot goes below
        Check(1, -1, -left, right, p - left - up);
        Check(-1, -1, -right, -left, p - right - up);

        // While inverted, x is swapped: (1,1) becomes (-1,1), (-1,-1) becomes (1,-1), and an x of
        // 0 comes out as 1.
        info.InvertDirection = true;
        info.Update(p, 1, 1);
        Assert.Equal(new Vector2Int(-1, 1), info.Direction);
        info.Update(p, -1, -1);
        Assert.Equal(new Vector2Int(1, -1), info.Direction);
        info.Update(p, 0, 1);
        Assert.Equal(new Vector2Int(1, 1), info.Direction);
    }

    [Fact]
    public void RestockSpreadsJigsawsAndCollectionItemsAndFallsBackToCoins()
    {
        Play.Fresh();
        RewardType[] Restocked()
        {
            // Each call restocks, initializes the levels again and returns the reward types in
            // level order.
            Mountain.Restock();
            Mountain.ForceLevelsDataInitialization();
            return Mountain.LevelsData.Select(l => l.Reward.Type).ToArray();
        }
        const RewardType J = RewardType.Jigsaw, I = RewardType.CollectionItem, C = RewardType.Coins, M = RewardType.MountainCharacter;

        // Levels' possible rewards: [J, I], [I, J], [M, J], [C], [M, I]
        Assert.Equal(new[] { J, I, M, C, M }, Restocked());
        LevelData first = Mountain.LevelsData[0];
        first.Reward.Taked = true;
        first.Initialize(out bool _);
        // Once a reward is taken, Initialize gives the level the type set in rewardWhenTake.
        Assert.Equal(first.rewardGenerationConfig.rewardWhenTake, first.Reward.Type);

        // One character left goes to the first level asking; a second collection item turns
        // into a jigsaw, and with no characters left a second jigsaw into a collection item
        List<CharacterData> characters = Mountain.CharactersData.Characters;
        foreach (CharacterData character in characters.Take(characters.Count - 1)) character.Lock = false;
        // One character left goes to the third level, the first to ask. The fifth level's
        // collection item becomes a jigsaw, since it would be a second one.
        Assert.Equal(new[] { J, I, M, C, J }, Restocked());
        characters[characters.Count - 1].Lock = false;
        Assert.Equal(new[] { J, I, I, C, J }, Restocked());
        // A restock clears the taken flag.
        Assert.False(first.Reward.Taked);

        // One collection item left, then none: jigsaws repeat; a level with nothing left gets coins
        List<CollectionItemData> items = Mountain.collectionData.itemsData;
        foreach (CollectionItemData item in items.Skip(1)) item.Lock = false;
        Assert.Equal(new[] { J, I, J, C, C }, Restocked());
        items[0].Lock = false;
        Assert.Equal(new[] { J, J, J, C, C }, Restocked());

        // One jigsaw piece left, then none
        List<JigsawPictureDataElement> pieces = Mountain.jigsawPicturesData.SelectMany(p => p.jigsawsData).ToList();
        foreach (JigsawPictureDataElement piece in pieces.Skip(1)) piece.Lock = false;
        // With one jigsaw piece left, only the first level gets a jigsaw; the rest get coins.
        Assert.Equal(new[] { J, C, C, C, C }, Restocked());
        pieces[0].Lock = false;
        Assert.Equal(new[] { C, C, C, C, C }, Restocked());
    }
}
