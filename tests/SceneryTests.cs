/*
 * The scenery beside the play: the main menu's credits roll, confirm windows and screen-size log;
 * the upgrade screen's restoration bar, walkers and water; the story's film line; and the small
 * gameplay effects (trophy scaler, timed destroy, effect disabler, sprite helper).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the decorative components by loading their scenes through the World fixture, stepping
/// time with Wait and then reading sizes, positions, playing animations and enabled flags. The
/// expected numbers are traced from rates and lengths: the credit roll's height and speed, the
/// 800-wide progress mask and the walkers' distance-based timings. Scenes that need a profile get
/// one from NewPlayer first.
/// </summary>
public class SceneryTests : World
{
    [Fact]
    public void CreditsRollUpFromTheStartLoopAndStop()
    {
        CreditRoller roller = Find<CreditRoller>("MainMenu/Credits");
        RectTransform roll = Find<RectTransform>("MainMenu/Credits/Roll");
        Assert.False(roller.enabled);
        // Nine lines of 14 give a roll 126 high.
        Assert.Equal(9 * 14f, roll.sizeDelta.y);
        roller.StartCreditRoll();
        Wait(10f);
        // One text height (126) in 20 s.
        Assert.Equal(-300f + 6.3f * 10f, roll.anchoredPosition.y, 1);
        // The end, 2 × 300 + 126 above the start, comes after 115.2 s; then it starts over.
        Wait(106f);
        // 116 s is 0.8 s past the 115.2 s end, so the new pass sits near −300 + 0.8 × 6.3 ≈ −295.
        Assert.InRange(roll.anchoredPosition.y, -300f, -290f);
        // Stopping freezes the roll where it is, and starting again snaps it back to −300.
        roller.StopCreditRoll();
        float stopped = roll.anchoredPosition.y;
        Wait(1f);
        Assert.Equal(stopped, roll.anchoredPosition.y);
        roller.StartCreditRoll();
        Assert.Equal(-300f, roll.anchoredPosition.y);
    }

    [Fact]
    public void RestorationBarShowsTheSavedProgressThenRisesAndNeverShrinks()
    {
        NewPlayer();
        // Row 2 is bought, so the bar opens at 15 % of 800, which is 120.
        Game.upgrade[2] = true;
        Do("scene Upgrade");
        Wait(0.1f);
        CustomProgress bar = Find<CustomProgress>("UpgradeUI/RestorationProgress");
        RectTransform mask = Find<RectTransform>("UpgradeUI/RestorationProgress/Mask");
        // Row 2 is worth 15 of 100; the mask is 800 wide when full.
        Assert.Equal(0.15f * 800f, mask.sizeDelta.x, 2);
        // A rise of 0.1 moves the target from 0.15 to 0.25. After 25/60 s the mask has covered
        // half of that, 40 px, and a second later it rests within 0.2 % of the target and the bar
        // disables itself.
        bar.UpdateValue(0.1f);
        Wait(25 / 60f);
        Assert.Equal(0.2f * 800f, mask.sizeDelta.x, 1);
        Wait(1f);
        Assert.InRange(mask.sizeDelta.x, 0.25f * 800f, 0.252f * 800f);
        Assert.False(bar.enabled);
        float width = mask.sizeDelta.x;
        // A negative change leaves the width where it is.
        bar.UpdateValue(-0.2f);
        Wait(0.5f);
        Assert.Equal(width, mask.sizeDelta.x);
    }

    [Fact]
    public void MenuLogsTheScreenSizeAndConfirmWindowsShowTheirLines()
    {
        // Start-up logs the screen size, 1920 × 1080 here.
        Assert.Contains("Screen Size : (1920.0, 1080.0, 1.0)", Printed);
        ConfirmControl confirm = Find<ConfirmControl>("MainMenu/ConfirmRelaxed");
        Animation window = Find<Animation>("MainMenu/ConfirmRelaxed/Window");
        Assert.Equal("Relaxed mode", Find<Text>("MainMenu/ConfirmRelaxed/Window/Title").text);
        Assert.StartsWith("Play without a time limit?", Find<Text>("MainMenu/ConfirmRelaxed/Window/Text").text);
        // Showing a window activates its Hider and plays the appear clip; hiding deactivates the
        // Hider and plays the disappear clip.
        confirm.ShowWindow();
        Assert.NotNull(GameObject.Find("MainMenu/ConfirmRelaxed/Hider"));
        Assert.True(window.IsPlaying("ReplayWindowAppear"));
        confirm.HideWindow();
        Assert.Null(GameObject.Find("MainMenu/ConfirmRelaxed/Hider"));
        Assert.True(window.IsPlaying("ReplayWindowDisappear"));
    }

    [Fact]
    public void FilmLineChangesItsLookEveryFewPassesAndRestsBetweenRuns()
    {
        NewPlayer();
        Do("scene Opening");
        RectTransform line = Find<RectTransform>("OpeningStory/FilmLine");
        Animation clip = line.GetComponent<Animation>();
        HashSet<float> offsets = new HashSet<float>();
        int restarts = 0;
        // Seven seconds at 60 steps a second. The test gathers each distinct x offset of the line
        // and counts the times its animation goes from stopped to playing while the image is
        // visible.
        for (int frame = 0; frame < 7 * 60; frame++)
        {
            bool was = clip.isPlaying;
            Wait(1 / 60f);
            offsets.Add(line.anchoredPosition.x);
            restarts += !was && clip.isPlaying && line.GetComponent<Image>().enabled ? 1 : 0;
        }
        // At least four different offsets and two fresh starts must appear within the 7 s.
        Assert.InRange(offsets.Count, 4, 100);
        Assert.InRange(restarts, 2, 100);
    }

    [Fact]
    public void MapWalkersPaceTheirPathsAndTheWaterStartsLate()
    {
        NewPlayer();
        Game.upgrade[2] = true;
        Do("scene Upgrade");
        Animation ripple = Find<Animation>("Map/Water/Ripple");
        Transform walker = GameObject.Find("Map/Layer2/Walker").transform;
        Transform boat = GameObject.Find("Map/Boat").transform;
        // One frame in, the water ripple has not started.
        Wait(1 / 60f);
        Assert.False(ripple.isPlaying);
        // Both idle 2 s, turn round and set off: the walker 2 units in 2 s (distance / 8 × 8), the
        // boat over its two stops in 0.4 + 0.275 s (distance / 15 each).
        Wait(3f);
        Assert.True(ripple.isPlaying);
        // After 2 s idle and 1 s walking at 1 unit per second, the walker is about 1 along. The
        // boat took 0.675 s from 2 s on and already stands at its far stop.
        Assert.InRange(walker.localPosition.x, 0.5f, 1.5f);
        Assert.Equal(180f, walker.localEulerAngles.y);
        Assert.Equal(new Vector3(6f, -2f, 0), boat.localPosition);
        Assert.Equal(180f, boat.localEulerAngles.y);
        // Two seconds at the far end, then back the same way.
        Wait(2.5f);
        // The walker reached 2 at 4 s and rests until 6 s. The boat rested from 2.675 s to 4.675
        // s, and its 0.675 s return ends at 5.35 s, so at 5.5 s it is back at its start facing
        // 360.
        Assert.Equal(new Vector3(2f, 0, 0), walker.localPosition);
        Assert.Equal(new Vector3(-4f, -3f, 0), boat.localPosition);
        Assert.Equal(360f, boat.localEulerAngles.y);
    }

    [Fact]
    public void GameplayEffectsScaleTheTrophyDropAParticleForASecondSwapSpritesAndStayOff()
    {
        NewPlayer();
        Game.LoadStageDesign();
        Do("scene Gameplay");
        Wait(0.1f);
        // Fireflies is looked up among the root objects because GameObject.Find does not see
        // inactive objects; activating it is undone before control returns to the test.
        GameObject fireflies = System.Array.Find(Host.Roots(), root => root.name == "Fireflies");
        fireflies.SetActive(true);
        Assert.False(fireflies.activeSelf);

        Transform trophy = GameObject.Find("CompleteWindow/Trophy").transform;
        // Half a second after InitScaler the trophy stands at scale 1.2.
        trophy.GetComponent<ImageScaler>().InitScaler(0.5f);
        Wait(0.5f);
        Assert.Equal(1.2f, trophy.localScale.x, 2);

        SpiderController spider = Find<SpiderGenerator>("Board/SpiderGenerator").GetComponentInChildren<SpiderController>();
        Sprite blink = new Sprite { name = "SpiderBlink" };
        // SetImage puts the sprite straight onto the SpriteRenderer.
        spider.transform.Find("SpiderImg").GetComponent<SpriteAnimHelper>().SetImage(blink);
        Assert.Equal(blink, spider.transform.Find("SpiderImg").GetComponent<SpriteRenderer>().sprite);
        // A killed spider gets a DropParticle child within 0.6 s, which is gone a second later,
        // while the spider object itself is not destroyed.
        spider.Kill();
        Wait(0.6f);
        Assert.NotNull(spider.transform.Find("DropParticle(Clone)"));
        Wait(1f);
        Assert.Null(spider.transform.Find("DropParticle(Clone)"));
        Assert.False(spider == null);
    }
}
