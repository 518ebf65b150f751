/*
 * A serializable container for the profile list saved in player.dat: every player's name and the
 * name of the player loaded last. A new one holds no players and an empty last name.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData {

	public List<string> playerList = new List<string>();
	public string lastPlayer = string.Empty;
}
