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
            Build.Audio(music).loop = true;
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
        Confirm(null, "ConfirmProfileError");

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
    static void Confirm(Transform parent, string name)
    {
        GameObject go = Build.Obj(name, parent);
        Build.UIImage(go.transform, "Hider", false);
        GameObject window = Build.Obj("Window", go.transform);
        Build.Anim(window, "ReplayWindowAppear", "ReplayWindowDisappear");
        Build.UIText(window.transform, "Title");
        Build.UIText(window.transform, "Text");
        Build.Add<ConfirmControl>(go).confirmText = Build.Text("Texts/" + name);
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
        Build.Anim(line, Build.Clip("FilmLine", 0.25f, "NextAnim"));
        Build.Add<MovieLineController>(line).lineSprites = Build.Sprites("FilmLine", 3);
    }
}
