/*
 * The main menu and the GameManager behind it: start-up, profiles and saves, options and sliders,
 * the name field, high scores, gameplay music, Play, the opening and ending stories, the stage
 * design, the stage buttons and quit; then the rules they rest on (high-score order and cut, the
 * stage design's branches, slider steps, the name field's banned characters).
 */
#pragma warning disable SYSLIB0011
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the main menu scene and the GameManager behind it through the shared World fixture,
/// checking save files under dir, printed log text, scene objects found by path and the manager's
/// fields. Many tests first make a profile with NewPlayer, act through menu methods, Do commands or
/// direct manager calls, and then advance time with Host.Frame or Wait before they assert. Restart
/// resets the host and reloads MainMenu, so a test can check what the next start reads back from
/// disk. Saved and Level give the expected values straight from the save file and the level
/// resources.
/// </summary>
public class MenuTests : World
{
    /// <summary>
    /// A property rather than a stored field, so each read looks the component up in whatever scene
    /// is loaded at that moment, including after Restart or a Do("scene ...") switch.
    /// </summary>
    static MainMenuControl Menu { get { return Find<MainMenuControl>("MainMenu"); } }
    static AudioSource Music { get { return Find<AudioSource>("SceneChanger/Music"); } }

    /// <summary>
    /// The steps run in this order: the host is reset, the scene list is registered against dir
    /// again, MainMenu is loaded, and one frame is run so the menu's start-up has executed before
    /// the caller asserts.
    /// </summary>
    void Restart()
    {
        Host.Reset();
        Scenes.Register(dir);
        Host.Load("MainMenu");
        Host.Frame();
    }

    /// <summary>
    /// Deserializes dir/&lt;name&gt;.sav with BinaryFormatter, so the test sees what reached disk
    /// rather than the in-memory manager. It throws if the file is missing or is not a serialized
    /// graph.
    /// </summary>
    GameData Saved(string name = "BOB")
    {
        using (FileStream f = File.OpenRead(Path.Combine(dir, name + ".sav")))
            return (GameData)new BinaryFormatter().Deserialize(f);
    }

    /// <summary>
    /// Maps a level name to Resources/Levels/&lt;first character&gt;/&lt;name&gt;.txt under the
    /// test binaries, so Level("1-2") reads Levels/1/1-2.txt. An empty name makes Substring throw.
    /// </summary>
    static string Level(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", name.Substring(0, 1), name + ".txt"));
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a window counts as shown exactly when its
    /// Hider child is active.
    /// </summary>
    static bool Shown(string path)
    {
        return GameObject.Find(path + "/Hider") != null;
    }

    /// <summary>
    /// The width of MaskInside is the slider's visible fill, 30 per volume step: 210 at step 7, 240
    /// at 8, 300 at 10 and 0 at 0.
    /// </summary>
    static float Mask(string slider)
    {
        return Find<RectTransform>("MainMenu/Options/" + slider + "/MaskInside").sizeDelta.x;
    }

    [Fact]
    public void StartUpWritesTheSaveFilesAndReadsTheCosts()
    {
        // With no profile made yet, start-up alone must write both data files and print the
        // upgrade-cost table.
        Assert.True(File.Exists(Path.Combine(dir, "player.dat")));
        Assert.True(File.Exists(Path.Combine(dir, "highscore.dat")));
        // An empty high-score table holds five placeholder entries.
        Assert.Equal(Enumerable.Repeat("ANONYMOUS - 0", 5), Game.LoadHighscores());
        Assert.Contains("Upgrade Costs:\n0 = 5,5,0,0,0,", Printed);
    }

    [Fact]
    public void AddingAPlayerSavesAndLoadsItAndDeletingRemovesIt()
    {
        // An empty name falls back to PLAYER.
        Assert.Equal("PLAYER", Game.AddPlayer(""));
        NewPlayer("BOB");
        Assert.True(File.Exists(Path.Combine(dir, "PLAYER.sav")));
        // lastPlayer follows the profile added most recently, and a new profile starts at sfx step
        // 7.
        Assert.Equal("BOB", Game.lastPlayer);
        Assert.Equal(7, Game.sfxVolume);
        // The same name again loads that profile as it stands; it is neither reset nor listed twice.
        Game.chapterIndex = 2;
        Game.SaveCurrentPlayerData();
        Game.LoadPlayerData(Game.AddPlayer("BOB"));
        Assert.Equal(2, Game.chapterIndex);
        Assert.Equal(new[] { "PLAYER", "BOB" }, Game.playerList);
        // Deleting removes both the file and the list entry, and the Restart shows that the
        // shortened list was persisted.
        Game.DeletePlayer("PLAYER");
        Assert.False(File.Exists(Path.Combine(dir, "PLAYER.sav")));
        Restart();
        Assert.Equal(new[] { "BOB" }, Game.playerList);
    }

    [Fact]
    public void AMissingOrBrokenSaveGivesFreshDataAndTheErrorWindow()
    {
        // A name with no file makes the load fail and raises the error window, yet GHOST.sav
        // exists afterwards, so fresh data was written for it.
        Assert.False(Game.LoadPlayerData("GHOST"));
        Assert.True(Shown("ConfirmProfileError"));
        Assert.True(File.Exists(Path.Combine(dir, "GHOST.sav")));

        NewPlayer();
        Game.chapterIndex = 2;
        Game.SaveCurrentPlayerData();
        File.WriteAllText(Path.Combine(dir, "BOB.sav"), "not a save");
        // The window is hidden first, so the next check proves that this second failure shows it
        // again.
        Find<ConfirmControl>("ConfirmProfileError").HideWindow();
        Assert.False(Game.LoadPlayerData("BOB"));
        // The failed load replaced the in-memory chapter 2 with the fresh value 1.
        Assert.Equal(1, Game.chapterIndex);
        Assert.True(Shown("ConfirmProfileError"));
        // The failed load left a readable BOB.sav behind, so loading the same name again succeeds.
        Assert.True(Game.LoadPlayerData("BOB"));

        // A broken save met at start-up: the window shows and the start-up still completes.
        File.WriteAllText(Path.Combine(dir, "BOB.sav"), "not a save");
        Restart();
        Assert.True(Shown("ConfirmProfileError"));
        Assert.Equal(1, Game.chapterIndex);
        // Fresh data has no upgrade that can be bought.
        Assert.False(Game.hasEligibleUpgrade());

        // A broken player list: the window shows, no player is loaded, and start-up still completes.
        File.WriteAllText(Path.Combine(dir, "player.dat"), "not a list");
        // highscore.dat is removed so the test can also show it being recreated after the player
        // list fails to load.
        File.Delete(Path.Combine(dir, "highscore.dat"));
        Restart();
        Assert.True(Shown("ConfirmProfileError"));
        Assert.Empty(Game.playerList);
        Assert.True(File.Exists(Path.Combine(dir, "highscore.dat")));
    }

    [Fact]
    public void SavedProgressIsReadBackOnTheNextStart()
    {
        // Two profiles are made, so lastPlayer being BOB after the restart shows that the latest
        // one is restored, not just the first in the list.
        NewPlayer("ANN");
        NewPlayer("BOB");
        Game.chapterIndex = 2;
        Game.stageIndex = 3;
        Game.elements[4] = 12;
        Game.upgrade[1] = true;
        Game.openingMovie = true;
        Game.AddDisplayedHint(5);
        Game.SaveCurrentPlayerData();
        Restart();
        Assert.Equal(new[] { "ANN", "BOB" }, Game.playerList);
        Assert.Equal("BOB", Game.lastPlayer);
        Assert.Equal(2, Game.chapterIndex);
        Assert.Equal(3, Game.stageIndex);
        Assert.Equal(12, Game.elements[4]);
        Assert.Equal(new[] { false, true, false, false }, Game.upgrade);
        Assert.True(Game.openingMovie);
        Assert.True(Game.IsHintDisplayed(5));
    }

    [Fact]
    public void PlayerOptionsReachEverySoundTheMusicAndTheScreen()
    {
        NewPlayer();
        Game.LoadStageDesign();
        // The Gameplay scene supplies many SFXControl objects; at least five are needed to show
        // that the options reach every one of them.
        Do("scene Gameplay");
        SFXControl[] sounds = UnityEngine.Object.FindObjectsOfType(typeof(SFXControl)) as SFXControl[];
        Assert.True(sounds.Length >= 5);
        // Windowed mode is set first, so full screen afterwards can only come from the call.
        Screen.fullScreen = false;
        // As the asserts trace it: false in the first two flags mutes the effects and the music,
        // the third flag sets full screen, and the two numbers are steps out of 10, so 3 gives
        // volume 0.3 and 8 gives 0.8. The fourth flag is true in both calls.
        Game.ChangePlayerOption(false, false, true, true, 3, 8);
        Assert.All(sounds, s => Assert.True(s.GetComponent<AudioSource>().mute));
        Assert.All(sounds, s => Assert.Equal(0.3f, s.GetComponent<AudioSource>().volume, 5));
        Assert.True(Music.mute);
        Assert.Equal(0.8f, Music.volume, 5);
        Assert.True(Screen.fullScreen);
        Game.ChangePlayerOption(true, true, false, true, 10, 0);
        Assert.All(sounds, s => Assert.False(s.GetComponent<AudioSource>().mute));
        Assert.All(sounds, s => Assert.Equal(1f, s.GetComponent<AudioSource>().volume, 5));
        Assert.False(Music.mute);
        Assert.Equal(0f, Music.volume);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void SlidersStartFromTheSaveStepAnimateAndSave()
    {
        NewPlayer();
        // Restarting lets both sliders start from the saved step 7, which is 210 wide.
        Restart();
        Assert.Equal(210f, Mask("SFX"));
        Assert.Equal(210f, Mask("Music"));
        // One press raises music to step 8, applies volume 0.8 at once and saves 8 to the profile
        // before any frame has run.
        Find<CustomSlider>("MainMenu/Options/Music").AddValue();
        Assert.Equal(8, Game.musicVolume);
        Assert.Equal(0.8f, Music.volume, 5);
        Assert.Equal(8, Saved().musicVolume);
        // The fill animates rather than jumping: one frame later it has moved only 3 of the 30,
        // and within half a second it settles exactly on 240.
        Host.Frame();
        Assert.Equal(213f, Mask("Music"), 3);
        Wait(0.5f);
        Assert.Equal(240f, Mask("Music"));
        // After a restart the music slider starts at the saved 240, and the SFX slider is
        // unchanged at 210.
        Restart();
        Assert.Equal(240f, Mask("Music"));
        Assert.Equal(210f, Mask("SFX"));
    }

    [Fact]
    public void NameFieldTypesUpperCaseAndEnterAddsThePlayer()
    {
        // The '?' is dropped and the other letters are raised to upper case, leaving the caret
        // after the three letters that were kept.
        Do("type MainMenu/NewPlayer/NameField bo?b");
        InputField field = Find<InputField>("MainMenu/NewPlayer/NameField");
        Assert.Equal("BOB", field.text);
        Assert.Equal(3, field.caretPosition);
        // Return submits the field, which adds the player, makes it current and writes its save
        // file.
        Do("key Return");
        Host.Frame();
        Assert.Equal(new[] { "BOB" }, Game.playerList);
        Assert.Equal("BOB", Game.lastPlayer);
        Assert.True(File.Exists(Path.Combine(dir, "BOB.sav")));
    }

    [Fact]
    public void HighScoresKeepTheBestAndTheMenuListsThem()
    {
        // 123.7 is listed as 123, so the fraction is cut off, not rounded.
        Game.AddHighscore("BOB", 123.7f);
        Game.AddHighscore("ANN", 50);
        Find<HighScoreShower>("MainMenu/HighScore").UpdateScores();
        Assert.Equal("1. BOB - 123", Find<Text>("MainMenu/HighScore/Scores/1").text);
        Assert.Equal("2. ANN - 50", Find<Text>("MainMenu/HighScore/Scores/2").text);
        // Unused places keep their placeholder entry.
        Assert.Equal("5. ANONYMOUS - 0", Find<Text>("MainMenu/HighScore/Scores/5").text);
    }

    [Fact]
    public void GameplayMusicComesFromResourcesWithoutRepeats()
    {
        NewPlayer();
        Game.LoadStageDesign();
        Do("scene Gameplay");
        // Exactly two clips are loaded, in name order, and the one playing is one of them.
        Assert.Equal(new[] { "MainGame0", "MainGame1" }, Game.availableGameplayAudio.Select(c => c.name));
        Assert.Contains(Music.clip, Game.availableGameplayAudio);
        Assert.True(Music.isPlaying);
        Assert.True(Music.loop);
        AudioClip last = Music.clip;
        // With only two clips, never picking the previous clip means that the picks alternate.
        for (int i = 0; i < 6; i++)
        {
            AudioClip next = Game.GetRandomGameplayBGM();
            Assert.NotSame(last, next);
            last = next;
        }
        // Asking for the clip that is already assigned does not restart it, so the stopped music
        // stays stopped.
        Music.Stop();
        Game.PlayBGM(Music.clip);
        Assert.False(Music.isPlaying);
        AudioClip other = Game.availableGameplayAudio.First(c => c != Music.clip);
        // A different clip is swapped in and played, and false as the second argument turns
        // looping off.
        Game.PlayBGM(other, false);
        Assert.Same(other, Music.clip);
        Assert.True(Music.isPlaying);
        Assert.False(Music.loop);
    }

    [Fact]
    public void PlayAsksRelaxedFirstThenOffersReplayWhenFinished()
    {
        NewPlayer();
        // While relaxed mode has not yet been chosen, Play asks about it first.
        Menu.MenuPlayButtonPresed();
        Assert.True(Shown("MainMenu/ConfirmRelaxed"));
        // The answer opens the opening story and saves both that a choice was made and the choice,
        // false.
        Menu.SetRelaxedValue(false);
        Host.Frame();
        Assert.NotNull(GameObject.Find("OpeningStory"));
        Assert.True(Saved().relaxedSaved);
        Assert.False(Saved().relaxed);

        Do("scene MainMenu");
        // A finished profile, with chapter 2, all four rows bought and both stories seen, is
        // offered a replay; the relaxed question is skipped because it was answered above.
        Game.chapterIndex = 2;
        Game.upgrade = new[] { true, true, true, true };
        Game.openingMovie = true;
        Game.endingMovie = true;
        Menu.MenuPlayButtonPresed();
        Assert.True(Shown("MainMenu/ConfirmReplay"));
        Assert.False(Shown("MainMenu/ConfirmRelaxed"));
        // Replay starts again from chapter 1, stage 1-1, and marks the game as finished.
        Menu.ReplayGame();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Board"));
        Assert.Equal(1, Game.chapterIndex);
        Assert.True(Game.gameFinished);
        Assert.Equal(Level("1-1"), Game.stageText);
    }

    [Fact]
    public void StoriesSetTheirFlagsAndMoveOn()
    {
        NewPlayer();
        Game.relaxedSaved = true;
        Menu.MenuPlayButtonPresed();
        Host.Frame();
        // At 7.8 s the opening story is still up and its flag is not yet set; by 8.2 s it has
        // ended, saved openingMovie and opened the board with stage 1-1.
        Wait(7.8f);
        Assert.NotNull(GameObject.Find("OpeningStory"));
        Assert.False(Game.openingMovie);
        Wait(0.4f);
        Assert.NotNull(GameObject.Find("Board"));
        Assert.True(Saved().openingMovie);
        Assert.Equal(Level("1-1"), Game.stageText);

        Do("scene MainMenu");
        // With openingMovie saved, Play goes straight to the board.
        Menu.MenuPlayButtonPresed();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Board"));

        Do("scene Ending");
        // Ending the ending story returns to the main menu and saves endingMovie.
        Do("call EndingStory StoryControl.EndStory");
        Host.Frame();
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.True(Saved().endingMovie);
    }

    [Fact]
    public void StageDesignReadsTheLevelText()
    {
        NewPlayer();
        // In chapter 1, stage index 2 reads level 1-2.
        Game.stageIndex = 2;
        Game.LoadStageDesign();
        Assert.Equal(Level("1-2"), Game.stageText);
    }

    [Fact]
    public void StageButtonsLoadAStageOrTheCustomStage()
    {
        NewPlayer();
        // Button 4 is the custom stage. With no CustomStage folder it only logs; with an empty
        // folder it logs the missing file and stays on the menu; with a .txt file present it loads
        // that text word for word as stage 4.
        Menu.ToGamePlay(4);
        Assert.Contains("No custom dir exist", Printed);
        Directory.CreateDirectory(Path.Combine(dir, "CustomStage"));
        Menu.ToGamePlay(4);
        Assert.Contains("No File at : ", Printed);
        Host.Frame();
        Assert.NotNull(GameObject.Find("MainMenu"));
        File.WriteAllText(Path.Combine(dir, "CustomStage", "mine.txt"), "1234\n4321\n");
        Menu.ToGamePlay(4);
        Host.Frame();
        Assert.NotNull(GameObject.Find("Board"));
        Assert.Equal(4, Game.stageIndex);
        Assert.Equal("1234\n4321\n", Game.stageText);

        Do("scene MainMenu");
        Game.relaxed = true;
        // Toggling relaxed off clears the flag before a normal stage button loads level 1-2.
        Menu.RelaxedToggled(false);
        Menu.ToGamePlay(2);
        Host.Frame();
        Assert.NotNull(GameObject.Find("Board"));
        Assert.Equal(2, Game.stageIndex);
        Assert.Equal(Level("1-2"), Game.stageText);
        Assert.False(Game.relaxed);
    }

    [Fact]
    public void QuitEndsTheHost()
    {
        Menu.QuitPressed();
        Assert.True(Host.quit);
    }

    [Fact]
    public void HighScoresSortTiesAndCutAtFive()
    {
        // Each name keeps only its best score: A's later 30 is dropped, and a tie such as A 50 and
        // C 50 keeps the earlier entry first.
        Game.AddHighscore("A", 50);
        Game.AddHighscore("B", 80);
        Game.AddHighscore("C", 50);
        Game.AddHighscore("A", 30);
        Assert.Equal(new[] { "B - 80", "A - 50", "C - 50", "ANONYMOUS - 0", "ANONYMOUS - 0" }, Game.LoadHighscores());
        // A's 90 replaces its 50. Among D 10, E 20, F 5 and G 10, the five places end A, B, C, E,
        // D: D's earlier 10 ranks above G's, and F and G are cut.
        Game.AddHighscore("A", 90);
        Game.AddHighscore("D", 10);
        Game.AddHighscore("E", 20);
        Game.AddHighscore("F", 5);
        Game.AddHighscore("G", 10);
        Assert.Equal(new[] { "A - 90", "B - 80", "C - 50", "E - 20", "D - 10" }, Game.LoadHighscores());
    }

    [Fact]
    public void StageDesignBranchesChapterRandomAndReplay()
    {
        NewPlayer();
        // Past level 1-3, every later stage index in chapter 1 loads 1-2 or 1-3, never the one
        // loaded just before.
        Game.stageIndex = 3;
        Game.LoadStageDesign();
        string last = Game.stageText;
        for (int i = 4; i < 12; i++)
        {
            Game.stageIndex = i;
            Game.LoadStageDesign();
            Assert.Contains(Game.stageText, new[] { Level("1-2"), Level("1-3") });
            Assert.NotEqual(last, Game.stageText);
            last = Game.stageText;
        }

        // With all four rows bought, the next load moves on to chapter 2 stage 1, saves it, clears
        // the bought rows and reads 2-1.
        Game.upgrade = new[] { true, true, true, true };
        Game.LoadStageDesign();
        Assert.Equal(2, Game.chapterIndex);
        Assert.Equal(1, Saved().stage);
        Assert.Equal(2, Saved().chapter);
        Assert.False(Game.IsAllUpgradeFinished());
        Assert.Equal(Level("2-1"), Game.stageText);

        // In chapter 2 a full set of rows does not move the chapter on: stage 2 still reads 2-2.
        Game.upgrade = new[] { true, true, true, true };
        Game.stageIndex = 2;
        Game.LoadStageDesign();
        Assert.Equal(Level("2-2"), Game.stageText);
        // Only once endingMovie is set does the same call start over at chapter 1 stage 1, with
        // score 0, the ending flag cleared, gameFinished set and level 1-1.
        Game.endingMovie = true;
        Game.score = 400;
        Game.LoadStageDesign();
        Assert.Equal(1, Game.chapterIndex);
        Assert.Equal(1, Game.stageIndex);
        Assert.Equal(0, Game.score);
        Assert.False(Game.endingMovie);
        Assert.True(Game.gameFinished);
        Assert.Equal(Level("1-1"), Game.stageText);
    }

    [Fact]
    public void SliderStepsStopAtTheBoundsAndSettleExactly()
    {
        CustomSlider sfx = Find<CustomSlider>("MainMenu/Options/SFX");
        // Presses stop at step 0. A further press at that bound leaves the manager untouched, as
        // the 3 written behind the slider's back stays 3.
        for (int i = 0; i < 5; i++)
            sfx.SubsValue();
        Assert.Equal(0, Game.sfxVolume);
        Game.sfxVolume = 3;
        sfx.SubsValue();
        Assert.Equal(3, Game.sfxVolume);
        // The fill settles on exactly 0, and the slider disables itself once it has arrived.
        Wait(1f);
        Assert.Equal(0f, Mask("SFX"));
        Assert.False(sfx.enabled);

        // The same holds at the top: presses stop at 10, a further press changes nothing, and the
        // fill settles on 300.
        for (int i = 0; i < 10; i++)
            sfx.AddValue();
        Assert.Equal(10, Game.sfxVolume);
        Game.sfxVolume = 3;
        sfx.AddValue();
        Assert.Equal(3, Game.sfxVolume);
        Wait(2f);
        Assert.Equal(300f, Mask("SFX"));
        Assert.False(sfx.enabled);
    }

    [Fact]
    public void NameFieldDropsEachBannedCharacterWithTheCaret()
    {
        InputField field = Find<InputField>("MainMenu/NewPlayer/NameField");
        // These are the characters that cannot appear in a Windows file name, and the player name
        // becomes part of <name>.sav.
        foreach (char c in "/\\:*?\"<>|")
        {
            field.text = string.Empty;
            field.caretPosition = 0;
            Do("type MainMenu/NewPlayer/NameField ab");
            // With the caret placed between A and B, a banned character leaves both the text and
            // the caret as they were, so the next letter goes in at position 1 and gives AXB.
            field.caretPosition = 1;
            Do("type MainMenu/NewPlayer/NameField " + c);
            Assert.Equal("AB", field.text);
            Assert.Equal(1, field.caretPosition);
            Do("type MainMenu/NewPlayer/NameField x");
            Assert.Equal("AXB", field.text);
        }
    }
}
