/*
 * Central store of game constants and saved settings. Properties backed by PlayerPrefs keep the
 * no-ads flag, last level, player name, leaderboard flag and high score across sessions. All other
 * properties return fixed values. Each read of a bullet or enemy preset builds a new object, so a
 * caller can change its copy without affecting later reads.
 */
using UnityEngine;

public class Items {
	public Items()
	{
	}



	public static bool IsNoAds
	{
		get{
			// Any stored value other than 0 counts as true. A missing key reads as 0, so the flag
			// starts false.
			if (PlayerPrefs.GetInt ("isnoads") == 0) {
				return false;
			} else
				return true;
		}
		set{
			PlayerPrefs.SetInt ("isnoads", (value)? 1 : 0);
		}
	}

	public static int LastLevel {
		get{
			// Reads 0 until a value has been saved.
			return PlayerPrefs.GetInt ("lastLevel", 0);
		}
		set{
			PlayerPrefs.SetInt ("lastLevel", value);
		}
	}

	#region guns

	public static BulletObj BulletOfDefaultGun
	{
		get{
			// Arguments follow BulletObj's constructor order: speed, damage, liveTime, moveVector,
			// fireTime, bulletSize, moveSpeed.
			return new BulletObj (2.85f,9.31f,2.2f,Vector3.zero,.65f,1f,2.2f) ;
		}
	}

	public static BulletObj BulletOfLargeFrontGun
	{
		get{
			// The four presets after the default one all use 2.07 as their last argument, against
			// 2.2 for the default.
			return new BulletObj (2.65f,10f,2.4f,Vector3.zero,.35f,1.3f,2.07f) ;
		}
	}

	public static BulletObj BulletOfTwoTileGun
	{
		get{
			return new BulletObj (3.1f,7.5f,2.7f,Vector3.zero,.5f,1.05f,2.07f) ;
		}
	}

	public static BulletObj BulletOfcifteGr1
	{
		get{
			return new BulletObj (2.95f,6f,2.7f,Vector3.zero,.6f,1f,2.07f) ;
		}
	}

	public static BulletObj BulletOflongThinGun
	{
		get{
			return new BulletObj (3.6f,18,3f,Vector3.zero,.7f,1.1f,2.07f) ;
		}
	}

	// Level 3 arms

	public static BulletObj BulletOfTripleOneSide
	{
		get{
			// Every level 3 preset uses 1.95 as its last argument. Every preset from level 4 to 6
			// uses 1.83.
			return new BulletObj (2.95f,8f,2.6f,Vector3.zero,.6f,1f,1.95f) ;
		}
	}

	public static BulletObj BulletOfTripleEqualAngle
	{
		get{
			return new BulletObj (2.65f,7f,2.3f,Vector3.zero,.35f,1.3f,1.95f) ;
		}
	}

	public static BulletObj BulletOfTripleTwoOne
	{
		get{
			return new BulletObj (2.85f,9f,2.4f,Vector3.zero,.5f,1.1f,1.95f) ;
		}
	}

	// Level 4 arms

	public static BulletObj BulletOfFourTileGun
	{
		get{
			return new BulletObj (2.65f,7,2.2f,Vector3.zero,.35f,1.3f,1.83f) ;
		}
	}

	public static BulletObj BulletOfFourTwoTwo
	{
		get{
			return new BulletObj (2.85f,9f,2.3f,Vector3.zero,.5f,1.1f,1.83f) ;
		}
	}

	public static BulletObj BulletOfFourthreeOne
	{
		get{
			return new BulletObj (2.95f,8f,2.5f,Vector3.zero,.6f,1f,1.83f) ;
		}
	}

	// Level 5 arms

	public static BulletObj BulletOfFive2same3equal
	{
		get{
			return new BulletObj (2.65f,7.5f,2f,Vector3.zero,.35f,1.3f,1.83f) ;
		}
	}

	public static BulletObj BulletOfFive3same2same
	{
		get{
			return new BulletObj (2.85f,9.5f,2.1f,Vector3.zero,.5f,1.1f,1.83f) ;
		}
	}

	public static BulletObj BulletOfFive3fan2fan
	{
		get{
			return new BulletObj (2.95f,8.5f,2.3f,Vector3.zero,.55f,1f,1.83f) ;
		}
	}

	public static BulletObj BulletOfFive4fun1
	{
		get{
			// Identical to BulletOfFive3fan2fan except for fireTime, 0.6 here against 0.55. The
			// level 6 pair Six5fan1 and Six4fan2fan differs the same way.
			return new BulletObj (2.95f,8.5f,2.3f,Vector3.zero,.6f,1f,1.83f) ;
		}
	}

	// Level 6 arms

	public static BulletObj BulletOfSixThreeEqual
	{
		get{
			return new BulletObj (2.65f,8f,1.9f,Vector3.zero,.35f,1.3f,1.83f) ;
		}
	}

	public static BulletObj BulletOfSix4same2same
	{
		get{
			return new BulletObj (2.85f,10f,2f,Vector3.zero,.5f,1.1f,1.83f) ;
		}
	}

	public static BulletObj BulletOfSix5fan1
	{
		get{
			return new BulletObj (2.95f,9f,2.2f,Vector3.zero,.6f,1f,1.83f) ;
		}
	}

	public static BulletObj BulletOfSix4fan2fan
	{
		get{
			return new BulletObj (2.95f,9f,2.2f,Vector3.zero,.55f,1f,1.83f) ;
		}
	}

	#endregion

	#region enemies

	public static StaticEnemyObj SeTriange
	{
		get{
			// Arguments are live, reScore and reHealth. Every enemy preset passes 0 for reHealth.
			return new StaticEnemyObj(30,45,0);
		}
	}

	public static StaticEnemyObj SeSquare
	{
		get{
			return new StaticEnemyObj(10,10,0);
		}
	}

	public static StaticEnemyObj SePentagon
	{
		get{
			return new StaticEnemyObj(45,80,0);
		}
	}

	public static StaticEnemyObj SeHexagon
	{
		get{
			return new StaticEnemyObj(70,140,0);
		}
	}

	/// <summary>
	/// These values are separate constants, not taken from the presets' live values. The triangle
	/// has 30 there and 23 here, so changing one leaves the other as it is.
	/// </summary>
	public static int TriangeMaxHeath
	{
		get{
			return 23;
		}
	}

	public static int SquareMaxHeath
	{
		get{
			return 9;
		}
	}

	public static int PentagonMaxHeath
	{
		get{
			return 35;
		}
	}

	public static int HexagonMaxHeath
	{
		get{
			return 65;
		}
	}

	/// <summary>
	/// These match the presets' reScore except for the pentagon, 75 here against 80 there.
	/// </summary>
	public static int TriangeExp
	{
		get{
			return 45;
		}
	}

	public static int SquareExp
	{
		get{
			return 10;
		}
	}

	public static int PentagonExp
	{
		get{
			return 75;
		}
	}

	public static int HexagonExp
	{
		get{
			return 140;
		}
	}

	#endregion

	#region levels

	/// <summary>
	/// Fixed level values in ascending order: 10, 25, 45, 60, 80.
	/// </summary>
	public static int LevelToUpgrede2tile
	{
		get{
			return 10;
		}
	}

	public static int LevelToUpgrede3tile
	{
		get{
			return 25;
		}
	}

	public static int LevelToUpgrede4tile
	{
		get{
			return 45;
		}
	}

	public static int LevelToUpgrede5tile
	{
		get{
			return 60;
		}
	}

	public static int LevelToUpgrede6tile
	{
		get{
			return 80;
		}
	}

	#endregion

	#region user name and leaderboard

	public static string lastUsedName
	{
		// Falls back to a fixed default name when none has been saved.
		get{ return PlayerPrefs.GetString ("playerName", "Armor.io"); }
		set{ PlayerPrefs.SetString ("playerName", value);}
	}

	public static bool IsNewLeaderboard
	{
		get{
			// Stored inverted: 0 or a missing key means true, and setting true writes 0. The flag
			// therefore reads true until something sets it false.
			if (PlayerPrefs.GetInt ("newLeaderboard", 0) == 0) {
				return true;
			} else
				return false;
		}
		set{ PlayerPrefs.SetInt ("newLeaderboard", (value) ? 0 : 1); }
	}

	public static int HighScore
	{
		// Reads 0 until a score has been saved. The setter writes any value unchecked.
		get{ return PlayerPrefs.GetInt ("highScore", 0); }
		set{ PlayerPrefs.SetInt ("highScore", value); }
	}

	#endregion


}
