/*
 * Keeps the game's global state: audio and screen settings, the current player's chapter and stage
 * progress, upgrades, unlocked chips and shown hints, plus the list of player profiles. On start
 * it reads the screen size, the profile index (player.dat) and the last player's save (<name>.sav)
 * from a folder under the common application data directory, then parses upgrade costs and makes
 * sure a highscore file exists. Progress is kept in properties, and SavePlayerData copies it to
 * disk field by field, the reverse of LoadPlayerData. LoadStageDesign advances chapters when all
 * upgrades are bought and picks the level text for the current stage. Audio changes are pushed to
 * the global BGM player and every SFXControl in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in InitVars, so it stays null until this component's Start has run.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// When non-empty, used in place of Application.productName as the save folder name.
    /// </summary>
    public string saveFolderName = string.Empty;
    public List<string> playerList { get; set; }

    public string lastPlayer { get; set; }

    //Player Settings
    public bool sfx { get; set; }

    public bool music { get; set; }

    public bool fullscreen { get; set; }

    public bool tutorial { get; set; }

    public int sfxVolume { get; set; }

    public int musicVolume { get; set; }

    /// <summary>
    /// Index of the last clip returned by GetRandomGameplayBGM, so the next pick can avoid
    /// repeating it.
    /// </summary>
    private int lastgameplayBGMIndex;

    /// <summary>
    /// Stage number picked by the last LoadStageDesign call; a random pick rerolls while it equals
    /// this.
    /// </summary>
    private int lastLevelIndex;
    /// <summary>
    /// Indexed by chapterIndex - 1: the highest stage number that has a level file for that
    /// chapter. Stages past it are picked at random.
    /// </summary>
    public int[] levelAvailable;
    /// <summary>
    /// Indexed by chapterIndex - 1: the lowest stage number a random pick may return.
    /// </summary>
    public int[] minRandomLevel;
    //Player Game Data

    public int chapterIndex { get; set; }

    public int stageIndex { get; set; }

    public bool relaxed { get; set; }

    public float[] elements { get; set; }

    public bool openingMovie { get; set; }

    public bool endingMovie { get; set; }

    public bool gameFinished { get; set; }

    public bool chapterVoice { get; set; }

    public bool relaxedSaved { get; set; }

    public float score { get; set; }

    public bool[] upgrade { get; set; }

    public List<int> unlockedChip { get; set; }

    public List<int> displayedHint { get; set; }

    public string lastUpgrade { get; set; }

    public int lastBG { get; set; }

    /// <summary>
    /// Clips that GetRandomGameplayBGM picks from, filled by LoadStageMusics or SetGameplayAudios.
    /// </summary>
    public List<AudioClip> availableGameplayAudio;

    /// <summary>
    /// Raw text of the level file chosen by LoadStageDesign.
    /// </summary>
    public string stageText;
    public int chapterCount;
    public int upgradeCount;

    public TextAsset upgradeCostText;
    /// <summary>
    /// One row per line of upgradeCostText. Rows are grouped by chapter, upgradeCount rows each,
    /// and value j of a row is the amount of element j that the upgrade needs.
    /// </summary>
    private List<List<float>> upgradeCosts;

    string dataPath;

    void Start()
    {
        InitVars();
    }

    void InitVars()
    {
        print("Initializing");
        // The defaults below hold only when no player profile is found; LoadPlayerProfile
        // overwrites them from the last player's save.
        Instance = this;
        chapterIndex = 1;
        music = true;
        sfx = true;
        musicVolume = 5;
        sfxVolume = 5;
        lastgameplayBGMIndex = 0;
        // stageIndex has not been loaded yet at this point, so this takes the property's current
        // value.
        lastLevelIndex = stageIndex;
        availableGameplayAudio = new List<AudioClip>();
        // The BGM control must be found before LoadPlayerProfile, because LoadPlayerData calls
        // ChangeBGMMute and ChangeBGMVolume on it.
        globalBGMPlayer = GetComponentInChildren<AudioSource>();
        globalBGMControl = globalBGMPlayer.GetComponent<BGMControl>();

        SetOptimalScreenSize();
        // LoadPlayerProfile sets dataPath, which InitHighscore needs, so this order must hold.
        LoadPlayerProfile();
        InitUpgradeCosts();
        InitHighscore();
    }

    void InitUpgradeCosts()
    {
        upgradeCosts = new List<List<float>>();
        // Each line is read as "label|v1,v2,...". Only the part after the first '|' is parsed, and
        // it is split on commas into floats. For example, "A|10,0,5" gives the row [10, 0, 5].
        string[] upgradeCostLines = upgradeCostText.text.Split('\n');

        for (int i = 0; i < upgradeCostLines.Length; i++)
        {
            List<float> tempCost = new List<float>();
            string[] tempcostTexts = upgradeCostLines[i].Split('|')[1].Split(',');
            for (int j = 0; j < tempcostTexts.Length; j++)
            {
                tempCost.Add(float.Parse(tempcostTexts[j]));
            }
            upgradeCosts.Add(tempCost);
        }
        printCosts();
    }

    void printCosts()
    {
        string textPrint = string.Empty;
        textPrint += "Upgrade Costs:\n";
        for (int i = 0; i < upgradeCosts.Count;i++)
        {
            List<float> temps = upgradeCosts[i];
            textPrint += i + " = ";
            for (int j = 0; j < temps.Count; j++)
            {
                textPrint += temps[j] + ",";
            }
            textPrint += "\n";
        }
        print(textPrint);
    }

    /// <summary>
    /// Screen resolution read at startup, reused by ChangeFullscreen when it switches the display
    /// mode.
    /// </summary>
    Vector2 optimalScreenSize;
    
    public void SetOptimalScreenSize()
    {
        Vector2 screenResolution = new Vector2(Screen.width, Screen.height);
        print("Optimal Screen : " + screenResolution);
        optimalScreenSize = screenResolution;
    }

    /// <summary>
    /// True only when both dimensions of checking are at least those of than. For example,
    /// (1920,1080) against (1280,1200) is false because 1080 &lt; 1200.
    /// </summary>
    bool IsScreenGreater(Vector2 checking, Vector2 than)
    {
        if (checking.x < than.x)
        {
            return false;
        }
        else if (checking.y < than.y)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Loads BGM/MainGame0, BGM/MainGame1, and so on, and stops at the first number with no clip,
    /// so the numbering must have no gaps.
    /// </summary>
    public void LoadStageMusics()
    {
        int tempCounter = 0;
        AudioClip temp = Resources.Load("BGM/MainGame"+tempCounter) as AudioClip;
        while (temp != null)
        {
            availableGameplayAudio.Add(temp);
            tempCounter++;
            temp =  Resources.Load("BGM/MainGame" + tempCounter) as AudioClip;
        }
    }

    /// <summary>
    /// True only when every upgrade is bought, the last chapter has been reached, and the ending
    /// movie flag is set.
    /// </summary>
    public bool IsGameFinished()
    {
        if (IsAllUpgradeFinished() && chapterIndex >= chapterCount)
        {
            if (endingMovie)
            {
                return true;
            }
        }
        return false;

    }

    //Used for regular level progression
    public void LoadStageDesign()
    {
        //Sudah finish upgrade
        if (IsAllUpgradeFinished())
        {
            //Finished Last Chapter
            if (chapterIndex >= chapterCount)
            {
                //Perform Replay Initialization
                if (endingMovie)
                {
                    // Resets progress to chapter 1 stage 1 in memory. It does not save, and the
                    // stage lookup below then uses chapter 1.
                    ReplayGame();
                }
            }
            else
            {
                //Progress Chapter
                ProgressChapter();
            }
        }

        int stageIdx = stageIndex;
        // Chapters are numbered from 1, while levelAvailable and minRandomLevel start at 0.
        int chapterIdx = chapterIndex-1;

        // Past the last designed stage, a level is chosen at random from the inclusive range
        // [minRandomLevel, levelAvailable]. The reroll avoids the previous level unless the range
        // has only one value. For example, with min 3, max 5 and previous 4, the result is 3 or 5.
        if (stageIndex > levelAvailable[chapterIdx])
        {
            stageIdx = UnityEngine.Random.Range(minRandomLevel[chapterIdx], levelAvailable[chapterIdx] + 1);
            while (stageIdx == lastLevelIndex && minRandomLevel[chapterIdx] < levelAvailable[chapterIdx])
            {
                stageIdx = UnityEngine.Random.Range(minRandomLevel[chapterIdx], levelAvailable[chapterIdx] + 1);
            }
        }
        lastLevelIndex = stageIdx;
        // For chapter 2 and stage 4 this builds the resource path "Levels/2/2-4".
        string filename = chapterIndex + "-" + stageIdx;

        string filePath = "Levels/" + chapterIndex + "/" + filename;
        TextAsset textAsset = (TextAsset) Resources.Load(filePath);
        stageText = textAsset.text;
    }

    /// <summary>
    /// Starts the next chapter at stage 1 with four unbought upgrade slots, and saves immediately
    /// under lastPlayer.
    /// </summary>
    void ProgressChapter()
    {
        print("To the next chapter");
        chapterIndex++;
        stageIndex = 1;
        chapterVoice = false;
        upgrade = new bool[4];
        SaveCurrentPlayerData();
    }

    //Used for Restart Purposes
    public void ReplayGame()
    {
        // Sets gameFinished to true while clearing chapter, stage, elements (five slots), score,
        // upgrades, chips and hints.
        print("Game Finished, replay the game");
        chapterIndex = 1;
        stageIndex = 1;
        elements = new float[5];
        endingMovie = false;
        gameFinished = true;
        chapterVoice = false;
        score = 0;
        upgrade = new bool[4];

        unlockedChip = new List<int>();
        displayedHint = new List<int>();
    }

    //Used for player profile progression
    public void LoadPlayerProfile()
    {
        
        dataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        string foldernames = Application.productName;

        // The folder name is the product name unless saveFolderName is set. Colons are replaced
        // with " -", so "Game: Two" becomes "Game - Two".
        if (saveFolderName != string.Empty)
        {
            foldernames = saveFolderName;
        }

        if (foldernames.Contains(":"))
        {
            foldernames = foldernames.Replace(":", " -");
        }
        

        string progFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

        print("User Data : "+ progFiles);

        // These combined paths are only printed. The paths used for reading and writing are built
        // from dataPath below.
        string gameDataPath = Path.Combine(progFiles, foldernames);

        print("Game Data : " + gameDataPath);

        string fileplayer = Path.Combine(gameDataPath, "player.dat");

        print("Player Data " +  fileplayer);

        dataPath = Path.Combine(dataPath, foldernames);
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        
        string playerName = Path.Combine(dataPath, "player.dat");

        FileStream f;
        PlayerData pd;

        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        // player.dat holds the profile list and the last player's name. If it cannot be read, an
        // empty PlayerData is used and the error window is shown, but the file is not rewritten
        // here.
        if (File.Exists(playerName))
        {
            f = File.OpenRead(playerName);
            try
            {
                pd = (PlayerData)bf.Deserialize(f);
            }
            catch (System.Exception)
            {
                pd = new PlayerData();
                ShowFileErrorWindow();
            }
            f.Close();

        }
        else
        {
            // On first run the profile index is created with a default PlayerData.
            f = File.Create(playerName);
            pd= new PlayerData();
            bf.Serialize(f, pd);
            f.Close();

        }
        playerList = pd.playerList;
        lastPlayer = pd.lastPlayer;

        // The last player's save is loaded only when at least one profile exists.
        if (playerList.Count > 0)
        {
            LoadPlayerData(lastPlayer);
        }

        print(Application.productName);
        print(dataPath);
    }

    public string AddPlayer(string pname)
    {
        // An empty name becomes "PLAYER". A name already in the list is returned as is, without
        // touching its save file.
        if (pname == string.Empty)
            pname = "PLAYER";
        if (playerList.Contains(pname))
            return pname;

        string playerName = Path.Combine(dataPath, pname +".sav");

        // A new profile gets a default GameData save file, and player.dat is rewritten to include
        // the new name. lastPlayer is not changed here.
        playerList.Add(pname);
        FileStream f;
        GameData gd = new GameData();

        BinaryFormatter bf = new BinaryFormatter();
        if (File.Exists(playerName))
        {
            f = File.OpenWrite(playerName);
        }
        else
        {
            f = File.Create(playerName);
        }
        bf.Serialize(f, gd);
        f.Close();

        UpdatePlayerData();
        return pname;
    }

    /// <summary>
    /// Stores the options, then applies them in turn to the display mode, the BGM player and every
    /// SFXControl. These values reach disk only through a later SavePlayerData.
    /// </summary>
    public void ChangePlayerOption(bool sfxV, bool musicV, bool fullV, bool tutV, int sfxVol, int mscVol)
    {
        sfx = sfxV;
        music = musicV;
        fullscreen = fullV;
        tutorial = tutV;
        sfxVolume = sfxVol;
        musicVolume = mscVol;
        ChangeFullscreen();
        ChangeBGMVolume();
        ChangeBGMMute();
        ChangeSFXVolume();
        ChangeSFXMute();
    }


    public void SetGameplayAudios(List<AudioClip>gameplayAudioList)
    {
        availableGameplayAudio = gameplayAudioList;
    }

    public void ChangeSFXMute()
    {
        // Finds every active SFXControl in the scene on each call, so sounds spawned later must
        // read the settings themselves.
        SFXControl[] sfxList = FindObjectsOfType(typeof(SFXControl)) as SFXControl[];
        foreach (SFXControl sc in sfxList)
        {
            sc.UpdateSFXMute();
        }
    }

    public void ChangeSFXVolume()
    {
        SFXControl[] sfxList = FindObjectsOfType(typeof(SFXControl)) as SFXControl[];
        foreach (SFXControl sc in sfxList)
        {
            sc.UpdateSFXVolume();
        }
    }

    public void ChangeBGMMute()
    {
        globalBGMControl.UpdateBGMMute();
    }

    public void ChangeBGMVolume()
    {
        globalBGMControl.UpdateBGMVolume();
    }

    public void ChangeFullscreen()
    {
        print("Change FS");
        bool setFS = fullscreen;
        bool currFS = Screen.fullScreen;

        // SetResolution is called only when the requested mode differs from the current one, using
        // the resolution captured at startup.
        if (setFS != currFS)
        {
            Screen.SetResolution((int)optimalScreenSize.x, (int)optimalScreenSize.y, fullscreen);
        }
    }

    public void InitHighscore()
    {
        string highscoreFile = Path.Combine(dataPath, "highscore.dat");
        // Creates the table with five "ANONYMOUS" entries scoring 0, and only when the file does
        // not exist yet.
        if (!File.Exists(highscoreFile))
        {
            FileStream f;
            HighscoreData hd = new HighscoreData();
            for (int i = 0; i < 5; i++)
            {
                hd.playerName.Add("ANONYMOUS");
                hd.playerScore.Add(0);
            }
            BinaryFormatter bf = new BinaryFormatter();
            f = File.Create(highscoreFile);
            bf.Serialize(f, hd);
            f.Close();
        }
    }

    public List<string> LoadHighscores()
    {
        List<string> result = new List<string>();
        string highscoreFile = Path.Combine(dataPath, "highscore.dat");
        HighscoreData hd = new HighscoreData();
        FileStream f;
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();

        if (!File.Exists(highscoreFile))
        {
            InitHighscore();
        }

        // Each entry becomes "NAME - SCORE", with the float score cast to int. For example, 1234.7
        // becomes "ANONYMOUS - 1234". Entries keep the file's order, which AddHighscore keeps
        // sorted from highest to lowest.
        using (f = File.OpenRead(highscoreFile))
            hd = (HighscoreData)bf.Deserialize(f);
        for (int i = 0; i < hd.playerName.Count; i++)
        {
            string line = string.Empty;
            line += hd.playerName[i];
            line += " - ";
            line += ((int)hd.playerScore[i]).ToString();
            result.Add(line);
        }
        f.Close();
        return result;
    }

    public void AddHighscore(string pName, float pScore)
    {
        string highscoreFile = Path.Combine(dataPath, "highscore.dat");
        HighscoreData hd = new HighscoreData();
        FileStream f;
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();

        if (!File.Exists(highscoreFile))
        {
            InitHighscore();
        }

        using (f = File.OpenRead(highscoreFile))
            hd = (HighscoreData)bf.Deserialize(f);

        // A name already in the table keeps the higher of its old and new scores; a new name is
        // appended.
        if (hd.playerName.Contains(pName))
        {
            int playerIdx = hd.playerName.IndexOf(pName);
            float oldScore = hd.playerScore[playerIdx];
            if (pScore > oldScore)
            {
                hd.playerScore[playerIdx] = pScore;
            }
        }
        else
        {
            hd.playerName.Add(pName);
            hd.playerScore.Add(pScore);
        }

        // Copies of the unsorted pairs are kept so that names can be put back in score order after
        // the scores are sorted.
        List<string> tempNames = new List<string>();
        List<float> tempScores = new List<float>();
        for (int i = 0; i < hd.playerName.Count; i++)
        {
            tempNames.Add(hd.playerName[i]);
            tempScores.Add(hd.playerScore[i]);
        }

        // Scores are sorted from highest to lowest. Each sorted score then takes the name of the
        // first remaining copy with that score, and that copy is removed so that tied scores get
        // different names. For example, names [A,B,C] with scores [10,30,20] become [B,C,A] with
        // [30,20,10].
        hd.playerScore.Sort();
        hd.playerScore.Reverse();

        for (int i = 0; i < hd.playerScore.Count; i++)
        {
            int sortedIdx = tempScores.IndexOf(hd.playerScore[i]);
            string sortedName = tempNames[sortedIdx];
            hd.playerName[i] = sortedName;
            tempNames.RemoveAt(sortedIdx);
            tempScores.RemoveAt(sortedIdx);
        }

        // When the table has grown past five entries, the entry at index 5, the lowest after
        // sorting, is dropped.
        if (hd.playerScore.Count > 5)
        {
            hd.playerName.RemoveAt(5);
            hd.playerScore.RemoveAt(5);
        }
        f.Close();

        f = File.OpenWrite(highscoreFile);
        bf = new BinaryFormatter();
        bf.Serialize(f, hd);
        f.Close();
    }

    public void DeletePlayer(string name)
    {
        string playerName = Path.Combine(dataPath, name + ".sav");

        // Removes the name from the list, deletes its save file if present, and rewrites
        // player.dat. lastPlayer is left as it was.
        playerList.Remove(name);

        if (File.Exists(playerName))
        {
            File.Delete(playerName);
        }
        UpdatePlayerData();

    }

    /// <summary>
    /// Writes the in-memory profile list and lastPlayer to player.dat.
    /// </summary>
    void UpdatePlayerData()
    {
        string fileplayer = Path.Combine(dataPath, "player.dat");
        FileStream f;
        PlayerData pd = new PlayerData();
        pd.playerList = playerList;
        pd.lastPlayer = lastPlayer;

        BinaryFormatter bf = new BinaryFormatter();
        if (File.Exists(fileplayer))
            f = File.OpenWrite(fileplayer);
        else
            f = File.Create(fileplayer);

        bf.Serialize(f, pd);
        f.Close();
    }

    public bool LoadPlayerData(string name)
    {
        bool success = true;
        // lastPlayer is set before loading, so it changes even when loading fails.
        lastPlayer = name;
        string playerData = Path.Combine(dataPath, name + ".sav");

        FileStream f;
        GameData gd = new GameData();

        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();

        if (File.Exists(playerData))
        {
            
            f = File.OpenRead(playerData);
            print("Trying to read file " + playerData);
            // When a save cannot be read, the file is overwritten with defaults, the error window
            // is shown, and false is returned. The defaults in gd are still applied below.
            try
            {
                gd = (GameData)bf.Deserialize(f);
            }
            catch (System.Exception)
            {
                f.Close();
                f = File.OpenWrite(playerData);
                gd = new GameData();

                bf = new BinaryFormatter();

                bf.Serialize(f, gd);
                ShowFileErrorWindow();
                success = false;
            }

        }
        else
        {
            // A missing save file is created with defaults and also counts as a failure.
            f = File.Create(playerData);
            bf.Serialize(f, gd);
            ShowFileErrorWindow();
            success = false;
        }

        // Copies every saved field into the properties, then pushes the audio settings to the BGM
        // player and the SFX controls. The fullscreen option is not part of this copy.
        sfx = gd.sfx;
        music = gd.music;
        tutorial = gd.tutorial;
        sfxVolume = gd.sfxVolume;
        musicVolume = gd.musicVolume;

        chapterIndex = gd.chapter;
        stageIndex = gd.stage;
        relaxed = gd.relaxed;
        elements = gd.elements;
        openingMovie = gd.openingMovie;
        endingMovie = gd.endingMovie;
        gameFinished = gd.gameFinished;
        chapterVoice = gd.chapterVoice;
        relaxedSaved = gd.relaxedSaved;
        score = gd.score;
        upgrade = gd.upgrade;
        unlockedChip = gd.unlockedChips;
        displayedHint = gd.displayedHint;
        lastUpgrade = gd.lastUpgrade;
        lastBG = gd.lastBG;

        ChangeBGMMute();
        ChangeBGMVolume();
        ChangeSFXMute();
        ChangeSFXVolume();

        f.Close();
        // Rewrites player.dat so that the newly loaded name is recorded as lastPlayer.
        UpdatePlayerData();
        return success;
    }

    void ShowFileErrorWindow()
    {
        // Looks up the scene object named "ConfirmProfileError" and does nothing if it or its
        // ConfirmControl is absent.
        GameObject confirmProf = GameObject.Find("ConfirmProfileError");
        
        if (confirmProf)
        {
            ConfirmControl confirmControl = confirmProf.GetComponent<ConfirmControl>();
            if (confirmControl)
            {
                confirmControl.ShowWindow();
            }
        }
    }

    public void SaveCurrentPlayerData()
    {
        SavePlayerData(lastPlayer);
    }

    /// <summary>
    /// Writes the current properties to &lt;name&gt;.sav, field for field the reverse of
    /// LoadPlayerData.
    /// </summary>
    public void SavePlayerData(string name)
    {
        string playerData = Path.Combine(dataPath, name + ".sav");

        FileStream f;
        GameData gd = new GameData();

        BinaryFormatter bf = new BinaryFormatter();
        if (File.Exists(playerData))
            f = File.OpenWrite(playerData);
        else
            f = File.Create(playerData);

 
        gd.sfx =  sfx;
        gd.music = music;
        gd.tutorial = tutorial;
        gd.sfxVolume = sfxVolume;
        gd.musicVolume = musicVolume;

        gd.chapter = chapterIndex;
        gd.stage = stageIndex;
        gd.relaxed = relaxed;
        gd.elements = elements;
        gd.openingMovie = openingMovie;
        gd.endingMovie = endingMovie;
        gd.gameFinished = gameFinished;
        gd.chapterVoice = chapterVoice;
        gd.relaxedSaved = relaxedSaved;
        gd.score = score;
        gd.upgrade = upgrade;
        gd.unlockedChips = unlockedChip;
        gd.displayedHint = displayedHint;
        gd.lastUpgrade = lastUpgrade;
        gd.lastBG = lastBG;

        bf.Serialize(f, gd);
        f.Close();
    }

    public AudioClip GetRandomGameplayBGM()
    {
        AudioClip result;
        // Picks a clip index at random, rerolling while it equals the previous pick. With a single
        // clip the reroll is skipped and index 0 is returned.
        int newBGMIndex = UnityEngine.Random.Range(0, availableGameplayAudio.Count);
        while (newBGMIndex == lastgameplayBGMIndex && availableGameplayAudio.Count > 1)
        {
            newBGMIndex = UnityEngine.Random.Range(0, availableGameplayAudio.Count);
        }
        lastgameplayBGMIndex = newBGMIndex;
            
        result = availableGameplayAudio[newBGMIndex];
        return result;
    }
    AudioSource globalBGMPlayer;
    BGMControl globalBGMControl;

    public void PlayBGM(AudioClip audio, bool loop = true)
    {
        // Playback restarts only when the clip changes, so asking for the clip already playing
        // lets it continue without a restart.
        if (globalBGMPlayer.clip != audio)
        {
            globalBGMPlayer.clip = audio;
            globalBGMPlayer.loop = loop;
            globalBGMPlayer.Play();
        }
 
    }
    
    public bool hasEligibleUpgrade()
    {
        return hasEligibleUpgrade(elements);
    }

    /// <summary>
    /// Checks only the current chapter's rows: with upgradeCount 4 and chapterIndex 2, rows 4 to 7
    /// map to upgrade slots 0 to 3. Bought slots are skipped. Returns true for the first upgrade
    /// whose every cost value j is met by checkedElements[j].
    /// </summary>
    public bool hasEligibleUpgrade(float[] checkedElements)
    {

        int chapterUpgradeCostIdx = (chapterIndex - 1) * upgradeCount;
        int end = chapterUpgradeCostIdx + upgradeCount;

        for (int i = chapterUpgradeCostIdx; i < end;i++)
        {
            List<float> currentUpgradeCost = upgradeCosts[i];
            bool hasMetRequirement = true;
            if (upgrade[i - chapterUpgradeCostIdx] == true)
            {
                continue;
            }
            for (int j = 0;j< currentUpgradeCost.Count;j++)
            {
                if (checkedElements[j] < currentUpgradeCost[j])
                {
                    hasMetRequirement =  false;
                }
            }
            if (hasMetRequirement)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when no slot is false, including when the array is empty.
    /// </summary>
    public bool IsAllUpgradeFinished()
    {
        for(int i = 0;i< upgrade.Length; i++)
        {
            if (upgrade[i] == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsHintDisplayed(int id)
    {
        return displayedHint.Contains(id);
    }

    public void AddDisplayedHint(int id)
    {
        // The list is kept sorted after each addition.
        displayedHint.Add(id);
        displayedHint.Sort();
    }

    void Update()
    {
    }
}
