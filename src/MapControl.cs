/*
 * Marks chapter progress on the map from chapterIndex, which is 1-based and read from the
 * GameManager when Start runs. The current chapter's name is set to full scale, later names are
 * faded to half alpha, and every reached chapter gets a stamp copied into its slot under States.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapControl : MonoBehaviour
{
    public Transform clearStamp;
    public Transform currentChapter;

    private Transform nameContainer;
    private Transform stateContainer;

    private GameManager gameManager;

    public int chapterIndex = 1;

	// Use this for initialization
	void Start ()
    {
        InitVars();
        LoadChapter();
        InitChapter();
	}

    private void InitVars()
    {
        nameContainer = transform.Find("Names");
        stateContainer = transform.Find("States");
    }

    private void LoadChapter()
    {
        gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
        chapterIndex = gameManager.chapterIndex;
    }

    private void InitChapter()
    {
        // For chapterIndex 3, currChap is 2: name 2 goes to full scale, names 3 and on are faded,
        // slots 0 and 1 get clear stamps, and slot 2 gets the current marker.
        int currChap = chapterIndex - 1;

        for(int i = 0; i < nameContainer.childCount; i++)
        {
            Transform chap = nameContainer.GetChild(i);
            if(currChap == i)
            {
                chap.localScale = Vector3.one;
            }
            if(i > currChap)
            {
                Image chapIm = chap.GetComponent<Image>();
                Color imColor = Color.white;
                imColor.a = 0.5f;
                chapIm.color = imColor;
            }
        }

        // States must have at least chapterIndex children, or GetChild throws.
        for(int i = 0; i < chapterIndex; i++)
        {
            Transform chap;
            if (i == currChap)
            { chap = currentChapter; }
            else
            { chap = clearStamp; }

            Transform stampComponent = Instantiate(chap);
            RectTransform stampRect = stampComponent.GetComponent<RectTransform>();
            stampComponent.SetParent(stateContainer.GetChild(i));
            // SetParent keeps the world transform by default, so scale and position are reset
            // afterwards to fit the slot.
            stampComponent.localScale = Vector3.one;
            stampRect.anchoredPosition3D = Vector3.zero;
        }
    }

    public void ToMainMenuPressed()
    {
        print("To Main Menu");
    }

    public void ToGameplayPressed()
    {
        print("To Gameplay");
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
