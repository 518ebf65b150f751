/*
 * The Upgrade scene as its scene file sets it up: the camera with the map scroller and its hover
 * edges, the map with the eight upgrade layers, the upgrade screen (hints, list, detail panel,
 * play button, restoration bar, chapter marks, chapter-finished banner, confetti, chat, chapter
 * title) and the cutscene canvas. A component whose Start another's Start needs is added first.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Upgrade()
    {
        // The camera carries the scroller; its edge markers, which are also the hover triggers,
        // share the Scrollers parent that ForceHideScroller hides.
        GameObject cam = Build.Obj("MainCamera");
        Transform scrollers = Build.Obj("Scrollers", cam.transform).transform;
        Transform cameraLeft = EdgeTrigger("Left", ScrollDirection.Left, -9.6f);
        Transform cameraRight = EdgeTrigger("Right", ScrollDirection.Right, 9.6f);
        Transform circle = Build.Obj("CircleEffect", cam.transform).transform;
        Build.Anim(circle.gameObject, Build.Clip("CircleEffect", 2f));
        Build.Add<Rotator>(circle.gameObject).speed = 30f;

        // The map: edges, the SFX source, one layer a flat upgrade id (chapter 1: 0-3 on the left
        // half, chapter 2: 4-7 on the right), water and a boat. The control comes before the
        // layers, so its Start restores the saved look before theirs run.
        GameObject map = Build.Obj("Map");
        Transform mapLeft = Point(map.transform, "MapLeftEdge", -15f, 0);
        Transform mapRight = Point(map.transform, "MapRightEdge", 15f, 0);
        Build.Audio(Build.Obj("SFX", map.transform));
        UpgradeLayerControl layers = Build.Add<UpgradeLayerControl>(map);
        layers.upgradeCount = 4;
        layers.shineAudio = Build.Sound("UpgradeShine", 2f);
        layers.circleEffect = circle;
        for (int i = 0; i < 8; i++)
        {
            Layer(map.transform, i);
        }
        Transform water = Build.Obj("Water", map.transform).transform;
        Build.Anim(Build.Obj("Ripple", water), Build.Looping(Build.Clip("WaterRipple", 2f)));
        Build.Add<WaterEffectRandomer>(water.gameObject);
        Transform boat = Point(map.transform, "Boat", -4f, -3f);
        SmallAnimTurnControl boatWalk = Build.Add<SmallAnimTurnControl>(boat.gameObject);
        boatWalk.walkObject = boat;
        boatWalk.walkTargets = new Transform[] { Point(map.transform, "BoatStop1", 2f, -3f), Point(map.transform, "BoatStop2", 6f, -2f) };

        MapScroller scroller = Build.Add<MapScroller>(cam);
        scroller.mapLeftEdge = mapLeft;
        scroller.mapRightEdge = mapRight;
        scroller.cameraLeftEdge = cameraLeft;
        scroller.cameraRightEdge = cameraRight;
        scroller.autoSpeed = 0.5f;
        scroller.scrollSpeed = 3f;

        // The upgrade screen. UpgradeControl goes on last: its Start searches a hint, which needs
        // HintController's Start to have run.
        UpgradeControl control = null;
        GameObject ui = Build.Obj("UpgradeUI");
        Hints(ui.transform);

        GameObject list = Build.Obj("UpgradeList", ui.transform);
        Build.Anim(list, "UpgradeListXit", "UpgradeListEnter");
        Detail(list.transform);
        Transform rows = Build.Obj("Lists", list.transform).transform;
        for (int i = 0; i < 4; i++)
        {
            int row = i;
            Row(rows, row, () => control.BuyUpgrade(row));
        }
        Build.Obj("UpgradeHider", list.transform, false);

        Transform playContainer = Build.Obj("PlayContainer", ui.transform).transform;
        Build.Anim(Build.UIButton(playContainer, "PlayButton", () => control.PlayPressed()).gameObject,
            "PlayButtonExit", "PlayButtonEnter");

        GameObject progress = Build.Obj("RestorationProgress", ui.transform);
        RectTransform mask = (RectTransform)Build.UIImage(progress.transform, "Mask").transform;
        mask.sizeDelta = new Vector2(800f, 40f);
        CustomProgress bar = Build.Add<CustomProgress>(progress);
        bar.maskRect = mask;
        bar.direction = CustomProgress.ProgressTarget.width;

        ChapterMarks(ui.transform);

        GameObject complete = Build.Obj("UpgradeComplete", ui.transform, false);
        Build.Anim(complete, Build.Clip("ChapterFinished", 3f));
        Build.Add<ChapterFinishedControl>(complete);
        Build.UIButton(ui.transform, "HiderButton").gameObject.SetActive(false);
        Animation confetti = Build.Anim(Build.Obj("Confetti", ui.transform), Build.Clip("CompleteConfetti2", 3f));

        GameObject chat = Build.Obj("Chat", ui.transform);
        Text chatLine = Build.UIText(Build.Obj("ChatBox", chat.transform, false).transform, "ChatText");
        Build.Add<ChatTypewriter>(chatLine.gameObject);
        Build.Add<ChatControl>(chat).chatText = Build.Text("Texts/Chats");

        GameObject title = Build.Obj("ChapterTitle", ui.transform);
        Build.Audio(title);
        Build.Anim(title, Build.Clip("ChapterTitleShow", 4f));
        title.AddComponent<Image>();
        Build.UIText(title.transform, "ChapterText");
        Build.UIText(title.transform, "ChapterTitle");

        control = Build.Add<UpgradeControl>(ui);
        control.chapterTitleTipe = ChapterTitleType.TextTitle;
        control.chapterUpgradeType = new LockType[] { LockType.OrderedLocked, LockType.AdvancedLocked };
        control.upgradeArguments = new string[] { "2,3", "0,0,3,5" };
        control.upgradeImages = Build.Sprites("Upgrade", 8);
        control.upgradeImagesGrey = Build.Sprites("UpgradeGrey", 8);
        control.elementSprites = Build.Sprites("Element", 5);
        control.chapterTitleImage = Build.Sprites("ChapterTitle", 2);
        control.chapterTitleVoice = new AudioClip[] { Build.Sound("ChapterTitleVoice0", 3f), Build.Sound("ChapterTitleVoice1", 3f) };
        control.upgradeCount = 4;
        control.upgradeNames = Build.Text("Texts/UpgradeNames");
        control.upgradeDetails = Build.Text("Texts/UpgradeDetails");
        control.upgradeValues = Build.Text("Texts/UpgradeValues");
        control.upgradeUnlocked = Build.Text("Texts/UnlockedChips");
        control.upgradeLayerControl = layers;
        control.confettiAnimation = confetti;

        Cutscene();

        Transform EdgeTrigger(string name, ScrollDirection direction, float x)
        {
            Transform edge = Point(scrollers, name, x, 0);
            Build.Add<MapScrollTrigger>(edge.gameObject).direction = direction;
            return edge;
        }

        // An empty object at (x, y) under parent.
        static Transform Point(Transform parent, string name, float x, float y)
        {
            Transform t = Build.Obj(name, parent).transform;
            t.localPosition = new Vector3(x, y, 0);
            return t;
        }

        // One map layer: sprite, blink clip, particle, a "Prop" child that blinks in and a
        // "PropNeg" child (webs) that blinks away. Ids 3 and 7 end a chapter with a cutscene; odd
        // ids are ruins that hide when bought; even ids have their own sound; id 2 a walker.
        static void Layer(Transform map, int id)
        {
            GameObject go = Point(map, "Layer" + id, id * 3.4f - 12f, 0).gameObject;
            Build.Add<SpriteRenderer>(go).sprite = Build.Sprite("Layer" + id);
            Build.Anim(go, "UpgradeBlink");
            Build.Add<ParticleSystem>(Build.Obj("UpgradeParticle", go.transform));
            GameObject prop = Build.Obj("Prop", go.transform);
            prop.tag = "Prop";
            Build.Anim(Build.Obj("Blinker", prop.transform), "Blinker");
            GameObject web = Build.Obj("PropNeg", go.transform);
            web.tag = "PropNeg";
            Build.Add<SpriteRenderer>(web);
            Build.Anim(Build.Obj("Blinker", web.transform), "BlinkerNeg");

            UpgradeLayer layer = Build.Add<UpgradeLayer>(go);
            layer.upgradeId = id;
            layer.upgradeType = id % 2 == 0 ? UpgradeType.Showing : UpgradeType.Hiding;
            layer.hasCutscene = id == 3 || id == 7;
            if (id % 2 == 0)
            {
                Build.Audio(Build.Obj("UpgradeAudio", go.transform));
                layer.upgradeSound = Build.Sound("UpgradeSound" + id);
            }
            if (id == 2)
            {
                Transform walker = Build.Obj("Walker", go.transform).transform;
                SmallsAnimControl walk = Build.Add<SmallsAnimControl>(walker.gameObject);
                walk.walkObject = walker;
                walk.walkTarget = Point(go.transform, "WalkerTarget", 2f, 0);
                walk.speedModifier = 8f;
            }
        }

        // The detail panel: name, description, the player's five element counts, the five costs
        // (each Count with its red blink), progress, the can't-afford note and the unlocked chip.
        static void Detail(Transform list)
        {
            GameObject detail = Build.Obj("UpgradeDetail", list);
            Build.Anim(detail, "UpgradeDetailInstantHide", "UpgradeDetailShow", "UpgradeDetailHide");
            Transform d = detail.transform;
            Build.UIText(d, "Name");
            Build.UIText(d, "Description");
            Build.UIText(d, "ProgressValue");
            Build.UIText(d, "CostNoText", "Not enough elements").gameObject.SetActive(false);
            Transform elements = Build.Obj("Elements", d).transform;
            Transform costs = Build.Obj("CostElements", d).transform;
            for (int i = 0; i < 5; i++)
            {
                Build.UIText(Build.Obj("Element" + i, elements).transform, "Count");
                Build.Anim(Build.UIText(Build.Obj("Element" + i, costs).transform, "Count").gameObject,
                    Build.Looping(Build.Clip("NotEnoughElementRedBlink", 1f)));
            }
            Transform chip = Build.Obj("NewElement", d, false).transform;
            Build.UIImage(chip, "Image");
            Build.UIText(chip, "UnlockText");
        }

        // A list row: name, picture with its grey bought overlay and lock, and the state (bought
        // badge, or the buy button with its hover and disabled looks).
        static void Row(Transform rows, int index, System.Action buy)
        {
            Transform row = Build.Obj("Upgrade" + index, rows).transform;
            Build.UIText(row, "Text");
            Transform image = Build.Obj("Image", row).transform;
            Build.UIImage(Build.UIImage(image, "Image").transform, "Grey", false);
            Build.UIImage(image, "Lock", false);
            Transform state = Build.Obj("State", row).transform;
            Build.UIImage(state, "Upgraded", false);
            Button button = Build.UIButton(state, "BuyBtn", buy);
            Build.UIImage(button.transform, "Over");
            Build.UIImage(button.transform, "Disabled", false);
        }

        // Chapter marks: a name a chapter (shrunk until current) and a slot a chapter for the clear
        // stamp or the current-chapter marker, both prefabs.
        static void ChapterMarks(Transform ui)
        {
            GameObject marks = Build.Obj("ChapterMap", ui);
            Transform names = Build.Obj("Names", marks.transform).transform;
            Transform states = Build.Obj("States", marks.transform).transform;
            for (int i = 1; i <= 2; i++)
            {
                Build.UIImage(names, "Chapter" + i).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                Build.Obj("Chapter" + i, states);
            }
            MapControl mapControl = Build.Add<MapControl>(marks);
            mapControl.clearStamp = Host.Prefab(Build.UIImage(null, "ClearStamp").gameObject).transform;
            mapControl.currentChapter = Host.Prefab(Build.UIImage(null, "CurrentChapter").gameObject).transform;
        }

        // The cutscene canvas, hidden behind the rest: fade clips, voice, image container, two
        // typed lines, and one image prefab, voice and Texts/Cutscenes line for flat ids 3 and 7.
        static void Cutscene()
        {
            GameObject cut = Build.Obj("Cutscene");
            Canvas canvas = Build.Add<Canvas>(cut);
            canvas.enabled = false;
            canvas.sortingOrder = -100;
            Build.Anim(cut, Build.Clip("CutsceneFadein", 1f), Build.Clip("CutsceneFadeoutNormal", 1f));
            Build.Audio(Build.Obj("Voice", cut.transform));
            Transform images = Build.Obj("ImageContainer", cut.transform).transform;
            Transform lines = Build.Obj("Texts", Build.Obj("TextContainer", cut.transform).transform).transform;
            Build.UIText(lines, "Line0");
            Build.UIText(lines, "Line1");
            Build.Add<StoryTypeWriter>(lines.gameObject);

            CutsceneControl cutscene = Build.Add<CutsceneControl>(cut);
            cutscene.indexes = new int[] { 3, 7 };
            cutscene.images = new Transform[]
            {
                Host.Prefab(Build.UIImage(null, "CutsceneImage0").gameObject).transform,
                Host.Prefab(Build.UIImage(null, "CutsceneImage1").gameObject).transform,
            };
            cutscene.voices = new AudioClip[] { Build.Sound("CutsceneVoice0", 8f), Build.Sound("CutsceneVoice1", 8f) };
            cutscene.textAsset = Build.Text("Texts/Cutscenes");
            cutscene.imageContainer = images;
        }
    }
}
