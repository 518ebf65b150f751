/*
 * The gameplay screen as the example builds it: start, pause and menu, spiders, missile, match
 * badge and mana bar, elixir, stage complete, scores and sounds, the FPS readout; then the rules
 * they rest on: the spiders' walk, web and leave decisions, mana stepping and the m:ss time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the gameplay scene on top of World, which gives each test a fresh save folder, a loaded
/// main menu and the captured console text read through Printed. Each test that needs the board
/// calls Play first, then moves simulated time only through Wait or Host.Frame, so every timing
/// check counts simulated seconds from that point. The helpers look objects up afresh on each read,
/// so they always see the current scene. Grid checks turn world positions into cells with Step and
/// the (-1.64, 1.64) corner, and mana checks map an energy e to a mask height of -450 + 110e.
/// </summary>
public class GameplayTests : World
{
    // One tile in world units (tileScale 1); the board's top-left cell is at (-1.64, 1.64).
    const float Step = 0.657f;

    /// <summary>
    /// Looked up on every read rather than stored, so a reloaded scene or a destroyed object never
    /// leaves a stale reference here.
    /// </summary>
    static SpiderGenerator Generator { get { return Find<SpiderGenerator>("Board/SpiderGenerator"); } }

    /// <summary>
    /// Passing true also returns spiders whose objects are inactive, so the count does not change
    /// while one is hidden.
    /// </summary>
    static SpiderController[] Spiders { get { return Generator.GetComponentsInChildren<SpiderController>(true); } }

    /// <summary>
    /// The mask's height stands for the mana: -450 is empty, and each unit of energy raises it by
    /// 110, so a full bar sits at -340.
    /// </summary>
    static float ManaY { get { return Find<RectTransform>("ManaBar/Mask").anchoredPosition.y; } }

    static void Play()
    {
        // Creates the player "BOB" and loads that player's data before the stage design is loaded
        // and the scene changes.
        NewPlayer();
        Game.LoadStageDesign();
        Do("scene Gameplay");
    }

    static bool Active(string path)
    {
        // GameObject.Find only returns active objects, so this reads true only while the object
        // and all of its parents are active.
        return GameObject.Find(path) != null;
    }

    static T Hidden<T>(string path)
    {
        // Transform.Find also reaches inactive children, which GameObject.Find cannot do. The path
        // is therefore taken relative to Board, and Board itself must be active.
        return GameObject.Find("Board").transform.Find(path).GetComponent<T>();
    }

    static int Count(string text, string part)
    {
        // Splitting on the substring gives one more piece than it has matches. For example, "x0y0"
        // split on "0" gives three pieces, so the count is two.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void GameplayStartsTheBoardSpidersManaBarInputAndMusic()
    {
        Play();
        Wait(0.5f);
        Assert.Contains("Board Size : 6x6", Printed);
        Assert.Equal(2, Spiders.Length);
        // (-20, -450) is the empty bar's starting place.
        Assert.Equal(new Vector2(-20, -450), Find<RectTransform>("ManaBar/Mask").anchoredPosition);
        Assert.True(Find<GameController>("Board").enabled);
        AudioSource music = Find<AudioSource>("SceneChanger/Music");
        Assert.StartsWith("MainGame", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SpacePausesAndEscapeOpensTheMenuThatResumesOrLeaves()
    {
        Play();
        // Waits until after the intro, because the board's tiles only appear between 0.5 s and 1.1
        // s.
        Wait(1.1f);
        BoardLogic logic = BoardLogic.Instance;
        Do("key Space");
        Wait(0.05f);
        Assert.True(Active("PauseScreen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Active("Board/Tiles"));
        // IsInvoking reports whether a scheduled TriggerSpiders call is still pending, so pausing
        // must cancel the spider timer and resuming must restart it.
        Assert.False(logic.IsInvoking("TriggerSpiders"));
        Do("key Space");
        Wait(0.05f);
        Assert.False(Active("PauseScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Active("Board/Tiles"));
        Assert.True(logic.IsInvoking("TriggerSpiders"));

        Do("key Escape");
        Wait(0.05f);
        Assert.True(Active("Board/Menu/Hider"));
        Assert.True(Find<Animation>("Board/Menu/Window").IsPlaying("GameplayMenuAppear"));
        Assert.False(Find<GameController>("Board").enabled);
        Assert.False(Active("Board/Tiles"));
        Assert.False(logic.IsInvoking("TriggerSpiders"));
        // onClick.Invoke runs the button's listeners the way a click would.
        Find<Button>("Board/Menu/Window/Resume").onClick.Invoke();
        Wait(0.05f);
        Assert.False(Active("Board/Menu/Hider"));
        Assert.True(Find<Animation>("Board/Menu/Window").IsPlaying("GameplayMenuDisappear"));
        Assert.True(Active("Board/Tiles"));
        Assert.True(logic.IsInvoking("TriggerSpiders"));
        Do("key Escape");
        Wait(0.05f);
        Assert.True(Active("Board/Menu/Hider"));
        Find<Button>("Board/Menu/Window/MainMenu").onClick.Invoke();
        Wait(0.05f);
        Assert.True(Active("MainMenu"));
        Assert.False(Active("Board"));
    }

    [Fact]
    public void SpidersDropOnTheTopRowWalkWebShowTheirHintAndLeaveAtTheWebLimit()
    {
        Play();
        Transform first = Spiders[0].transform;
        // The spider starts at y = 3.5, above the board's top row at 1.64.
        Assert.Equal(3.5f, first.position.y, 3);
        float slotX = first.position.x;
        Wait(4f);
        // Anchored on its top-row slot, then two one-tile steps, then a web where it stands.
        Assert.Equal(3, Count(Printed, "Maxweb : 0/3"));
        Assert.False(Spiders[0].enabled);
        Assert.True(Generator.HasWebber());
        Vector2 cell = new Vector2((first.position.x + 1.64f) / Step, (1.64f - first.position.y) / Step);
        // A cell index equal to its rounded value means the spider stands exactly on a tile
        // centre, not partway through a step.
        Assert.Equal(new Vector2(Mathf.Round(cell.x), Mathf.Round(cell.y)), cell);
        Transform hint = Find<HintController>("HintShower").GetComponentInChildren<SimpleHintControl>().transform;
        Assert.StartsWith("A spider!", hint.Find("Container/ContentText").GetComponent<Text>().text);
        // The hint box is expected 3.5 tiles right of the spider's slot and 3.5 tiles below the
        // top row.
        Assert.Equal(new Vector3(slotX + 3.5f * Step, 1.64f - 3.5f * Step, 0), hint.Find("Container").position);
        Wait(5f);
        Assert.Contains("Maxweb : 1/3", Printed);
        // Once a cell holds a web, no other web can be made there.
        Assert.False(BoardLogic.Instance.SpiderWebable(cell));

        Wait(16f);
        Assert.Contains("Has Max Web", Printed);
        foreach (SpiderController spider in Spiders)
        {
            // Every spider ends at the same point, (8, 3.5).
            Assert.Equal(new Vector3(8f, 3.5f, 0), spider.transform.position);
        }
    }

    [Fact]
    public void AnotherTriggerDropsTheWaitingSpiderOnceAndNoMore()
    {
        Play();
        Wait(0.1f);
        Transform second = Spiders[1].transform;
        Generator.TriggerSpiders();
        bool dropped = false;
        // 420 frames of 1/60 s cover seven seconds of falling.
        for (int i = 0; i < 420; i++)
        {
            Wait(1 / 60f);
            dropped |= second.position.y < 3f;
            // After the spider first goes below y = 3 it must never rise above it again, which
            // proves it drops only once.
            Assert.False(dropped && second.position.y > 3f);
        }
        Assert.True(dropped);
        // Triggering again drops the spider that was waiting and does not make a new one.
        Assert.Equal(2, Spiders.Length);
    }

    [Fact]
    public void MissileFliesToItsCellThenKillsTheSpiderAndClearsTheWeb()
    {
        Play();
        Wait(4f);
        // The first spider webs on its cell; three webs stand, the limit, one of them there.
        SpiderController spider = Spiders[0];
        Vector3 at = spider.transform.position;
        // Converts the position to a whole cell: column from x measured from -1.64, row from y
        // measured downward from 1.64.
        Vector2 cell = new Vector2(Mathf.Round((at.x + 1.64f) / Step), Mathf.Round((1.64f - at.y) / Step));
        SpiderGenerator generator = Generator;
        for (int i = 0; i < 3; i++)
        {
            generator.IncreaseWeb();
        }
        // Three increases set the web count to its limit of three, and AddWeb puts one of those
        // webs on the spider's own cell.
        BoardLogic.Instance.AddWeb(cell);
        MissileControl missile = Hidden<MissileControl>("Missile");
        missile.StartMissile(cell, at, 0f);
        Wait(0.5f);
        // Halfway along its one-second line from the board's corner.
        Assert.True(missile.gameObject.activeSelf);
        // For example, a spider two tiles in has at.x = -0.326, and the missile's x must then lie
        // between -1.114 and -0.851.
        Assert.InRange(missile.transform.position.x, -1.64f + (at.x + 1.64f) * 0.4f, -1.64f + (at.x + 1.64f) * 0.6f);
        Wait(0.6f);
        // Unity's == reports null for a destroyed object, so this proves the missile removed
        // itself when it landed.
        Assert.True(missile == null);
        Assert.True(spider.GetComponent<Animation>().IsPlaying("SpiderDead"));
        Assert.True(spider.GetComponent<AudioSource>().isPlaying);
        Assert.False(generator.HasWebber());
        Assert.True(BoardLogic.Instance.SpiderWebable(cell));
        // The kill clears the webber flag, frees the cell and lowers the count below the limit.
        Assert.False(generator.HasMaxWeb());
        Wait(2.1f);
        Assert.True(spider == null);
    }

    [Fact]
    public void MatchBadgeShowsItsCountFliesToTheManaBarAndFillsIt()
    {
        Play();
        Wait(0.1f);
        MatchControl badge = Find<MatchControl>("Board/MatchX");
        Animation clips = badge.GetComponent<Animation>();
        // Twenty tiles: past the last badge sprite, and 20 × 0.05 fills the bar.
        badge.CreateMatch(20);
        // The sprite stops at MatchX3 because a count of 20 is past the last badge sprite.
        Assert.Equal("MatchX3", Find<SpriteRenderer>("Board/MatchX/Image").sprite.name);
        Assert.Equal("MatchX", badge.GetComponent<AudioSource>().clip.name);
        Assert.True(badge.GetComponent<AudioSource>().isPlaying);
        Assert.True(clips.IsPlaying("MatchXAnim"));
        // A second's pop, then 0.3 s to the energy centre.
        Wait(1.35f);
        Assert.Equal(new Vector3(5f, 0, 0), badge.transform.position);
        Assert.True(clips.IsPlaying("MatchXDismissed"));
        Assert.True(Find<Animation>("ManaBar").IsPlaying("ToolUnlocked"));
        Wait(0.5f);
        // The badge object is destroyed shortly after its dismiss clip.
        Assert.True(badge == null);
        Wait(8.5f);
        // Energy of 1.0 rising 0.002 a frame takes 500 frames, about 8.3 s, so the bar ends full
        // at -450 + 110 = -340.
        Assert.Equal(-340f, ManaY, 3);
    }

    [Fact]
    public void ElixirShowsSpeaksSparklesThenGoesToItsGoal()
    {
        Play();
        Wait(0.1f);
        ElixirControl elixir = Hidden<ElixirControl>("Elixir");
        Vector3 from = elixir.transform.position;
        // Index 2 picks both the Elixir2 sprite and the ElixirVoice2 clip.
        elixir.TriggerElixirEffect(new Vector3(4f, -3f, 0), 2, 0);
        Assert.True(elixir.gameObject.activeSelf);
        Assert.Equal("Elixir2", Find<Image>("Board/Elixir/ElixirImage").sprite.name);
        AudioSource voice = elixir.GetComponent<AudioSource>();
        Assert.Equal("ElixirVoice2", voice.clip.name);
        Assert.True(voice.isPlaying);
        Assert.True(Find<AudioSource>("Board/Elixir/ElixirBGSound").isPlaying);
        Assert.True(Find<ParticleSystem>("Board/ElixirParticle").isPlaying);
        // It waits out its 1.5 s voice, then takes 1 s to the goal.
        Wait(1.45f);
        Assert.Equal(from, elixir.transform.position);
        Wait(1.2f);
        // By 2.65 s the elixir has reached the given goal position and hidden itself.
        Assert.False(elixir.gameObject.activeSelf);
        Assert.Equal(new Vector3(4f, -3f, 0), elixir.transform.position);
    }

    [Fact]
    public void StageCompleteShakesTheBoardAndTheWindowShowsStarsTimeScoreAndBonus()
    {
        Play();
        Wait(0.1f);
        Find<StageCompleteTrigger>("Board/StageComplete").TriggerStageComplete();
        Assert.True(Find<AudioSource>("Board/StageComplete").isPlaying);
        Assert.True(Find<Animation>("Board/StageComplete").IsPlaying("CompleteTextEnter"));
        Wait(1.55f);
        Assert.True(Find<Animation>("Board").IsPlaying("BoardShake"));

        Transform window = GameObject.Find("CompleteWindow").transform;
        // The arguments give 2 stars, 125 seconds, a score of 3400, element 3 and a bonus of 7.
        window.GetComponent<CompleteWindowControl>().InitCompleteWindow(2, 125, 3400, 3, 7);
        foreach (string row in new[] { "Star/Star", "StarStamp/StarStamp" })
        {
            // The first two of the three stars and stamps are shown and the third is hidden.
            // Assert.Equal compares the two sequences item by item.
            Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => window.Find(row + i).gameObject.activeSelf));
        }
        Assert.Equal("2:05", Find<Text>("CompleteWindow/Time").text);
        Assert.Equal("3400", Find<Text>("CompleteWindow/Score").text);
        Assert.Equal("7", Find<Text>("CompleteWindow/Bonus").text);
        Image icon = Find<Image>("CompleteWindow/BonusElementIcon");
        Assert.True(icon.enabled);
        Assert.Equal("Element3", icon.sprite.name);
        Assert.True(Find<AudioSource>("CompleteWindow/BGSound").isPlaying);
        Assert.True(window.GetComponent<Animation>().IsPlaying("CompleteWindowAppear"));
        // At 0.8 s the trophy stamp clip; its PlayStampSound event 0.3 s in.
        Wait(1.2f);
        Assert.True(window.GetComponent<Animation>().IsPlaying("TrophyStamp"));
        Assert.True(Find<AudioSource>("CompleteWindow/StampSound").isPlaying);
        Assert.True(Find<Rotator>("CompleteWindow/Shine").enabled);
        // A non-zero angle shows that the Rotator has already turned the shine.
        Assert.NotEqual(0f, window.Find("Shine").localEulerAngles.z);
    }

    [Fact]
    public void IntroShowsTheBoardAndScoresGoalAndSoundEffectsPlay()
    {
        Play();
        Wait(0.5f);
        Assert.False(Active("Board/Tiles"));
        Wait(0.6f);
        Assert.True(Active("Board/Tiles"));

        ScoresControl scores = Find<ScoresControl>("Scores");
        scores.ShowScore();
        Assert.True(Active("Scores/Hider"));
        Assert.True(scores.GetComponent<Animation>().IsPlaying("ScoreEnter"));
        scores.HideScore();
        Assert.False(Active("Scores/Hider"));
        Assert.True(scores.GetComponent<Animation>().IsPlaying("ScoreExit"));
        Find<GoalControl>("Goal").PlayAnim("GoalDone");
        Assert.True(Find<Animation>("Goal").IsPlaying("GoalDone"));

        SoundEffectControl sounds = Find<SoundEffectControl>("SoundEffect");
        AudioSource source = sounds.GetComponent<AudioSource>();
        string[] clips = { "Match3", "Match3Plus", "BubblePop", "ChainBreak", "TileGet", "ScoreAdd", "GoalDone" };
        for (int i = 0; i < clips.Length; i++)
        {
            // The source is stopped first, so isPlaying can only be true if PlaySound started it
            // again.
            source.Stop();
            // The cast follows the order of the enum values, so each index must match the clip at
            // the same place in the list.
            sounds.PlaySound((SoundType)i, sounds.gameObject);
            Assert.Equal(clips[i], source.clip.name);
            Assert.True(source.isPlaying);
        }
    }

    [Fact]
    public void F5TogglesTheFpsReadoutOnlyWithCheatsAndTheCornerShowsTheFrameTime()
    {
        // This runs on the main menu without Play. After two seconds the corner label shows 1/60 s
        // frames.
        Wait(2f);
        Assert.Contains("16.7 ms (60 fps)", GUI.labels);
        Do("key F5");
        Host.Frame(0.02f);
        Assert.True(Active("MainMenu/FPS/FPSPanel"));
        // The last frame's delta alone: a 0.02 s frame shows 50.
        Assert.Equal("FPS: 50", Find<Text>("MainMenu/FPS/FPSPanel/FPSText").text);
        Do("key F5");
        Wait(0.1f);
        Assert.False(Active("MainMenu/FPS/FPSPanel"));
        // Once CheatControl is disabled, F5 no longer opens the panel.
        Find<CheatControl>("SceneChanger").enabled = false;
        Do("key F5");
        Wait(0.1f);
        Assert.False(Active("MainMenu/FPS/FPSPanel"));
    }

    [Fact]
    public void SpidersWalkToFreeCellsWebOneAtATimeAndLeaveAtTheWebLimit()
    {
        Play();
        Wait(0.1f);
        BoardLogic logic = BoardLogic.Instance;
        // An edge cell offers two directions and the centre cell offers all four.
        Assert.Equal(new[] { 1, 3 }, logic.GetWalkableDir(new Vector2(0, 0)));
        Assert.Equal(new[] { 0, 2 }, logic.GetWalkableDir(new Vector2(5, 5)));
        Assert.Equal(new[] { 0, 1, 2, 3 }, logic.GetWalkableDir(new Vector2(2, 2)));
        logic.UpdateSpiderPos(Spiders[1].transform, new Vector2(1, 0));
        // A spider placed on (1, 0) removes direction 3 from (0, 0), so direction 3 leads there.
        // Removing the spider gives the direction back.
        Assert.Equal(new[] { 1 }, logic.GetWalkableDir(new Vector2(0, 0)));
        logic.RemoveSpider(Spiders[1].transform);
        Assert.Equal(new[] { 1, 3 }, logic.GetWalkableDir(new Vector2(0, 0)));
        foreach (Vector2 off in new[] { new Vector2(-1, 0), new Vector2(6, 0), new Vector2(0, -1), new Vector2(0, 6) })
        {
            // Cell indices run from 0 to 5 on the 6x6 board, so -1 and 6 on either axis are off
            // the board and cannot take a web.
            Assert.False(logic.SpiderWebable(off));
        }
        Assert.True(logic.SpiderWebable(new Vector2(5, 5)));
        logic.AddWeb(new Vector2(5, 5));
        Assert.False(logic.SpiderWebable(new Vector2(5, 5)));

        // Another spider holds the webber flag: the first walks past its third step, then webs
        // on the step after the flag is free.
        SpiderGenerator generator = Generator;
        SpiderController first = Spiders[0];
        generator.SetWebber(true);
        Wait(4.3f);
        // While the flag is held, the spider is still walking after 4.3 s.
        Assert.True(first.enabled);
        generator.SetWebber(false);
        Wait(0.6f);
        Assert.False(first.enabled);
        Assert.True(generator.HasWebber());

        // At the web limit a spider leaves: up to spiderEnd's height, then off to the run target.
        generator.IncreaseWeb();
        // These two increases, on top of the webs already counted, bring the count to the limit,
        // so the spider leaves instead of webbing again.
        generator.IncreaseWeb();
        Wait(7.5f);
        Assert.Contains("Has Max Web", Printed);
        Assert.False(generator.HasWebber());
        Assert.Equal(new Vector3(8f, 3.5f, 0), first.transform.position);
    }

    [Fact]
    public void ManaBarRisesSlowlyFallsThreeTimesFasterAndSettlesOnTheRoundedTarget()
    {
        Play();
        Wait(0.1f);
        ManaBarControl mana = Find<ManaBarControl>("ManaBar");
        // 0.21049 rounds to 0.21: 0.002 a frame up, 0.006 down, ending exactly on it.
        mana.SetEnergy(0.21049f);
        Wait(50 / 60f);
        // 50 frames at 0.002 give 0.1 energy, so the mask sits at -450 + 11 = -439.
        Assert.Equal(-450f + 0.1f * 110f, ManaY, 3);
        Wait(1f);
        Assert.Equal(-450f + 0.21f * 110f, ManaY, 3);
        // Once it reaches the target the bar disables itself until it is given a new target.
        Assert.False(mana.enabled);
        mana.SetEnergy(0.15f);
        Wait(5 / 60f);
        // Five frames at 0.006 lower 0.21 to 0.18.
        Assert.Equal(-450f + 0.18f * 110f, ManaY, 3);
        Wait(1f);
        Assert.Equal(-450f + 0.15f * 110f, ManaY, 3);
        Assert.False(mana.enabled);
        // A target that the steps do not meet exactly is still where it stops.
        mana.SetEnergy(0.211f);
        Wait(1f);
        // The gap from 0.15 to 0.211 is not a multiple of 0.002, yet the bar still stops exactly
        // on 0.211.
        Assert.Equal(-450f + 0.211f * 110f, ManaY, 3);
        Assert.False(mana.enabled);
    }

    [Fact]
    public void CompleteTimeReadsMinutesAndPaddedSecondsAndNoBonusHidesTheIcon()
    {
        Play();
        Wait(0.1f);
        CompleteWindowControl window = Find<CompleteWindowControl>("CompleteWindow");
        int[] seconds = { 0, 9, 60, 125 };
        // Minutes are not padded and seconds always take two digits. For example, 125 s is 2 min 5
        // s and reads "2:05".
        string[] shown = { "0:00", "0:09", "1:00", "2:05" };
        for (int i = 0; i < seconds.Length; i++)
        {
            window.InitCompleteWindow(3, seconds[i], 0, 0, 0);
            Assert.Equal(shown[i], Find<Text>("CompleteWindow/Time").text);
        }
        // After the last call used element 0, the bonus icon is hidden.
        Assert.False(Find<Image>("CompleteWindow/BonusElementIcon").enabled);
    }
}
