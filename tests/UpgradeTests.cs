/*
 * The upgrade screen as the example builds it: rows, locks, bar, chapter title and chats, the
 * detail panel, buying with its map focus, reveal, cutscene and chapter celebration, Play, the
 * cheat, the map layers and scroller, chapter marks and the tutorial hints.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from a fresh BOB profile made in the constructor. Open then writes chapter,
/// element counts, the title flag and the bought rows into the manager before loading the Upgrade
/// scene and running one frame, so the screen builds itself from that state. The expression-bodied
/// helpers find parts by path under UpgradeUI, the map and the camera, and they read active flags,
/// button interactability, text, playing clips and positions after Wait. Bar is the restoration
/// mask width, 800 when full, so 80 means 10 %.
/// </summary>
public class UpgradeTests : World
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own freshly added profile.
    /// </summary>
    public UpgradeTests()
    {
        NewPlayer();
    }

    static UpgradeControl Control => Find<UpgradeControl>("UpgradeUI");
    static HintController Hints => Find<HintController>("UpgradeUI/HintShower");
    /// <summary>
    /// Transform.Find also finds inactive children, so hidden rows and panels can still be checked.
    /// </summary>
    static Transform UI(string path) => GameObject.Find("UpgradeUI").transform.Find(path);
    static Transform Row(int i, string part) => UI("UpgradeList/Lists/Upgrade" + i + "/" + part);
    static Transform Buy(int i) => Row(i, "State/BuyBtn");
    /// <summary>
    /// activeSelf is the object's own flag, regardless of whether its parents are active.
    /// </summary>
    static bool On(Transform t) => t.gameObject.activeSelf;
    static bool Can(Transform t) => t.GetComponent<Button>().interactable;
    static string Txt(Transform t) => t.GetComponent<Text>().text;
    static bool Playing(Transform t, string clip) => t.GetComponent<Animation>().IsPlaying(clip);
    static float Bar => ((RectTransform)UI("RestorationProgress/Mask")).sizeDelta.x;
    static Transform Cam => GameObject.Find("MainCamera").transform;
    static string Line(int i) => Txt(GameObject.Find("Cutscene/TextContainer/Texts/Line" + i).transform);
    static Transform Chat => UI("Chat/ChatBox");
    /// <summary>
    /// HintShower keeps two fixed children, ElixirPlace among them; every other child is a popup.
    /// </summary>
    static int Popups => UI("HintShower").childCount - 2;
    static Transform Mark(string path) => UI("ChapterMap/" + path);
    static string Asset(string path) => ((TextAsset)Resources.Load(path)).text;

    /// <summary>
    /// A null elements array keeps the counts already held. The bought rows are rebuilt from
    /// scratch, so rows bought in an earlier Open do not carry over; titleSeen is written to
    /// chapterVoice.
    /// </summary>
    static void Open(int chapter, float[] elements, bool titleSeen, params int[] bought)
    {
        Game.chapterIndex = chapter;
        Game.chapterVoice = titleSeen;
        elements?.CopyTo(Game.elements, 0);
        Game.upgrade = new bool[4];
        foreach (int b in bought)
        {
            Game.upgrade[b] = true;
        }
        Host.Load("Upgrade");
        Host.Frame();
    }

    [Fact]
    public void UpgradeScreenFillsRowsBarTitleOnceAndIntroChat()
    {
        // Chapter 1 with row 0 bought: row 0 is dimmed, greyed and marked upgraded with no buy
        // button; row 1, Bridge, is affordable and open; row 2 is locked. The bar shows row 0's 10
        // %, which is 80 of 800.
        Open(1, new float[] { 4, 10, 5, 0, 0 }, false, 0);
        Assert.True(Txt(Row(0, "Text")) == "Well" && Row(0, "Text").GetComponent<Text>().color.a == 0.25f);
        Assert.True(On(Row(0, "Image/Image/Grey")) && On(Row(0, "State/Upgraded")) && !On(Buy(0)));
        Assert.True(Txt(Row(1, "Text")) == "Bridge" && Row(1, "Image/Image").GetComponent<Image>().sprite.name == "Upgrade1");
        Assert.True(Can(Buy(1)));
        Assert.False(On(Row(1, "State/BuyBtn/Disabled")) || On(Row(1, "Image/Lock")));
        Assert.True(On(Row(2, "Image/Lock")));
        Assert.Equal(80f, Bar, 2);

        Assert.Equal("Chapter 1: The Quiet Village", Txt(UI("ChapterTitle/ChapterText")) + " " + Txt(UI("ChapterTitle/ChapterTitle")));
        AudioSource voice = UI("ChapterTitle").GetComponent<AudioSource>();
        Assert.True(voice.clip.name == "ChapterTitleVoice0" && voice.isPlaying && Playing(UI("ChapterTitle"), "ChapterTitleShow"));
        Assert.True(Playing(UI("UpgradeList"), "UpgradeListXit") && Playing(UI("PlayContainer/PlayButton"), "PlayButtonExit"));

        // After the title, the intro chat appears at 6.5 s, and 2 s later it is gone and the list
        // slides in.
        Wait(6.5f);
        Assert.True(On(Chat));
        Assert.StartsWith("Welcome back.", Txt(Chat.Find("ChatText")));
        Wait(2f);
        Assert.True(!On(Chat) && Playing(UI("UpgradeList"), "UpgradeListEnter"));

        // Passing on the flag that the first opening set stops the title from being shown again.
        Open(1, null, Game.chapterVoice, 0);
        Assert.Equal("", Txt(UI("ChapterTitle/ChapterText")));
        Assert.False(Playing(UI("ChapterTitle"), "ChapterTitleShow") || Playing(UI("UpgradeList"), "UpgradeListXit"));
    }

    [Fact]
    public void LaterChapterDrawsItsTitleWithoutTheIntroChat()
    {
        // The title style is set before the first frame so that it applies when the screen builds.
        // Chapter 2 uses the assets with index 1.
        Game.chapterIndex = 2;
        Host.Load("Upgrade");
        Control.chapterTitleTipe = ChapterTitleType.DrawingTitle;
        Host.Frame();
        Assert.Equal("ChapterTitle1", UI("ChapterTitle").GetComponent<Image>().sprite.name);
        Assert.Equal("ChapterTitleVoice1", UI("ChapterTitle").GetComponent<AudioSource>().clip.name);
        Assert.True(Txt(UI("ChapterTitle/ChapterText")) == "" && !Playing(UI("UpgradeList"), "UpgradeListXit"));
    }

    [Fact]
    public void DetailShowsNamesCountsCostsBlinkProgressAndChip()
    {
        // Chapter 1 with nothing bought, looking at Bridge: its cost is 10 of element 1, which is
        // held in full and shown white, and 5 of element 2, of which none is held, so that count
        // blinks red. The zero cost of element 0 is hidden.
        Open(1, new float[] { 5, 10, 0, 0, 0 }, true);
        Control.ShowDetail(1);
        Transform d = UI("UpgradeList/UpgradeDetail");
        Assert.True(Playing(d, "UpgradeDetailShow"));
        Assert.Equal("Bridge: Mend the bridge over the stream.", Txt(d.Find("Name")) + ": " + Txt(d.Find("Description")));
        Assert.True(Txt(d.Find("Elements/Element1/Count")) == "10" && Txt(d.Find("ProgressValue")) == "+10%");
        Assert.True(!On(d.Find("CostElements/Element0")) && Txt(d.Find("CostElements/Element1/Count")) == "10");
        Assert.Equal(Color.white, d.Find("CostElements/Element1/Count").GetComponent<Text>().color);
        Transform short5 = d.Find("CostElements/Element2/Count");
        Assert.True(Txt(short5) == "5" && Playing(short5, "NotEnoughElementRedBlink"));
        Assert.Equal((Color)new Color32(181, 42, 19, 255), short5.GetComponent<Text>().color);
        Assert.Equal(130f, ((RectTransform)short5.parent).anchoredPosition.x);
        // Being short shows CostNoText, and Bridge unlocks the Earth element.
        Assert.True(On(d.Find("NewElement")) && On(d.Find("CostNoText")));
        Assert.Equal("Element2 Earth", d.Find("NewElement/Image").GetComponent<Image>().sprite.name + " " + Txt(d.Find("NewElement/UnlockText")));

        // Switching rows stops the previous row's blink, and hiding the panel turns its extras
        // off.
        Control.ShowDetail(0);
        Assert.True(Txt(d.Find("Name")) == "Well" && !Playing(short5, "NotEnoughElementRedBlink"));
        Control.HideDetail(0);
        Assert.True(!On(d.Find("CostNoText")) && !On(d.Find("NewElement")) && Playing(d, "UpgradeDetailHide"));
    }

    [Fact]
    public void BuyingSpendsSavesFocusesRevealsChatsAndBringsTheListBack()
    {
        Open(1, new float[] { 5, 9, 5, 0, 0 }, true);
        // 9 of the 10 needed is refused with a log line, and nothing is spent or bought.
        Control.BuyUpgrade(1);
        Assert.Contains("Not Enough Element", Printed);
        Assert.True(!Game.upgrade[1] && Game.elements[1] == 9f);

        // A prop whose Blinker runs an Animator instead of an Animation.
        Transform layer = GameObject.Find("Map/Layer1").transform;
        // The Blinker under Prop is swapped for one that runs an Animator, so the reveal has to
        // work with that kind too.
        layer.Find("Prop/Blinker").name = "Animated";
        new GameObject("Blinker").AddComponent<Animator>().transform.SetParent(layer.Find("Prop"));
        Game.elements[1] = 10;
        Control.BuyUpgrade(1);
        // Buying Bridge spends 10 of element 1 and 5 of element 2, leaving 5, 0, 0, 0, 0, and
        // unlocks chip 2.
        Assert.Equal(new float[] { 5, 0, 0, 0, 0 }, Game.elements);
        Assert.True(Game.upgrade[1] && Game.unlockedChip.Contains(2));
        // While the purchase plays out, the list is covered and the camera's scrollers are off;
        // the camera moves over to the prop near x −5.
        Assert.True(On(UI("UpgradeList/UpgradeHider")) && On(Row(1, "State/Upgraded")) && !On(Cam.Find("Scrollers")));
        Wait(1f);
        Assert.InRange(Cam.position.x, -5.5f, -5f);
        Assert.True(On(UI("HiderButton")));
        Wait(1.6f);
        // The bar rises to 80, and the layer is revealed: its sprite goes off, Prop comes on, the
        // PropNeg blinker plays and the particle shows.
        Assert.InRange(Bar, 80f, 82f);
        Assert.True(!layer.GetComponent<SpriteRenderer>().enabled && On(layer.Find("Prop")) && Playing(layer.Find("PropNeg/Blinker"), "BlinkerNeg"));
        Assert.True(On(layer.Find("UpgradeParticle")));
        Wait(6f);
        // The chat follows. Once it closes, the list and the Play button come back and the hiders
        // are cleared.
        Assert.True(On(Chat));
        Wait(3.2f);
        Assert.Equal("The bridge is whole again, and you have found the power of Earth.", Txt(Chat.Find("ChatText")));
        Assert.False(On(Chat) || On(UI("HiderButton")));
        Assert.True(Playing(UI("UpgradeList"), "UpgradeListEnter") && Playing(UI("PlayContainer/PlayButton"), "PlayButtonEnter"));
        Assert.False(On(UI("UpgradeComplete")) || On(UI("UpgradeList/UpgradeHider")));
        float x = Cam.position.x;
        // The scrollers are live again, so hovering Right moves the camera.
        Host.hovered = Cam.Find("Scrollers/Right").gameObject;
        Wait(0.5f);
        Assert.True(Cam.position.x > x);

        // Reading the save back shows that the purchase, the spending, the chip and lastUpgrade
        // "1-2" all reached disk.
        Game.LoadPlayerData("BOB");
        Assert.True(Game.upgrade[1] && Game.elements[1] == 0 && Game.unlockedChip.Contains(2) && Game.lastUpgrade == "1-2");
    }

    [Fact]
    public void LastRowPlaysItsCutsceneThenCelebratesTheChapter()
    {
        // Buying row 3 with rows 0 to 2 owned plays the cutscene: a 1 s fade, then the canvas
        // raised to order 100, the image, voice clip 0, the bar hidden and the map moved down to y
        // −20.
        Open(1, new float[] { 15, 10, 0, 10, 0 }, true, 0, 1, 2);
        Control.BuyUpgrade(3);
        Wait(1f);
        Transform cut = GameObject.Find("Cutscene").transform, map = GameObject.Find("Map").transform;
        Canvas canvas = cut.GetComponent<Canvas>();
        Assert.True(Playing(cut, "CutsceneFadein") && !canvas.enabled);
        Wait(1f);
        Assert.True(canvas.enabled && canvas.sortingOrder == 100 && Playing(cut, "CutsceneFadeoutNormal"));
        Assert.Equal("Cutscene", cut.Find("ImageContainer").GetChild(0).name);
        AudioSource voice = cut.Find("Voice").GetComponent<AudioSource>();
        Assert.True(voice.clip.name == "CutsceneVoice0" && voice.isPlaying);
        Assert.True(!On(UI("RestorationProgress")) && map.localPosition.y == -20f);
        Wait(1f);
        Assert.True(Line(0).Length > 0 && Line(1) == "");
        Wait(3.1f);
        Assert.True(Line(0).Length <= 90);
        Assert.Equal(Asset("Texts/Cutscenes").Split('\n')[0], Line(0) + " " + Line(1));

        // Ending stops the voice and fades. After 1.1 s the canvas is back at order −100, the
        // images are cleared and the bar and map are restored.
        cut.GetComponent<CutsceneControl>().EndCutscene();
        Assert.True(!voice.isPlaying && Playing(cut, "CutsceneFadein"));
        Wait(1.1f);
        Assert.True(canvas.sortingOrder == -100 && cut.Find("ImageContainer").childCount == 0);
        Assert.True(On(UI("RestorationProgress")) && On(UI("HiderButton")) && map.localPosition.y == 0f);
        // The chapter celebration follows. Chapter 1's rows add up to 10 + 10 + 15 + 15 = 50 %,
        // which is 400 of 800.
        Wait(11f);
        Assert.InRange(Bar, 400f, 402f);
        Assert.True(On(UI("UpgradeComplete")) && Playing(UI("UpgradeComplete"), "ChapterFinished") && Playing(UI("Confetti"), "CompleteConfetti2"));

        // A second StartCutscene, with index 5, does not start a fade.
        cut.GetComponent<CutsceneControl>().StartCutscene(5);
        Assert.True(On(UI("HiderButton")) && !Playing(cut, "CutsceneFadein"));
    }

    [Fact]
    public void PlayLoadsTheNextStageOrTheEndingAfterItsChat()
    {
        // With rows left to buy, Play loads the next stage, 1-1, and moves to the board.
        Open(1, null, true);
        Control.PlayPressed();
        Assert.Equal(Asset("Levels/1/1-1"), Game.stageText);
        Host.Frame();
        Assert.True(GameObject.Find("Board") != null && GameObject.Find("UpgradeUI") == null);

        // In chapter 2 with all four rows bought, Play first shows a chat that hides the list, and
        // 4 s later the ending story opens.
        Open(2, null, true, 0, 1, 2, 3);
        Control.PlayPressed();
        Assert.True(On(Chat) && On(UI("HiderButton")) && Playing(UI("UpgradeList"), "UpgradeListXit"));
        Wait(2f);
        Assert.StartsWith("The spiders are gone", Txt(Chat.Find("ChatText")));
        Wait(2f);
        Assert.NotNull(GameObject.Find("EndingStory"));
    }

    [Fact]
    public void CheatMaxElementFillsSavesAndOpensUnlockedRows()
    {
        Open(1, null, true);
        Assert.False(Can(Buy(0)));
        // The cheat sets every element to 9999 and saves it. Rows 0 and 1 become buyable, but row
        // 2 stays closed because its lock does not depend on elements.
        Control.CheatMaxElement();
        Assert.True(Can(Buy(0)) && Can(Buy(1)));
        Assert.False(On(Row(0, "State/BuyBtn/Disabled")) || Can(Buy(2)));
        Game.LoadPlayerData("BOB");
        Assert.All(Game.elements, e => Assert.Equal(9999f, e));
    }

    [Fact]
    public void UpgradeLayersRestoreTheSavedLook()
    {
        // Chapter 2 with row 1 bought rebuilds each layer's look from the saved state alone.
        Open(2, null, true, 1);
        // Layers 0-7: sprite shown S, Prop shown P, PropNeg shown N.
        string look = string.Join(" ", Enumerable.Range(0, 8).Select(i => GameObject.Find("Map/Layer" + i).transform).Select(l =>
            (l.GetComponent<SpriteRenderer>().enabled ? "S" : "-") + (On(l.Find("Prop")) ? "P" : "-") + (On(l.Find("PropNeg")) ? "N" : "-")));
        Assert.Equal("SP- -P- SP- -P- --N -P- --N S-N", look);
        // Layer 2 has its walker. No UpgradeParticle is shown on layer 5, because the particle
        // belongs to a live purchase.
        Assert.True(GameObject.Find("Map/Layer2/Walker") != null && GameObject.Find("Map/Layer5/UpgradeParticle") == null);
    }

    [Fact]
    public void MapMarksChaptersAndScrollsByAutoFocusAndHover()
    {
        Open(1, null, true);
        // The current chapter is at full scale and carries the CurrentChapter mark, while chapter
        // 2 is half transparent. In chapter 2, chapter 1 shrinks to 0.8 and carries a clear stamp.
        Assert.True(Mark("Names/Chapter1").localScale.x == 1f && Mark("Names/Chapter2").GetComponent<Image>().color.a == 0.5f);
        Assert.Equal("CurrentChapter(Clone)", Mark("States/Chapter1").GetChild(0).name);
        Assert.Equal(0, Mark("States/Chapter2").childCount);
        Open(2, null, true);
        Assert.True(Mark("Names/Chapter1").localScale.x == 0.8f && Mark("Names/Chapter2").localScale.x == 1f);
        Assert.Equal("ClearStamp(Clone)", Mark("States/Chapter1").GetChild(0).name);
        Assert.Equal("CurrentChapter(Clone)", Mark("States/Chapter2").GetChild(0).name);

        MapScroller scroller = Find<MapScroller>("MainCamera");
        // Auto-scroll reaches x 0.5 after 1 s. At speed 12 it hits a bound by x 5.4 and turns
        // back.
        scroller.autoScroll = true;
        Wait(1f);
        Assert.Equal(0.5f, Cam.position.x, 1);
        scroller.autoSpeed = 12f;
        Wait(1f);
        float x = Cam.position.x;
        Host.Frame();
        Assert.True(x <= 5.4f && Cam.position.x < x);
        scroller.autoScroll = false;

        // Focus moves the camera to about x −3 while its y stays 0.
        scroller.FocusScroll(new Vector3(-3f, 5f, 0));
        Wait(1.1f);
        Assert.True(Math.Abs(Cam.position.x + 3f) < 0.3f && Cam.position.y == 0f);
        Transform scrollers = Cam.Find("Scrollers");
        // Hovering Left scrolls as far as about −5.4, and the Left button hides at that bound;
        // hovering Right shows it again.
        Host.hovered = scrollers.Find("Left").gameObject;
        Wait(1f);
        Assert.InRange(Cam.position.x, -5.4f, -5.3f);
        Assert.False(On(scrollers.Find("Left")));
        Host.hovered = scrollers.Find("Right").gameObject;
        Wait(0.5f);
        Assert.InRange(Cam.position.x, -4f, -3.7f);
        Assert.True(On(scrollers.Find("Left")));

        // A forced hide turns the scrollers off and freezes the camera. Restoring them lets the
        // hover, still over Right, move it again.
        scroller.ForceHideScroller();
        x = Cam.position.x;
        Wait(0.5f);
        Assert.True(!On(scrollers) && Cam.position.x == x);
        scroller.RestoreScroller();
        Wait(0.5f);
        Assert.True(Cam.position.x > x);
    }

    [Fact]
    public void HintsPopUpInTurnPlacedAndGoOnOKOrForce()
    {
        Open(1, null, true);
        Hints.MoveSpiderPlace(new Vector3(1, 2, 0), new Vector2(0.5f, 0.5f));
        Hints.MoveElixirPlace(Vector3.zero, new Vector2(0.01f, 0.01f));
        // The elixir place sits at (1.5, −1.5) from these inputs, and the spider tip's container
        // at (2, 1).
        Assert.Equal(new Vector3(1.5f, -1.5f, 0), UI("HintShower/ElixirPlace").position);
        // A search queues both hint kinds, but neither is shown until ShowNextHint.
        Hints.SearchHint(HintType.Spider, string.Empty);
        Transform titled = UI("HintShower/TitledHint(Clone)"), tip = UI("HintShower/TooltipHint(Clone)");
        Assert.False(On(titled) || On(tip));
        Assert.Equal(new Vector3(2, 1, 0), tip.Find("Container").position);
        Assert.True(On(tip.Find("Container/Cursors/Cursor1")));

        // The titled hint comes first with its sound, while the tooltip waits. Its OK button
        // becomes clickable only after the 2.5 s wait.
        Hints.ShowNextHint();
        Assert.True(On(titled) && Playing(titled, "TutorialTitledEnter"));
        Assert.Equal("HintTitle", titled.Find("Container/TitleImage").GetComponent<Image>().sprite.name);
        Assert.True(Txt(titled.Find("Container/OKButton/Text")) == "OK" && titled.GetComponent<AudioSource>().isPlaying);
        Assert.False(Can(titled.Find("Container/OKButton")) || On(tip));
        Wait(2.5f);
        Assert.True(Can(titled.Find("Container/OKButton")) && Txt(titled.Find("Container/ContentText")).StartsWith("Buy your first upgrade"));

        // Forcing removal stops the sound and plays the exit clips of both hints. After 0.6 s only
        // the two fixed children are left.
        Hints.ForceRemoveDisplayedHint();
        Assert.True(!titled.GetComponent<AudioSource>().isPlaying && Playing(titled, "TutorialTitledExit") && On(tip) && Playing(tip, "TutorialSimpleExit"));
        Wait(0.6f);
        Assert.Equal(2, UI("HintShower").childCount);
    }

    [Fact]
    public void UpgradeValuesGiveCostsProgressAndChipsAcrossChapters()
    {
        // The bar counts chapter 1's full 50 % plus rows 0 and 1 of chapter 2 at 10 % each, so 70
        // % of 800 is 560.
        Open(2, new float[] { 20, 0, 15, 20, 10 }, true, 0, 1);
        Assert.True(Math.Abs(Bar - 560f) < 0.01f && Can(Buy(2)));
        Control.ShowDetail(2);
        Transform d = UI("UpgradeList/UpgradeDetail");
        // Old Tree adds 15 %, is fully affordable, so CostNoText is off, and unlocks Metal.
        Assert.True(Txt(d.Find("Name")) == "Old Tree" && Txt(d.Find("ProgressValue")) == "+15%");
        Assert.Equal(new[] { "20", "0", "15", "20", "10" }, Enumerable.Range(0, 5).Select(i => Txt(d.Find("CostElements/Element" + i + "/Count"))));
        Assert.Equal(390f, ((RectTransform)d.Find("CostElements/Element4")).anchoredPosition.x);
        Assert.True(!On(d.Find("CostNoText")) && Txt(d.Find("NewElement/UnlockText")) == "Metal");
        // 9.5 is shown as 9 and falls short of the 10 needed, so CostNoText shows and the count
        // blinks.
        Game.elements[4] = 9.5f;
        Control.ShowDetail(2);
        Assert.True(Txt(d.Find("Elements/Element4/Count")) == "9" && On(d.Find("CostNoText")) && Playing(d.Find("CostElements/Element4/Count"), "NotEnoughElementRedBlink"));
        Control.ShowDetail(0);
        // Chapter 2's row 0 is Lantern Path at +10 % and unlocks no element.
        Assert.True(Txt(d.Find("Name")) == "Lantern Path" && Txt(d.Find("ProgressValue")) == "+10%" && !On(d.Find("NewElement")));
    }

    // Each row: B bought, L locked (lock shown, button off), - open (button on), ? mixed.
    string Rows(int chapter, params int[] bought)
    {
        // Every element is at 9999, so only the locks can keep a buy button off.
        Open(chapter, new float[] { 9999, 9999, 9999, 9999, 9999 }, true, bought);
        return string.Concat(Enumerable.Range(0, 4).Select(i =>
        {
            bool locked = On(Row(i, "Image/Lock")), open = Can(Buy(i));
            // A bought row must show Upgraded with no lock. An unbought row is L only when the
            // lock shows and the button is off, and - only for the reverse; any other mix is ?.
            return Game.upgrade[i] ? (On(Row(i, "State/Upgraded")) && !locked ? 'B' : '?') : locked && !open ? 'L' : !locked && open ? '-' : '?';
        }));
    }

    [Fact]
    public void OrderedAndAdvancedLocksFollowTheBoughtRows()
    {
        // Chapter 1: rows 0 and 1 are open from the start, row 2 opens once both are bought, and
        // row 3 once rows 0 to 2 are.
        Assert.Equal("--LL", Rows(1));
        Assert.Equal("B-LL", Rows(1, 0));
        Assert.Equal("-BLL", Rows(1, 1));
        Assert.Equal("BB-L", Rows(1, 0, 1));
        Assert.Equal("BBB-", Rows(1, 0, 1, 2));
        // Chapter 2: row 2 needs rows 0 and 1. Row 3 opens with rows 1 and 2 even while row 0 is
        // unbought, but stays locked with rows 0 and 2.
        Assert.Equal("--LL", Rows(2));
        Assert.Equal("-BLL", Rows(2, 1));
        Assert.Equal("BB-L", Rows(2, 0, 1));
        Assert.Equal("B-BL", Rows(2, 0, 2));
        Assert.Equal("-BB-", Rows(2, 1, 2));
    }

    [Fact]
    public void CutsceneTextWrapsToTheWritersLinesGrowingTheLimit()
    {
        Open(1, new float[] { 15, 10, 0, 10, 0 }, true, 0, 1, 2);
        Transform cut = GameObject.Find("Cutscene").transform;
        // With the limit cut to 20, each line still comes out as the writer's whole line, far
        // longer than 20.
        cut.GetComponent<CutsceneControl>().maxLetterNumber = 20;
        Control.BuyUpgrade(3);
        Wait(6.1f);
        Assert.Equal("As the mill wheel turned once more, the villagers gathered in the", Line(0));
        Assert.Equal("square and saw that the webs on the houses had begun to fade away.", Line(1));
        // By 12.1 s the cutscene has closed by itself and the hider is up.
        Wait(6f);
        Assert.True(cut.GetComponent<Canvas>().sortingOrder == -100 && On(UI("HiderButton")));
    }

    [Fact]
    public void HintsShowOnceAcrossScenesAndNeverWithTutorialOff()
    {
        Open(1, null, true);
        // The first opening shows one hint and records hint 0, so the next opening shows none.
        Assert.Equal(1, Popups);
        Assert.Equal(new[] { 0 }, Game.displayedHint);
        Open(1, null, true);
        Assert.Equal(0, Popups);
        Game.displayedHint.Clear();
        // After clearing the record, a search with a non-empty second argument shows nothing,
        // while an empty one shows the hint.
        Hints.SearchHint(HintType.FirstUpgrade, "other");
        Assert.Equal(0, Popups);
        Hints.SearchHint(HintType.FirstUpgrade, string.Empty);
        Assert.Equal(1, Popups);
        Game.displayedHint.Clear();
        // Searching again while that hint is still up does not add a second popup.
        Hints.SearchHint(HintType.FirstUpgrade, string.Empty);
        Assert.Equal(1, Popups);
        Game.displayedHint.Clear();
        // With the tutorial off, opening the screen shows no hint.
        Game.tutorial = false;
        Open(1, null, true);
        Assert.Equal(0, Popups);
    }
}
