/*
 * Drives one spider through a chain of timed moves. Each phase sets a start and goal position, a
 * duration and an EndProcessType, then enables Update to lerp between them. When the move
 * finishes, Update disables itself and dispatches on that type. The usual path is anchoring onto
 * the board, then one-tile walks and, after enough steps, a five-second webbing stop, all checked
 * against the generator's web count and its single webber flag. A spider leaves either by a
 * vertical move to runMaxY followed by a sideways run to runMaxX, or by Kill and a falling death
 * that destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpiderController : MonoBehaviour
{
    //Inspector 
    public Transform dropParticle;

    //External object
    private SpiderGenerator generator;
    private EndProcessType eProcType;

    //Self Component
    private Animation thisAnim;
    private AudioSource selfAudio;

    //Walk memb
    private int maxWalk;
    private int walkCounter;
    private SpriteRenderer spiderImage;
    //Walk Pos
    private Vector2 posInBoard;
    private Vector2 targetPos;  //posInBoardInTarget
    private Vector3 startPos;   //Source
    private Vector3 goalPos;    //Target in pos
    //Walk time
    private float startTime;
    private float time;
    //Dead
    private float deadMaxY;
    private float runMaxX;
    private float runMaxY;

    // Use this for initialization
    void Start()
    {
        this.spiderImage = this.transform.Find("SpiderImg").GetComponent<SpriteRenderer>();
        this.selfAudio = this.GetComponent<AudioSource>();
        this.thisAnim = this.GetComponent<Animation>();
    }
    private void SetSpiderSprite(Sprite sprite)
    {
        this.spiderImage.sprite = sprite;
    }

    //Animation Set
    public void InitSpider(SpiderGenerator genP, int walkM, float runX, float deadY, float runY)
    {
        this.generator = genP;
        this.maxWalk = walkM;
        this.runMaxX = runX;
        this.deadMaxY = deadY;
        this.runMaxY = runY;
        print("Init Spider : " + walkM);

        // Called here so the components are cached even before the engine runs Start on a freshly
        // instantiated spider.
        this.Start();

        this.enabled = false;
    }
    public void StartSpider(Vector3 firstGoal, Vector2 firstPos)
    {
        this.startPos = this.transform.position;
        this.goalPos = firstGoal;
        this.targetPos = firstPos;

        this.thisAnim.Play("SpiderAnchoring", PlayMode.StopAll);

        this.startTime = Time.time;
        this.time = 1.5f;
        this.eProcType = EndProcessType.Anchoring;
        this.enabled = true;
    }
    private void Walk()
    {
        // The counter rises on every call, including the first one after anchoring. So with
        // maxWalk 3 the spider walks twice and tries to web on the third call.
        this.walkCounter++;
        this.thisAnim.Stop();

        if (generator.HasMaxWeb())
        {
            print("Has Max Web");
            this.FallAway();
        }
        else if (this.walkCounter >= this.maxWalk)
        {
            // Only one spider webs at a time. While another holds the flag, this one walks on and
            // tries again after its next step.
            if (this.generator.HasWebber())
            {
                this.StartWalk();
            }
            else
            {
                this.posInBoard = this.targetPos;
                if (BoardLogic.Instance.SpiderWebable(this.posInBoard))
                {
                    BoardLogic.Instance.UpdateSpiderPos(this.transform, this.posInBoard);
                    this.walkCounter = 0;

                    this.thisAnim.Play("SpiderWebbing", PlayMode.StopAll);
                    // The flag is claimed before the five-second wait so no other spider starts
                    // webbing meanwhile; ProcessWebbing or Kill releases it.
                    this.generator.SetWebber(true);

                    Invoke("ProcessWebbing", 5);
                }
                else
                {
                    this.StartWalk();
                }
            }
        }
        else
        {
            this.StartWalk();
        }
    }
    private void StartWalk()
    {
        this.posInBoard = targetPos;
        BoardLogic.Instance.UpdateSpiderPos(this.transform, this.posInBoard);

        List<int> walkableDir = BoardLogic.Instance.GetWalkableDir(posInBoard);

        if (walkableDir.Count > 0)
        {
            this.startPos = this.transform.position;
            this.goalPos = startPos;

            // One tile step in world units, for example 0.657 × 1.5 = 0.9855 when tileScale is
            // 1.5.
            float maxWalkRange = 0.657f;
            maxWalkRange *= BoardVisualizer.Instance.tileScale;

            int index = Random.Range(0, walkableDir.Count);
            int selectedDir = walkableDir[index];
            // Board rows grow downward while world y grows upward, so case 0 lowers targetPos.y
            // and raises goalPos.y.
            switch (selectedDir)
            {
                case 0:
                    //Up
                    this.targetPos.y -= 1;
                    goalPos.y += maxWalkRange;
                    break;
                case 1:
                    //Down
                    this.targetPos.y += 1;
                    goalPos.y -= maxWalkRange;
                    break;
                case 2:
                    //Left
                    this.targetPos.x -= 1;
                    goalPos.x -= maxWalkRange;
                    break;
                case 3:
                    //Right
                    this.targetPos.x += 1;
                    goalPos.x += maxWalkRange;
                    break;
                default:
                    break;
            }

            this.thisAnim.Play("SpiderWalking", PlayMode.StopAll);

            this.startTime = Time.time;
            this.eProcType = EndProcessType.Move;
            this.time = 1f; //Time of each walking
            this.enabled = true;
        }
        else
        {
            // With no walkable neighbour, the spider leaves the board instead of standing still.
            this.FallAway();
        }
    }
    private void ProcessWebbing()
    {
        // The web only counts once the wait completes, so a spider killed mid-web adds none.
        BoardLogic.Instance.AddWeb(this.posInBoard);
        this.generator.IncreaseWeb();
        this.generator.SetWebber(false);

        this.Walk();
    }
    private void FallAway()
    {
        // Taken off the board at once; the generator keeps listing it until EndRun.
        BoardLogic.Instance.RemoveSpider(this.transform);

        this.thisAnim.Play("SpiderAnchoring", PlayMode.StopAll);

        this.startPos = this.transform.position;
        this.goalPos = this.startPos;
        // Moves only vertically for one second; EndFall then starts RunAway.
        this.goalPos.y = this.runMaxY;

        this.startTime = Time.time;
        this.eProcType = EndProcessType.Fall;
        this.time = 1f;
        this.enabled = true;
    }
    private void RunAway()
    {
        this.thisAnim.Play("SpiderWalking", PlayMode.StopAll);

        this.startPos = this.transform.position;
        this.goalPos = this.startPos;
        // Runs horizontally for 1.5 seconds, then EndRun drops it from the generator.
        this.goalPos.x = this.runMaxX;

        this.startTime = Time.time;
        this.eProcType = EndProcessType.Run;
        this.time = 1.5f;
        this.enabled = true;
    }
    private void StartFallingDead()
    {
        Transform emmittedParticle = Instantiate(this.dropParticle);
        emmittedParticle.SetParent(this.transform);
        // The particle is a child at zero offset, so it falls along with the spider.
        emmittedParticle.localPosition = Vector3.zero;
        emmittedParticle.localScale = Vector3.one;

        this.startPos = this.transform.position;
        this.goalPos = this.startPos;
        // Drops to deadMaxY over 1.5 seconds while Update spins the sprite; EndDead then destroys
        // the object.
        this.goalPos.y = this.deadMaxY;

        this.startTime = Time.time;
        this.eProcType = EndProcessType.Dead;
        this.time = 1.5f;
        this.enabled = true;
    }

    //Method
    public void Kill()
    {
        // A spider killed mid-web must release the webber flag, or no other spider could web
        // again.
        if(this.IsInvoking("ProcessWebbing"))
        {
            this.CancelInvoke("ProcessWebbing");
            this.generator.SetWebber(false);
        }

        // RemoveSpider takes it out of both generator lists, so the pool never reuses it.
        this.generator.RemoveSpider(this.transform);
        BoardLogic.Instance.RemoveSpider(this.transform);

        // Stops any move in progress; StartFallingDead is what turns Update back on.
        this.enabled = false;

        this.thisAnim.Play("SpiderDead", PlayMode.StopAll);
        this.selfAudio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newVectorPos = this.LinearMove(this.DeltaTime());
        this.transform.position = newVectorPos;

        if(this.eProcType == EndProcessType.Dead)
        {
            // Spins the sprite child 45 degrees per second clockwise while dying.
            this.spiderImage.transform.Rotate(0, 0, -45 * Time.deltaTime);
        }

        // DeltaTime returns exactly 1 only once the duration has passed, so this branch runs once
        // per move.
        if (this.DeltaTime() == 1)
        {
            this.transform.position = this.goalPos;
            this.enabled = false;

            if (this.eProcType == EndProcessType.Anchoring)
                this.EndAnchor();
            else if (this.eProcType == EndProcessType.Move)
                this.EndWalk();
            else if (this.eProcType == EndProcessType.Dead)
                this.EndDead();
            else if (this.eProcType == EndProcessType.Fall)
                this.EndFall();
            else if (this.eProcType == EndProcessType.Run)
                this.EndRun();
        }
    }

    //Bumper Method
    private void EndAnchor()
    {
        this.walkCounter = 0;
        this.posInBoard = this.targetPos;

        Vector3 position = this.transform.position;
        // The tutorial check point is 1.5 tile steps right of and below the anchor position.
        float moveNumber = 0.657f * BoardVisualizer.Instance.tileScale;
        moveNumber *= 1.5f;
        position.y -= moveNumber;
        position.x += moveNumber;
        BoardLogic.Instance.CheckSpiderTutorial(position);

        this.Walk();
    }
    private void EndWalk()
    {
        this.Walk();
    }
    private void EndDead()
    {
        Destroy(this.gameObject);
    }
    private void EndFall()
    {
        this.RunAway();
    }
    private void EndRun()
    {
        this.generator.RemoveSpider(this.transform);
    }

    // Useful Method
    private float DeltaTime()
    {
        // Elapsed fraction of the move, clamped to 1; for example, 0.75 s into a 1.5 s move gives
        // 0.5.
        float elapsedTime = Time.time - this.startTime;
        if (elapsedTime < this.time)
            return elapsedTime / time;
        else
            return 1;
    }
    private Vector3 LinearMove(float delta)
    {
        // z is kept from the start position; only x and y are interpolated.
        Vector3 res = this.startPos;
        res.x = Mathf.Lerp(this.startPos.x, this.goalPos.x, delta);
        res.y = Mathf.Lerp(this.startPos.y, this.goalPos.y, delta);

        return res;
    }
}
