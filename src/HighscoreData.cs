/*
 * Parallel lists: playerName[i] pairs with playerScore[i].
 */
using System.Collections.Generic;

[System.Serializable]
public class HighscoreData
{
    public List<string> playerName = new List<string>();
    public List<float> playerScore = new List<float>();
}
