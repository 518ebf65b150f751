/*
 * The Gameplay scene as its scene file sets it up: the board (GameController, BoardVisualizer,
 * BoardLogic, shake clip) with its tiles, intro trigger, spider generator, pause menu, missile,
 * match badge, elixir and stage-complete text; the pause screen, mana bar, hints, complete window,
 * scores, goal, sound effects, FPS readout and a disabled effect. The tile logic is not in the
 * code, so the missile, badge and elixir are placed once in the scene for it to fire by hand.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Gameplay()
    {
        // The board's top-left cell sits at its position; GameController comes first so its Start
        // (which disables it) runs before BoardLogic's (which enables it).
        GameObject board = Build.Obj("Board");
        board.transform.position = new Vector3(-1.64f, 1.64f, 0);
        Transform b = board.transform;
        GameController controller = Build.Add<GameController>(board);
        BoardVisualizer visualizer = Build.Add<BoardVisualizer>(board);
        BoardLogic logic = Build.Add<BoardLogic>(board);
        Build.Anim(board, "BoardShake");
        logic.maxSpider = 2;
        logic.maxWeb = 3;
        logic.spiderWalkCount = 3;
        logic.spiderInterval = 10f;
        logic.manaShare = 0.05f;
        visualizer.tileScale = 1f;

        // The tiles show when the intro clip (played on load) reaches its TriggerShowBoard event.
        GameObject tiles = Build.Obj("Tiles", b, false);
        visualizer.tilesContainer = tiles.transform;
        GameObject intro = Build.Obj("ShowBoardTrigger", b);
        Build.Anim(intro, Build.Clip("BoardIntro", 1f, "TriggerShowBoard")).Play();
        Build.Add<ShowBoardTrigger>(intro);

        // Spiders: the prefab, its falling particle, and the generator's four markers.
        GameObject drop = Build.Obj("DropParticle");
        Build.Add<ParticleSystem>(drop);
        Build.Add<DestroyObj>(drop).timer = 1f;
        GameObject spider = Build.Obj("Spider");
        // The death clip's StartFallingDead event drops the killed spider.
        Build.Anim(spider, Build.Clip("SpiderAnchoring"), Build.Clip("SpiderWalking"),
            Build.Clip("SpiderWebbing"), Build.Clip("SpiderDead", 0.5f, "StartFallingDead"));
        Sfx(spider, "SpiderDead");
        GameObject spiderImg = Build.Obj("SpiderImg", spider.transform);
        Build.Add<SpriteRenderer>(spiderImg).sprite = Build.Sprite("Spider");
        Build.Add<SpriteAnimHelper>(spiderImg);
        Build.Add<SpiderController>(spider).dropParticle = Host.Prefab(drop).transform;
        GameObject generatorObj = Build.Obj("SpiderGenerator", b);
        SpiderGenerator generator = Build.Add<SpiderGenerator>(generatorObj);
        generator.spiderPrefab = Host.Prefab(spider).transform;
        generator.spiderStart = Marker(generatorObj.transform, "SpiderStart", 0, 3.5f);
        generator.spiderEnd = Marker(generatorObj.transform, "SpiderEnd", 0, 3.5f);
        generator.spiderRunTarget = Marker(generatorObj.transform, "SpiderRunTarget", 8f, 0);
        generator.spiderDeadTarget = Marker(generatorObj.transform, "SpiderDeadTarget", 0, -6f);

        // The pause menu (Escape), below the board so it finds BoardLogic above it.
        GameObject menuObj = Build.Obj("Menu", b);
        MenuControl menu = Build.Add<MenuControl>(menuObj);
        menu.Hider = Build.UIImage(menuObj.transform, "Hider", false).transform;
        GameObject window = Build.Obj("Window", menuObj.transform);
        Build.Anim(window, "GameplayMenuAppear", "GameplayMenuDisappear");
        menu.Window = window.transform;
        Build.UIButton(window.transform, "Resume", menu.ResumePressed);
        Build.UIButton(window.transform, "MainMenu", menu.ToMainMenuPressed);

        // The missile waits hidden until StartMissile's StartAnim; the badge's MatchControl stays
        // off until CreateMatch's flight (as when the tile logic makes one and calls it at once).
        Build.Add<MissileControl>(Build.Obj("Missile", b, false));
        GameObject badge = Build.Obj("MatchX", b);
        badge.transform.localPosition = new Vector3(2f, -2f, 0);
        Build.Add<SpriteRenderer>(Build.Obj("Image", badge.transform));
        Sfx(badge, null);
        Build.Anim(badge, Build.Clip("MatchXAnim", 1f), Build.Clip("MatchXDismissed", 0.5f, "DestroyMatchX"));
        MatchControl match = Build.Add<MatchControl>(badge);
        match.matchImages = Build.Sprites("MatchX", 4);
        match.matchClip = Build.Sound("MatchX");
        match.enabled = false;

        // The elixir, hidden until TriggerElixirEffect, with its particle beside it.
        GameObject elixir = Build.Obj("Elixir", b, false);
        Build.Anim(elixir, "ElixirGet");
        Sfx(elixir, null);
        Sfx(Build.Obj("ElixirBGSound", elixir.transform), "ElixirGet");
        Build.UIImage(elixir.transform, "ElixirImage");
        Build.Add<TileAnim>(elixir);
        ElixirControl elixirControl = Build.Add<ElixirControl>(elixir);
        elixirControl.elixirSprites = Build.Sprites("Elixir", 5);
        elixirControl.elixirVoices = new AudioClip[5];
        for (int i = 0; i < 5; i++)
        {
            elixirControl.elixirVoices[i] = Build.Sound("ElixirVoice" + i, 1.5f);
        }
        Build.Add<ParticleSystem>(Build.Obj("ElixirParticle", b));

        GameObject stageComplete = Build.Obj("StageComplete", b);
        Build.Anim(stageComplete, Build.Clip("CompleteTextEnter", 1.5f, "TriggerCompleteWindow"));
        Sfx(stageComplete, "StageComplete", 2f);
        Build.Add<StageCompleteTrigger>(stageComplete);

        controller.pauseObject = Build.UIImage(null, "PauseScreen", false).gameObject;

        // The mana bar: the mask rises with the energy, its fill sinks inside it, the wave rides
        // on top; matches fly to the energy centre.
        GameObject manaBar = Build.Obj("ManaBar");
        manaBar.transform.position = new Vector3(5f, 0, 0);
        Build.Anim(manaBar, "ToolUnlocked");
        ManaBarControl mana = Build.Add<ManaBarControl>(manaBar);
        mana.maskRect = (RectTransform)Build.UIImage(manaBar.transform, "Mask").transform;
        mana.imgRect = (RectTransform)Build.UIImage(mana.maskRect, "Fill").transform;
        mana.waveRect = (RectTransform)Build.UIImage(manaBar.transform, "Wave").transform;
        visualizer.manaEnergyCenter = Build.Obj("EnergyCenter", manaBar.transform).transform;
        logic.manaBar = mana;

        logic.hintController = Hints(null);
        CompleteWindow();

        GameObject scores = Build.Obj("Scores");
        Build.Anim(scores, "ScoreEnter", "ScoreExit");
        Build.Obj("Hider", scores.transform, false);
        Build.Add<ScoresControl>(scores);

        GameObject goal = Build.Obj("Goal");
        Build.Anim(goal, "GoalDone");
        Build.Add<GoalControl>(goal);

        GameObject soundEffect = Build.Obj("SoundEffect");
        Sfx(soundEffect, null);
        SoundEffectControl sounds = Build.Add<SoundEffectControl>(soundEffect);
        sounds.match3 = Build.Sound("Match3");
        sounds.match3plus = Build.Sound("Match3Plus");
        sounds.bubblePop = Build.Sound("BubblePop");
        sounds.chainBreak = Build.Sound("ChainBreak");
        sounds.tileGet = Build.Sound("TileGet");
        sounds.ScoreAdd = Build.Sound("ScoreAdd");
        sounds.goalDone = Build.Sound("GoalDone");

        GameObject fps = Build.Obj("FPS");
        Transform fpsPanel = Build.UIImage(fps.transform, "FPSPanel", false).transform;
        Build.Add<FPSChanger>(fps).textFPS = Build.UIText(fpsPanel, "FPSText");
        Build.Add<FPSShowme>(fps);

        // A heavy effect switched off on this machine.
        GameObject fireflies = Build.Obj("Fireflies");
        Build.Add<ParticleSystem>(fireflies);
        Build.Add<EffectDisabler>(fireflies).usable = true;


        // The stage-complete window: stars and their stamps, time, score, bonus and its element
        // icon, the appear and trophy stamp clips (the stamp clip's PlayStampSound event), the two
        // sounds, the turning shine and the trophy's scaler.
        static void CompleteWindow()
        {
            GameObject window = Build.Obj("CompleteWindow");
            Transform w = window.transform;
            Build.Anim(window, Build.Clip("CompleteWindowAppear", 1f),
                Build.Clip("TrophyStamp", 1f, "PlayStampSound", 0.3f));
            Sfx(Build.Obj("StampSound", w), "Stamp");
            Sfx(Build.Obj("BGSound", w), "CompleteBG", 3f);
            foreach (string row in new[] { "Star", "StarStamp" })
            {
                Transform stars = Build.Obj(row, w).transform;
                for (int i = 0; i < 3; i++)
                {
                    Build.UIImage(stars, row + i);
                }
            }
            Build.UIImage(w, "BonusElementIcon");
            Build.UIText(w, "Time");
            Build.UIText(w, "Score");
            Build.UIText(w, "Bonus");
            Build.Add<Rotator>(Build.UIImage(w, "Shine").gameObject).speed = 30f;
            Build.Add<ImageScaler>(Build.UIImage(w, "Trophy").gameObject);
            Build.Add<CompleteWindowControl>(window).elementSprites = Build.Sprites("Element", 5);
        }

        // A child placed at a world position.
        static Transform Marker(Transform parent, string name, float x, float y)
        {
            Transform t = Build.Obj(name, parent).transform;
            t.position = new Vector3(x, y, 0);
            return t;
        }

        // A sound-effect source that follows the player's sound options.
        static AudioSource Sfx(GameObject go, string clip, float length = 1f)
        {
            AudioSource source = Build.Audio(go, clip, length);
            Build.Add<SFXControl>(go);
            return source;
        }
    }
}
