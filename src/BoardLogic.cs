/*
 * The board's rules outside the tiles: its size, the spiders and their webs, the mana energy and
 * the pause state. Start reads the size from the stage text (one line a row, one character a
 * cell), starts the SpiderGenerator below it on the top row and calls it again every
 * spiderInterval seconds, empties the mana bar, gives input to GameController and plays a gameplay
 * tune. Spiders report their cells here, so walking, webbing and missiles can check them.
 * PauseAllTimer and ResumeAllTimer stop and restart the spider timer; the menu and the pause key
 * go through them. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardLogic : MonoBehaviour
{
    public static BoardLogic Instance;

    //Inspector obj
    public ManaBarControl manaBar;
    public HintController hintController;
    public int maxSpider;
    public int maxWeb;
    public int spiderWalkCount;
    public float spiderInterval;
    /// <summary>
    /// Energy added per matched tile; the bar is full at 1.
    /// </summary>
    public float manaShare;

    //Self components
    private BoardVisualizer visualizer;
    private GameController gameController;
    private SpiderGenerator spiderGenerator;
    private Animation selfAnim;

    //Members
    private int boardWidth;
    private int boardHeight;
    private float energy;
    private Dictionary<Transform, Vector2> spiderCells = new Dictionary<Transform, Vector2>();
    private List<Vector2> webCells = new List<Vector2>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        visualizer = GetComponent<BoardVisualizer>();
        gameController = GetComponent<GameController>();
        spiderGenerator = GetComponentInChildren<SpiderGenerator>();
        selfAnim = GetComponent<Animation>();

        ReadBoardSize();
        StartSpiders();

        energy = 0;
        manaBar.InitEnergy(energy);

        gameController.enabled = true;

        GameManager gameManager = GameManager.Instance;
        if (gameManager.availableGameplayAudio.Count == 0)
        {
            gameManager.LoadStageMusics();
        }
        gameManager.PlayBGM(gameManager.GetRandomGameplayBGM());
    }

    private void ReadBoardSize()
    {
        boardWidth = 0;
        boardHeight = 0;
        string[] rows = GameManager.Instance.stageText.Split('\n');
        for (int i = 0; i < rows.Length; i++)
        {
            string row = rows[i].Trim('\r');
            if (row.Length == 0)
            {
                continue;
            }
            boardHeight++;
            if (row.Length > boardWidth)
            {
                boardWidth = row.Length;
            }
        }
        print("Board Size : " + boardWidth + "x" + boardHeight);
    }

    private void StartSpiders()
    {
        // One tile step in world units, as the spiders walk it.
        float step = 0.657f * visualizer.tileScale;

        List<Vector3> startPos = new List<Vector3>();
        List<Vector2> startCells = new List<Vector2>();
        for (int x = 0; x < boardWidth; x++)
        {
            Vector3 pos = transform.position;
            pos.x += x * step;
            startPos.Add(pos);
            startCells.Add(new Vector2(x, 0));
        }

        spiderGenerator.InitSpiderGenerator(this, maxSpider, maxWeb, spiderWalkCount);
        spiderGenerator.InitSpiderPos(startPos, startCells);
        spiderGenerator.TriggerSpiders();
        InvokeRepeating("TriggerSpiders", spiderInterval, spiderInterval);
    }

    private void TriggerSpiders()
    {
        spiderGenerator.TriggerSpiders();
    }

    //Timers
    public void PauseAllTimer()
    {
        CancelInvoke("TriggerSpiders");
    }

    public void ResumeAllTimer()
    {
        // Hints resume after every OK, so a running timer is left as it is.
        if (!IsInvoking("TriggerSpiders"))
        {
            InvokeRepeating("TriggerSpiders", spiderInterval, spiderInterval);
        }
    }

    //Menu
    public void MenuPressed()
    {
        GetComponentInChildren<MenuControl>(true).ShowMenu();
    }

    public void PauseReport()
    {
        PauseAllTimer();
    }

    public void ResumeReport()
    {
        ResumeAllTimer();
        visualizer.ShowBoard(false);
        gameController.SetMenuShown(false);
        gameController.enabled = true;
    }

    //Spiders
    public void UpdateSpiderPos(Transform spider, Vector2 cell)
    {
        spiderCells[spider] = cell;
    }

    public void RemoveSpider(Transform spider)
    {
        spiderCells.Remove(spider);
    }

    private bool IsOnBoard(Vector2 cell)
    {
        return cell.x >= 0 && cell.x < boardWidth && cell.y >= 0 && cell.y < boardHeight;
    }

    private bool HasSpider(Vector2 cell)
    {
        return spiderCells.ContainsValue(cell);
    }

    /// <summary>
    /// Directions to the free neighbours: 0 up (y - 1), 1 down, 2 left (x - 1), 3 right.
    /// </summary>
    public List<int> GetWalkableDir(Vector2 cell)
    {
        Vector2[] steps = { new Vector2(0, -1), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(1, 0) };
        List<int> result = new List<int>();
        for (int i = 0; i < steps.Length; i++)
        {
            Vector2 next = cell + steps[i];
            if (IsOnBoard(next) && !HasSpider(next))
            {
                result.Add(i);
            }
        }
        return result;
    }

    public bool SpiderWebable(Vector2 cell)
    {
        return IsOnBoard(cell) && !webCells.Contains(cell);
    }

    public void AddWeb(Vector2 cell)
    {
        webCells.Add(cell);
    }

    public void ReportMissiled(Vector2 cell)
    {
        List<Transform> hit = new List<Transform>();
        foreach (KeyValuePair<Transform, Vector2> pair in spiderCells)
        {
            if (pair.Value == cell)
            {
                hit.Add(pair.Key);
            }
        }
        // Kill reports back through RemoveSpider, so the spiders are collected first.
        for (int i = 0; i < hit.Count; i++)
        {
            hit[i].GetComponent<SpiderController>().Kill();
        }

        if (webCells.Contains(cell))
        {
            webCells.Remove(cell);
            spiderGenerator.DecreaseWeb();
        }
    }

    public void CheckSpiderTutorial(Vector3 pos)
    {
        float step = 0.657f * visualizer.tileScale;
        hintController.MoveSpiderPlace(pos, new Vector2(step, step));
        hintController.SearchHint(HintType.Spider, string.Empty);
        hintController.ShowNextHint();
    }

    //Mana
    public void ReportManaEnergy(int count)
    {
        bool wasFull = energy >= 1;
        energy += count * manaShare;
        if (energy > 1)
        {
            energy = 1;
        }
        manaBar.SetEnergy(energy);
        if (energy >= 1 && !wasFull)
        {
            manaBar.ShineManaBar();
        }
    }

    //Effects
    public void TriggerBoardShake()
    {
        selfAnim.Play("BoardShake", PlayMode.StopAll);
    }
}
