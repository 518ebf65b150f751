/*
 * Scene builders for the main menu, opening and ending, and the persistent "SceneChanger" object:
 * the objects, children, components and inspector values the scripts of those scenes read.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register(string dataDir)
    {
        Host.scenes["MainMenu"] = MainMenu;
        Host.scenes["Opening"] = Opening;
        Host.scenes["Gameplay"] = Gameplay;
        Host.scenes["Upgrade"] = Upgrade;
        Host.scenes["Ending"] = Ending;
        Host.Build(() =>
        {
            // The profile error window is kept too and made first, so its Start runs before
            // GameManager's, which shows it when the last player's save is missing or broken.
            Object.DontDestroyOnLoad(Confirm(null, "ConfirmProfileError"));
            GameObject root = Build.Obj("SceneChanger");
            root.tag = "SceneChanger";
            Object.DontDestroyOnLoad(root);
            GameManager gm = Build.Add<GameManager>(root);
            gm.chapterCount = 2;
            gm.upgradeCount = 4;
            gm.levelAvailable = new[] { 3, 3 };
            gm.minRandomLevel = new[] { 2, 2 };
            gm.upgradeCostText = Build.Text("Texts/UpgradeValues");
            if (dataDir != null)
                gm.saveFolderName = dataDir;
            Build.Add<SceneChanger>(root);
            Build.Add<CheatControl>(root).path = (dataDir ?? Directory.GetCurrentDirectory()) + "/";
            GameObject music = Build.Obj("Music", root.transform);
            Build.Audio(music);
            Build.Add<BGMControl>(music);
        });
    }

    static void MainMenu()
    {
        Transform menu = Build.Obj("MainMenu").transform;
        Build.Add<MainMenuControl>(menu.gameObject);
        Build.Add<CustomScaler>(menu.gameObject);
        Confirm(menu, "ConfirmRelaxed");
        Confirm(menu, "ConfirmReplay");

        // The sliders come first so their Start runs before OptionsControl's.
        GameObject options = Build.Obj("Options", menu);
        foreach (string name in new[] { "SFX", "Music" })
        {
            GameObject slider = Build.Obj(name, options.transform);
            Build.Add<CustomSlider>(slider).maxValue = 10;
            ((RectTransform)Build.UIImage(slider.transform, "MaskInside").transform).sizeDelta = new Vector2(300, 40);
        }
        Build.Add<OptionsControl>(options);

        Transform newPlayer = Build.Obj("NewPlayer", menu).transform;
        GameObject nameField = Build.Obj("NameField", newPlayer);
        InputField field = Build.Add<InputField>(nameField);
        Button ok = Build.UIButton(newPlayer, "OK", () => GameManager.Instance.LoadPlayerData(GameManager.Instance.AddPlayer(field.text)));
        Build.Add<NameFieldControl>(nameField).buttonSimulated = ok.transform;

        GameObject highScore = Build.Obj("HighScore", menu);
        Transform scores = Build.Obj("Scores", highScore.transform).transform;
        for (int i = 1; i <= 5; i++)
            Build.UIText(scores, i.ToString());
        Build.Add<HighScoreShower>(highScore).displayer = scores;

        GameObject fps = Build.Obj("FPS", menu);
        Transform fpsPanel = Build.UIImage(fps.transform, "FPSPanel", false).transform;
        Build.Add<FPSChanger>(fps).textFPS = Build.UIText(fpsPanel, "FPSText");
        Build.Add<FPSShowme>(fps);

        GameObject credits = Build.Obj("Credits", menu);
        Text roll = Build.UIText(credits.transform, "Roll", Build.Text("Texts/Credits").text);
        ((RectTransform)roll.transform).anchoredPosition = new Vector2(0, -300);
        Build.Add<CreditRoller>(credits).rolledObject = (RectTransform)roll.transform;
    }

    // A confirm popup: Hider, Window with the appear/disappear clips, its Title and Text.
    static GameObject Confirm(Transform parent, string name)
    {
        GameObject go = Build.Obj(name, parent);
        Build.UIImage(go.transform, "Hider", false);
        GameObject window = Build.Obj("Window", go.transform);
        Build.Anim(window, "ReplayWindowAppear", "ReplayWindowDisappear");
        Build.UIText(window.transform, "Title");
        Build.UIText(window.transform, "Text");
        Build.Add<ConfirmControl>(go).confirmText = Build.Text("Texts/" + name);
        return go;
    }

    static void Opening()
    {
        Story(StoryType.Opening);
    }

    static void Ending()
    {
        Story(StoryType.Ending);
    }

    // The story's clip, then StoryControl ends it; a film line overlay with its NextAnim clip event.
    static void Story(StoryType type)
    {
        GameObject story = Build.Obj(type + "Story");
        Build.Anim(story, Build.Clip(type + "Movie", 8f));
        Build.Add<StoryControl>(story).storyType = type;
        GameObject line = Build.UIImage(story.transform, "FilmLine").gameObject;
        Build.Anim(line, Build.Looping(Build.Clip("FilmLine", 0.25f, "NextAnim")));
        Build.Add<MovieLineController>(line).lineSprites = Build.Sprites("FilmLine", 3);
    }

    // HintShower with its two places, the titled popup and tooltip prefabs, and the hint table
    // in the order of Texts/Hints: the FirstUpgrade popup (lines 0, 1), then the Spider and
    // Elixir tooltips (lines 2, 3); the upgrade and gameplay screens share it, so hint ids match.
    static HintController Hints(Transform parent)
    {
        GameObject shower = Build.Obj("HintShower", parent);
        Transform elixirPlace = Build.Obj("ElixirPlace", shower.transform).transform;
        Transform spiderPlace = Build.Obj("SpiderPlace", shower.transform).transform;

        // The OK buttons are left unwired: a listener set on a prefab would call the prefab's
        // own component from every copy; OKPressed is called on the copy.
        GameObject titled = Build.Obj("TitledHint");
        Build.Anim(titled, "TutorialTitledEnter", "TutorialTitledExit");
        Build.Audio(titled);
        Transform titledBox = Build.Obj("Container", titled.transform).transform;
        Build.Add<ChatTypewriter>(Build.UIText(titledBox, "ContentText").gameObject);
        Build.UIImage(titledBox, "TitleImage");
        Build.UIText(Build.UIButton(titledBox, "OKButton").transform, "Text");
        Build.Add<TitledHintControl>(titled);

        GameObject tip = Build.Obj("TooltipHint");
        Build.Anim(tip, "TutorialSimpleEnter", "TutorialSimpleExit");
        Transform tipBox = Build.Obj("Container", tip.transform).transform;
        Build.Add<ChatTypewriter>(Build.UIText(tipBox, "ContentText").gameObject);
        Transform cursors = Build.Obj("Cursors", tipBox).transform;
        for (int i = 0; i < 4; i++)
        {
            Build.UIImage(cursors, "Cursor" + i, false);
        }
        Build.UIButton(tipBox, "OKButton");
        Build.Add<SimpleHintControl>(tip);

        TextAsset texts = Build.Text("Texts/Hints");
        HintController hints = Build.Add<HintController>(shower);
        hints.tutorialPrefab = new Transform[] { Host.Prefab(titled).transform, Host.Prefab(tip).transform };
        hints.hintDatas = new HintData[]
        {
            new HintData { tutorialType = TutorialType.Tutorial, text = texts, textIndex = 0, hintType = HintType.FirstUpgrade,
                arguments = string.Empty, image = Build.Sprite("HintTitle"), audio = Build.Sound("HintVoice0", 4f) },
            new HintData { tutorialType = TutorialType.ToolTipUpperLeft, text = texts, textIndex = 2, hintType = HintType.Spider,
                arguments = string.Empty, placement = spiderPlace },
            new HintData { tutorialType = TutorialType.ToolTipBottomRight, text = texts, textIndex = 3, hintType = HintType.Elixir,
                arguments = string.Empty, placement = elixirPlace },
        };
        return hints;
    }
}
