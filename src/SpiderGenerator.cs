/*
 * Spawns and tracks spiders for a board. Every spawned spider stays in ActiveSpider, and those
 * currently placed are also in OnBoardSpider, so off-board ones are reused before new ones are
 * instantiated. TriggerSpiders fills the board up to maxSpider, giving each spider a distinct
 * random start slot and releasing them one at a time a few seconds apart. The generator also holds
 * the shared web count and the single webber flag that spiders check to decide whether to web or
 * leave. InitSpiderGenerator and InitSpiderPos must both run before TriggerSpiders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderGenerator : MonoBehaviour
{
    //Inspector obj
    public Transform spiderPrefab;
    public Transform spiderStart;
    public Transform spiderEnd;
    public Transform spiderRunTarget;
    public Transform spiderDeadTarget;

    //Members
    private int maxSpider;
    private int maxWeb;
    private int walkCount;
    /// <summary>
    /// Webs placed by spiders; DecreaseWeb never takes it below zero. Reaching maxWeb stops
    /// spawning and sends spiders off the board.
    /// </summary>
    private int webCount;
    /// <summary>
    /// True while one spider is webbing, so the others keep walking.
    /// </summary>
    private bool hasWebber;

    /// <summary>
    /// The spiders in ActiveSpider that are not in OnBoardSpider are free for reuse.
    /// </summary>
    private List<Transform> ActiveSpider;
    private List<Transform> OnBoardSpider;

    /// <summary>
    /// Parallel lists: a slot's world goal and its board cell share the same index.
    /// </summary>
    private List<Vector3> startPosList;
    private List<Vector2> startBoardPosList;

    /// <summary>
    /// The summoning still releasing spiders; a new TriggerSpiders stops it and calls the
    /// spiders it had not yet released again.
    /// </summary>
    private Coroutine summoning;

    // Use this for initialization
    void Start()
    {

    }

    //Caller
    public void InitSpiderGenerator(BoardLogic logicP, int maxSp, int maxWb, int walkC)
    {
        this.maxSpider = maxSp;
        this.maxWeb = maxWb;
        this.walkCount = walkC;
        this.webCount = 0;

        this.ActiveSpider = new List<Transform>();
        this.OnBoardSpider = new List<Transform>();
    }
    public void InitSpiderPos(List<Vector3> startPosListP, List<Vector2> startBoardPosListP)
    {
        this.startPosList = startPosListP;
        this.startBoardPosList = startBoardPosListP;
    }
    private Transform InstantiateSpider()
    {
        Transform summonedSpider = Instantiate(this.spiderPrefab);
        SpiderController summonedSpiderContr = summonedSpider.GetComponent<SpiderController>();

        // The run and death targets are read once at creation, so moving those markers later does
        // not affect existing spiders.
        float runMaxX = this.spiderRunTarget.transform.position.x;
        float runMaxY = this.spiderEnd.transform.position.y;
        float deadMaxY = this.spiderDeadTarget.transform.position.y;

        summonedSpider.SetParent(this.transform);
        summonedSpider.position = this.spiderStart.position;
        summonedSpider.localScale = Vector3.one;

        summonedSpiderContr.InitSpider(this, this.walkCount, runMaxX, deadMaxY, runMaxY);

        return summonedSpider;
    }

    //Spider Control
    public void SetWebber(bool state)
    {
        this.hasWebber = state;
    }
    public bool HasWebber()
    {
        return this.hasWebber;
    }
    public void TriggerSpiders()
    {
        // Nothing spawns once the web limit is reached or the board already holds maxSpider
        // spiders.
        if (this.webCount < this.maxWeb && this.OnBoardSpider.Count < this.maxSpider)
        {
            // For example, maxSpider 3 with one spider on the board calls two more.
            int calledSpiderCount = this.maxSpider - this.OnBoardSpider.Count;

            //Pool or Instantiate Spider
            List<Transform> freeSpider = new List<Transform>();

            for(int i = 0;i < this.ActiveSpider.Count; i++)
            {
                Transform thisSpider = this.ActiveSpider[i];
                if(!this.OnBoardSpider.Contains(thisSpider))
                {
                    freeSpider.Add(thisSpider);
                }
            }

            // Missing spiders are instantiated and pooled; with two needed and none free, two are
            // created.
            if (freeSpider.Count < calledSpiderCount)
            {
                //Not enough spider
                int notEnough = calledSpiderCount - freeSpider.Count;

                for (int i = 0; i < notEnough; i++)
                {
                    Transform summonedSpider = this.InstantiateSpider();
                    freeSpider.Add(summonedSpider);
                    this.ActiveSpider.Add(summonedSpider);
                }
            }

            //Setting OnBoard Position
            List<int> calledPos = new List<int>();

            for (int i = 0; i < this.startPosList.Count; i++)
            {
                calledPos.Add(i);
            }

            // Each of the first calledSpiderCount entries is swapped with a random entry, so they
            // become distinct slots in random order. startPosList must hold at least
            // calledSpiderCount slots.
            for (int i = 0; i < calledSpiderCount; i++)
            {
                int indexI = calledPos[i];
                int randIndex = Random.Range(0, calledPos.Count);
                int indexRand = calledPos[randIndex];

                calledPos[i] = indexRand;
                calledPos[randIndex] = indexI;
            }

            // For each StartPos
            if (this.summoning != null)
                StopCoroutine(this.summoning);
            this.summoning = StartCoroutine(this.SummoningSpider(calledSpiderCount, freeSpider, calledPos));
        }
    }
    private IEnumerator SummoningSpider(int calledSpiderCount, List<Transform> freeSpider, List<int> calledPos)
    {
        //loop & summon -- 
        // Stops releasing once the web limit is reached.
        for (int i = 0; i < calledSpiderCount && this.webCount < this.maxWeb; i++)
        {
            Transform thisSpider = freeSpider[i];
            SpiderController thisSpiderC = thisSpider.GetComponent<SpiderController>();

            Vector3 thisStartPos = this.startPosList[calledPos[i]];
            Vector2 thisStartBoardPos = this.startBoardPosList[calledPos[i]];

            // The spider appears at spiderStart's height above its slot's x, then StartSpider
            // moves it onto the slot.
            Vector3 initialPos = this.spiderStart.position;
            initialPos.x = thisStartPos.x;
            thisSpider.position = initialPos;
            thisSpiderC.StartSpider(thisStartPos, thisStartBoardPos);

            this.OnBoardSpider.Add(thisSpider);

            // Integer Random.Range excludes the upper bound, so the gap is 4, 5 or 6 whole
            // seconds.
            float waitTime = Random.Range(4, 7);
            yield return new WaitForSeconds(waitTime);
        }
    }

    //Web Control
    public void DecreaseWeb()
    {
        this.webCount--;
        if (this.webCount < 0)
            this.webCount = 0;
    }
    public void IncreaseWeb()
    {
        this.webCount++;
    }
    public bool HasMaxWeb()
    {
        print("Maxweb : " + this.webCount + "/" + this.maxWeb);
        // With maxWeb 0 this is always true.
        if (this.webCount >= this.maxWeb)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Drops the spider entirely so it is never reused. DeactiveSpider only takes it off the board,
    /// which leaves it free in the pool.
    /// </summary>
    public void RemoveSpider(Transform spiderTrans)
    {
        if (this.ActiveSpider.Contains(spiderTrans))
            this.ActiveSpider.Remove(spiderTrans);

        this.DeactiveSpider(spiderTrans);
    }
    public void DeactiveSpider(Transform spiderTrans)
    { 
        if (this.OnBoardSpider.Contains(spiderTrans))
            this.OnBoardSpider.Remove(spiderTrans);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
