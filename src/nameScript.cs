using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits beside GameManager and names the computer tanks from its list.
/// </summary>
public class nameScript : MonoBehaviour {

	public List<string> names = new List<string> {
		"Tiger", "Panzer", "Rhino", "Viper", "Falcon", "Cobra", "Titan", "Blaze", "Storm", "Ghost",
		"Hunter", "Raven", "Bolt", "Fury", "Havoc", "Nova", "Orion", "Rogue", "Sabre", "Wolf",
		"Ace", "Bravo", "Comet", "Drake", "Echo", "Flint", "Golem", "Hawk", "Iron", "Jaguar",
		"Kraken", "Lynx", "Mamba", "Nomad", "Onyx", "Puma", "Quake", "Rex", "Shadow", "Tank"
	};

	/// <summary>
	/// Unless canRepeat is set, a name already worn by a tank is drawn again, at most as many
	/// times as the list is long.
	/// </summary>
	public string getRandomName (bool canRepeat) {
		string name = names [Random.Range (0, names.Count)];
		for (int i = 0; !canRepeat && i < names.Count && IsWorn (name); i++) {
			name = names [Random.Range (0, names.Count)];
		}
		return name;
	}

	private bool IsWorn (string name) {
		List<Player> players = GameManager.instance.allPlayers;
		for (int i = 0; i < players.Count; i++) {
			if (players [i].Name == name)
				return true;
		}
		return false;
	}
}
