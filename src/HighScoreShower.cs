/*
 * Fills a list of text rows with ranked highscore lines from GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class HighScoreShower : MonoBehaviour {
    public Transform displayer;
    GameManager gameManager;
    // Use this for initialization
    void Start()
    {
        InitVars();
    }

    void InitVars()
    {
        gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
    }

    public void UpdateScores()
    {
        List<string> strScores = gameManager.LoadHighscores();
        for (int i = 0; i < strScores.Count; i++)
        {
            string strToShow = (i + 1).ToString() + ". ";
            strToShow += strScores[i];
            // Entry i goes to child i of displayer, so displayer needs at least as many child Text
            // objects as there are highscore entries.
            Text curText = displayer.GetChild(i).GetComponent<Text>();
            curText.text = strToShow;
        }
    }


    // Update is called once per frame
    void Update () {
	
	}
}
