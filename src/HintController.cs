/*
 * Shows hint popups during play. SearchHint matches HintData entries by type and argument string,
 * and AddHint creates a popup for each one not yet shown, but only while the player's tutorial
 * option is on. Popups wait in a queue, and ShowNextHint shows the front one and pauses the board
 * timers; once the queue is empty, the same call resumes them. RemoveHint dequeues a closed popup
 * and allows the next one to be shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintController : MonoBehaviour {
    public Transform[] tutorialPrefab;

    public HintData[] hintDatas;
    BoardLogic logic;
    // Use this for initialization
    void Start () {
        logic = FindObjectOfType<BoardLogic>();
        gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
        elixirPlace = transform.Find("ElixirPlace").GetComponent<RectTransform>();
        spiderPlace = transform.Find("SpiderPlace").GetComponent<RectTransform>();
        hasDisplayedTutorial = false;
    }

    /// <summary>
    /// Moves the anchor to the world position, then shifts it right and down by 1.5 tiles scaled by
    /// 100. For example, tile size (0.5, 0.5) shifts it by (+75, -75).
    /// </summary>
    public void MoveElixirPlace(Vector3 pos, Vector2 tileSize)
    {
        elixirPlace.position = pos;
        Vector3 temppos = elixirPlace.anchoredPosition3D;

        temppos.x += 1.5f * tileSize.x * 100 ;
        temppos.y -= 1.5f * tileSize.y * 100;
        elixirPlace.anchoredPosition3D = temppos;
    }

    public void MoveSpiderPlace(Vector3 pos, Vector2 tileSize)
    {
        spiderPlace.position = pos;
        Vector3 temppos = spiderPlace.anchoredPosition3D;
        // Unlike the elixir anchor, this offset is two tile sizes with no scaling by 100.
        temppos.x += 2f * tileSize.x ;
        temppos.y -= 2f * tileSize.y ;
        spiderPlace.anchoredPosition3D = temppos;

    }
    
    /// <summary>
    /// Every matching entry is passed to AddHint, not only the first one, and its index in
    /// hintDatas becomes its hint id.
    /// </summary>
    public void SearchHint(HintType type, string args)
    {
        
        for (int i = 0;i<hintDatas.Length;i++)
        {
            HintData hintData = hintDatas[i];
            string requiredArg = hintData.arguments;

            if (hintData.hintType == type && requiredArg == args)
            {
                print("Found Hint At Index " + i);
                AddHint(hintData, i);
            }

        }
    }

    

    public void AddHint(HintData data, int id)
    {
        // A hint is skipped if it is already queued here or is recorded as shown in GameManager's
        // saved list.
        bool hasDisplayed = displayedHintIdx.Contains(id);
        if (!hasDisplayed)
        {
            hasDisplayed = gameManager.IsHintDisplayed(id);

        }
        if (!hasDisplayed && gameManager.tutorial)
        {
            //Instantiate the Prefab
            Transform hintPrefab;
            int hintType = 0;
            // Tutorial entries use tutorialPrefab[0]. All others use tutorialPrefab[1], with
            // hintType set to 1 for upper left, 2 for bottom right, 3 for upper right, and 0
            // otherwise.
            if (data.tutorialType == TutorialType.Tutorial)
            {
                hintPrefab = tutorialPrefab[0];
            }
            else
            {
                hintPrefab = tutorialPrefab[1];
                switch (data.tutorialType)
                {
                    case TutorialType.ToolTipUpperLeft:
                        hintType = 1;
                        break;
                    case TutorialType.ToolTipBottomRight:
                        hintType = 2;
                        break;
                    case TutorialType.ToolTipUpperRight:
                        hintType = 3;
                        break;
                    default:
                        hintType = 0;
                        break;
                }
            }

            Transform hintTemp = Instantiate(hintPrefab);
            RectTransform rectTrans = hintTemp.GetComponent<RectTransform>();
            hintTemp.SetParent(transform);
            hintTemp.localScale = Vector3.one;
            // Zero anchored position and zero size delta make the popup fill its parent's anchor
            // area.
            rectTrans.anchoredPosition3D = Vector3.zero;
            rectTrans.sizeDelta = Vector3.zero;

            SimpleHintControl simpleHint = hintTemp.GetComponent<SimpleHintControl>();
            TitledHintControl titledHint = hintTemp.GetComponent<TitledHintControl>();
            if (simpleHint)
            {
                //Prepare Data for the hint
                Vector3 pos = data.placement.position;
                // textIndex picks a line of the text asset. A titled hint also takes the next line
                // as its button label, so that line must exist.
                string txt = data.text.text.Split('\n')[data.textIndex];
                string[] args = data.arguments.Split('-');
                simpleHint.InitHint(id, this, pos, txt, hintType);
            }
            else
            {
                string[] textData = data.text.text.Split('\n');
                string text = textData[data.textIndex];
                string buttonText = textData[data.textIndex + 1];
                Sprite sprite = data.image;
                AudioClip hintVO = data.audio;
                titledHint.InitHint(id, this, text, sprite, buttonText, hintVO);
            }


            // Both lists grow together, so a queued popup and its hint id share an index.
            displayedHint.Add(hintTemp);
            displayedHintIdx.Add(id);
        }
    }

    bool hasDisplayedTutorial = false;

    public void ShowNextHint()
    {
        print("Showing Hint");
        if (displayedHint.Count > 0)
        {
            // This flag allows only one popup on screen at a time. It stays set until RemoveHint
            // or ForceRemoveDisplayedHint clears it.
            if (!hasDisplayedTutorial)
            {
                if (logic)
                {
                    logic.PauseAllTimer();
                }
                hasDisplayedTutorial = true;
                print("Hint Exist");
                SimpleHintControl simpleHint = displayedHint[0].GetComponent<SimpleHintControl>();
                TitledHintControl titledHint = displayedHint[0].GetComponent<TitledHintControl>();

                if (simpleHint)
                {
                    simpleHint.ShowHint();
                }
                else
                {
                    titledHint.ShowHint();
                }
            }
        }
        else
        {
            if (logic)
            {
                logic.ResumeAllTimer();
            }
        }
    }

    /// <summary>
    /// The id is removed at the popup's index before the popup is removed, which keeps the two
    /// lists aligned.
    /// </summary>
    public void RemoveHint(Transform hintTransform)
    {
        if (displayedHint.Contains(hintTransform))
        {
            hasDisplayedTutorial = false;
            int idx = displayedHint.IndexOf(hintTransform);
            displayedHintIdx.RemoveAt(idx);
            displayedHint.Remove(hintTransform);
        }
    }

    public void ForceRemoveDisplayedHint()
    {
        // Loops over a copy, so that displayedHint can change while OKPressed runs for each popup.
        List<Transform> removed = new List<Transform>();
        foreach (Transform hint in displayedHint)
        {
            removed.Add(hint);

        }
        foreach (Transform hint in removed)
        {
            SimpleHintControl simple = hint.gameObject.GetComponent<SimpleHintControl>();
            TitledHintControl titled = hint.gameObject.GetComponent<TitledHintControl>();
            if (simple)
            {
                simple.OKPressed();
            }
            if (titled)
            {
                titled.OKPressed();
            }
        }
        hasDisplayedTutorial = false;
    }


    GameManager gameManager;
    RectTransform elixirPlace;
    RectTransform spiderPlace;
    Vector3 elixirPos;
    Vector2 elixirPosModifier;
    Vector3 spiderPos;
    Vector2 spiderPosModifier;

    /// <summary>
    /// Queue of created popups, in the order they were added; the front one is shown next.
    /// </summary>
    System.Collections.Generic.List<Transform>displayedHint = new System.Collections.Generic.List<Transform>();
    /// <summary>
    /// Hint ids matching displayedHint index for index.
    /// </summary>
    System.Collections.Generic.List<int> displayedHintIdx = new System.Collections.Generic.List<int>();
}
