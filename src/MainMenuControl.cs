/*
 * Routes the main menu buttons into the next scene. The play button asks for the relaxed choice if
 * none has been saved yet, offers a replay once the game is finished, and otherwise continues the
 * story. The story goes to the opening scene while GameManager's openingMovie flag is false, and
 * after that it loads the stage design before gameplay. Stage buttons jump straight to a stage;
 * index 4 reads a custom stage text file instead. The relaxed toggle only affects the stage-button
 * path.
 */
using UnityEngine;

public class MainMenuControl : MonoBehaviour
{
    private SceneChanger sceneChanger;
    private GameManager gameManager;
    private Animation stageSelectAnim;

    //UI properties
    private bool relaxed;

    private void Start()
    {
        InitVars();
    }

    //Initialisation
    private void InitVars()
    {
        relaxed = true;

        // SceneChanger and GameManager must both sit on the one object tagged SceneChanger; with
        // no such object, Find returns null and the next line throws.
        GameObject sceneChangerObj = GameObject.FindGameObjectWithTag("SceneChanger");
        sceneChanger = sceneChangerObj.GetComponent<SceneChanger>();
        gameManager = sceneChangerObj.GetComponent<GameManager>();
    }

    //Update is called once per frame
    void Update()
    {

    }

    public void MenuPlayButtonPresed()
    {
        if (!gameManager.relaxedSaved)
        {
            ShowRelaxedWindow();
        }
        else if (GameManager.Instance.IsGameFinished())
        {
            ShowReplayWindow();
        }
        else
        {
            GoToNextStage();
        }
    }

    public void ReplayGame()
    {
        GameManager.Instance.ReplayGame();
        GoToNextStage();
    }

    /// <summary>
    /// Marks the choice as saved and writes it out before moving on, so MenuPlayButtonPresed skips
    /// the relaxed window from then on.
    /// </summary>
    public void SetRelaxedValue(bool relaxed)
    {
        gameManager.relaxedSaved = true;
        gameManager.relaxed = relaxed;
        gameManager.SaveCurrentPlayerData();

        GoToNextStage();
    }

    private void ShowRelaxedWindow()
    {
        ConfirmControl relaxedControl = transform.Find("ConfirmRelaxed").GetComponent<ConfirmControl>();
        relaxedControl.ShowWindow();
    }

    private void ShowReplayWindow()
    {
        ConfirmControl replayControl = transform.Find("ConfirmReplay").GetComponent<ConfirmControl>();
        replayControl.ShowWindow();
    }

    private void GoToNextStage()
    {
        if (!gameManager.openingMovie)
        {
            //Go To eye opening
            sceneChanger.ChangeToOpeningScene();
        }
        else
        {
            gameManager.LoadStageDesign();

            //Go To next gameplay
            sceneChanger.ChangeToGameplayScene();
        }
    }

    public void QuitPressed()
    {
        Application.Quit();
    }

    public void ToGamePlay(int index)
    {
        // Index 4 takes the first entry Directory.GetFiles returns in the CustomStage folder under
        // CheatControl.path, and that order is not guaranteed; the raw text goes to stageText, and
        // neither LoadStageDesign nor the relaxed toggle is applied.
        if (index == 4)
        {
            CheatControl cheatControl = gameManager.transform.GetComponent<CheatControl>();
            string folderPath = cheatControl.path + "CustomStage/";
            if (System.IO.Directory.Exists(folderPath))
            {
                string[] fileName = System.IO.Directory.GetFiles(folderPath);

                if (fileName.Length > 0)
                {
                    string realPath = fileName[0];
                    print(realPath);
                    gameManager.stageIndex = 4;
                    gameManager.stageText = System.IO.File.ReadAllText(realPath);

                    sceneChanger.ChangeToGameplayScene();
                }
                else
                {
                    print("No File at : " + folderPath);
                }
            }
            else
            {
                print("No custom dir exist");
            }
        }
        else
        {
            gameManager.stageIndex = index;
            gameManager.LoadStageDesign();

            gameManager.relaxed = relaxed;

            sceneChanger.ChangeToGameplayScene();
        }
    }

    public void RelaxedToggled(bool state)
    {
        relaxed = state;
    }
}
