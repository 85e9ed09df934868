/*
 * Holds one ship's level, experience, health and upgrade counters, and derives its bullet stats
 * from them. ChanegGunType takes the gun's bullet settings and snapshots them into
 * bulletObjNoUpgrade. SetNewGunValuesWithUpgrades then rebuilds bulletObj, max health and
 * regeneration from that snapshot and the six counters, so it must follow a gun change that should
 * keep upgrades, as in UpgradeGunType. AddExp levels up through CalculateLevel, which turns
 * crossed gun thresholds into GUI panels for the local player in game or random upgrades
 * otherwise.
 */
using UnityEngine;

public class PlayerStatics {

	public int totalExp = 0;
	public GunTypes gunType;
	public int level;
	/// <summary>
	/// Levels already spent on upgrades. It starts at 1 to match level 1, so level minus this is
	/// the unspent count.
	/// </summary>
	public int usedUpGradeCount;

	public int upMoveSpeedCount ;
	public int upBulletSpeedCount;
	public int upFireTimeCount;
	public int upDamageCount;
	public int upHealthGainCount;
	public int upMaxHealthCount;

	public float live,maxLive;
	private float healthGain;
	public BulletObj bulletObj = new BulletObj();
	public BulletObj bulletObjNoUpgrade = new BulletObj();

	/// <summary>
	/// Per-upgrade fractions are 5% move speed, 3% bullet speed, 5% shorter fire time and 7.5%
	/// damage, plus health-gain steps of 0.0175.
	/// </summary>
	private float upMoveSpeedValue = 0.05f;
	private float upBulletSpeedValue = 0.03f;
	private float upFireTimeValue = 0.05f;
	private float upDamagaValue = 0.075f;
	private int startLive = 85;
	public float upMaxLiveValue = 5f;
	private float startHealtGain = 0.1f;
	private float upHelathGainValue = 0.0175f;

	public PlayerStatics(){	
		ResetPlayerStats ();
		ChanegGunType (GunTypes.defaultGun);
		
	}
	public void AddExp(int exp){
		totalExp += exp;
		CalculateLevel ();
	}

	public void HealthGain(float deltaTime){
		if (live < maxLive) {
			// Regenerates healthGain × 7 per second of frame time, capped at maxLive; the starting
			// 0.1 gives 0.7 health per second.
			live = Mathf.Min(live + healthGain * Time.deltaTime * 7, maxLive);
		}
	}

	public void ResetPlayerStats(){	
		// Clears stats but not the gun; both shown callers follow with ChanegGunType.
		upMoveSpeedCount = upBulletSpeedCount = upFireTimeCount = upDamageCount  = upHealthGainCount = upMaxHealthCount = 0;
		live = maxLive = startLive;
		healthGain = startHealtGain;
		totalExp = 0;
		level = 1;
		usedUpGradeCount = 1;
	}

	public void UpgradeGunType(GunTypes newGunType){
		ChanegGunType (newGunType);
		SetNewGunValuesWithUpgrades ();
	}

	public void ChanegGunType(GunTypes newGunType){
		gunType = newGunType;
		switch (newGunType) {
		case GunTypes.defaultGun:
			bulletObj = Items.BulletOfDefaultGun;
			break;
		case GunTypes.largeFrontGun:
			bulletObj = Items.BulletOfLargeFrontGun;
			break;
		case GunTypes.longThinGun:
			bulletObj = Items.BulletOflongThinGun;
			break;
		case GunTypes.cifteGr1:		//Çifte
			bulletObj = Items.BulletOfcifteGr1;
			break;
		case GunTypes.twoTileGun:		//İki tek
			bulletObj = Items.BulletOfTwoTileGun;
			break;
		case GunTypes.tripleEqualAngle:		//Eşit açı
			bulletObj = Items.BulletOfTripleEqualAngle;
			break;
		case GunTypes.tripleOneSide:		//Tek sağlı orta ve sol
			bulletObj = Items.BulletOfTripleOneSide;
			break;
		case GunTypes.tripleTwoOne:		//İkili tek
			bulletObj = Items.BulletOfTripleTwoOne;
			break;
		case GunTypes.fourthreeOne:		//4 ü 3 orta bir tek 
			bulletObj = Items.BulletOfFourthreeOne;
			break;
		case GunTypes.fourTileGun:		//4 tek
			bulletObj = Items.BulletOfFourTileGun;
			break;
		case GunTypes.fourTwoTwo:		//4 ikili
			bulletObj = Items.BulletOfFourTwoTwo;
			break;
		case GunTypes.five2same3equal:		//2 ış 3 e
			bulletObj = Items.BulletOfFive2same3equal;
			break;
		case GunTypes.five3same2same:		//3 ün 2 si aynı
			bulletObj = Items.BulletOfFive3same2same;
			break;
		case GunTypes.five3fan2fan:		//3 ün  2 si yayvan
			bulletObj = Items.BulletOfFive3fan2fan;
			break;
		case GunTypes.five4fun1:		//4 ü normal 1 i ön
			bulletObj = Items.BulletOfFive4fun1;
			break;
		case GunTypes.sixThreeEqual:		//3 ü equal
			bulletObj = Items.BulletOfSixThreeEqual;
			break;
		case GunTypes.six4same2same:		//4 aynı 2 si aynı
			bulletObj = Items.BulletOfSix4same2same;
			break;
		case GunTypes.six5fan1:		//5 fan 1 i ön
			bulletObj = Items.BulletOfSix5fan1;
			break;
		case GunTypes.six4fan2fan:		//4 yayvan 2 si yayvan
			bulletObj = Items.BulletOfSix4fan2fan;
			break;
		// Unknown types leave bulletObj unchanged but still snapshot it.
		default:
			break;
		}

		// Snapshots the base values so upgrades scale from the unmodified gun rather than
		// compounding.
		SaveDefaultValues ();
	}

	private void SaveDefaultValues(){
		bulletObjNoUpgrade.bulletSize = bulletObj.bulletSize;
		bulletObjNoUpgrade.damage = bulletObj.damage;
		bulletObjNoUpgrade.fireTime = bulletObj.fireTime;
		bulletObjNoUpgrade.liveTime = bulletObj.liveTime;
		bulletObjNoUpgrade.moveSpeed = bulletObj.moveSpeed;
		bulletObjNoUpgrade.moveVector = bulletObj.moveVector;
		bulletObjNoUpgrade.speed = bulletObj.speed;
	}

	public void SetNewGunValuesWithUpgrades(){
	
		// Each stat is base × (1 + count × step); 10 fire-time upgrades give 1 - 10 × 0.05, half
		// the base delay.
		bulletObj.moveSpeed = bulletObjNoUpgrade.moveSpeed * (upMoveSpeedCount * upMoveSpeedValue + 1);
		bulletObj.speed = bulletObjNoUpgrade.speed * (upBulletSpeedCount * upBulletSpeedValue + 1);
		bulletObj.damage = bulletObjNoUpgrade.damage * (upDamageCount * upDamagaValue + 1);
		bulletObj.fireTime = bulletObjNoUpgrade.fireTime * (1 - upFireTimeCount * upFireTimeValue);
	
		// At full health, max and current rise together; otherwise the health fraction is kept.
		// Two max-health upgrades give 85 + (5 + 0.7) × 2 = 96.4, so 40 of 85 becomes about 45.4.
		if (live >= maxLive) {
			live = maxLive = startLive +(upMaxLiveValue + upMaxHealthCount * 0.35f) * upMaxHealthCount;
		} else {
			float percentOfCanl = live / maxLive;
			maxLive = startLive +(upMaxLiveValue + upMaxHealthCount * 0.35f) * upMaxHealthCount;
			live = percentOfCanl * maxLive;
		}

		healthGain = startHealtGain + upHelathGainValue * upHealthGainCount;
	}

	public void RandomUpgrade(){
		// Random spending stops at 60; the loop runs from usedUpGradeCount to min(level, 60).
		if (level <= usedUpGradeCount || usedUpGradeCount  >= 60)
			return;

		int random = 0;
		for (int i = usedUpGradeCount; i <  (level <= 60 ? level : 60); i++) {
			random = UnityEngine.Random.Range (0, 6);
			switch (random) {
			case 0:
				if (upMoveSpeedCount >= 10) {
					// A stat already at 10 is redrawn without using up the slot.
					i--;
					continue;
				}
				upMoveSpeedCount++;
				break;
			case 1:
				if (upBulletSpeedCount >= 10) {
					i--;
					continue;
				}
				upBulletSpeedCount++;
				break;
			case 2:
				if (upFireTimeCount >= 10) {
					i--;
					continue;
				}
				upFireTimeCount++;
				break;
			case 3:
				if (upDamageCount >= 10) {
					i--;
					continue;
				}
				upDamageCount ++;
				break;
			case 4:
				if (upHealthGainCount >= 10) {
					i--;
					continue;
				}
				upHealthGainCount++;
				break;
			case 5:
				if (upMaxHealthCount >= 10) {
					i--;
					continue;
				}
				upMaxHealthCount ++;
				break;
			default:
				break;
			}
			usedUpGradeCount++;
		}
		SetNewGunValuesWithUpgrades ();	// for limited upgrade
	}


	public void Upgrade(int upgradeType){
		// Spends one point on the chosen stat, with no per-stat cap, and only while unspent points
		// remain.
		if (level <= usedUpGradeCount)
			return;

		switch (upgradeType) {
		case 0:
			upMoveSpeedCount++;
			break;
		case 1:
			upBulletSpeedCount++;
			break;
		case 2:
			upFireTimeCount ++;
			break;
		case 3:
			upDamageCount ++;
			break;
		case 4:
			upHealthGainCount ++;
			break;
		case 5:
			upMaxHealthCount ++;
			break;
		default:
			break;
		}

		usedUpGradeCount++;
		SetNewGunValuesWithUpgrades ();	// for limited upgrade
	}

	private void RandomGunUpgrade(int tileCount){
		switch (tileCount) {
		case 2:
			// Integer Random.Range excludes its upper bound, so the tile counts map to enum values
			// 1 to 4, 5 to 7, 8 to 10, 11 to 14 and 15 to 18.
			UpgradeGunType ((GunTypes)UnityEngine.Random.Range (1, 5));
			break;
		case 3:
			UpgradeGunType ((GunTypes)UnityEngine.Random.Range (5, 8));
			break;
		case 4:
			UpgradeGunType ((GunTypes)UnityEngine.Random.Range (8, 11));
			break;
		case 5:
			UpgradeGunType ((GunTypes)UnityEngine.Random.Range (11, 15));
			break;
		case 6:
			UpgradeGunType ((GunTypes)UnityEngine.Random.Range (15, 19));
			break;
		default:
			
			break;
		}
	}

	private void CalculateLevel(){		
		// Stops levelling once level exceeds the number of limits.
		if (GameManager.instance.levelLimits.Count < level)
			return;

		int totalExpToNextLevel = 0;
		// Cumulative experience needed to leave the current level, reusing the last limit past the
		// list's end.
		for (int i = 0; i < level; i++) {

			if (i < GameManager.instance.levelLimits.Count)
				totalExpToNextLevel += GameManager.instance.levelLimits [i];
			else
				totalExpToNextLevel += GameManager.instance.levelLimits [GameManager.instance.levelLimits.Count -1];

		}

		if (totalExp >= totalExpToNextLevel) {
			int oldLevel = level;
			level++;
			if (level - 1 < GameManager.instance.levelLimits.Count) {
				// Keeps climbing while the next cumulative threshold is met. With limits 10, 20,
				// 30, 35 experience at level 1 reaches level 2 at 10 and 3 at 30, then stops short
				// of 60.
				while (level - 1 < GameManager.instance.levelLimits.Count &&  totalExp >= GameManager.instance.levelLimits [level - 1] + totalExpToNextLevel) {
					totalExpToNextLevel += GameManager.instance.levelLimits [level  - 1  ];
					level++;
				}
			}
			// Both levels are passed so a multi-level jump still notices a crossed gun threshold.
			CheckGunUpgrade(oldLevel,level);
		}
	}

	

	private void CheckGunUpgrade(int oldLevel, int newLevel){

		// Only the first threshold crossed, checked from 2 to 6 tiles, is acted on per level-up.
		// The local player in game gets a choice panel; other stats get a random gun and random
		// stat upgrades.
		if (GameManager.instance.gameState == GameState.InGame && GameManager.instance.myPlayer.myStats == this) {
			if (oldLevel < Items.LevelToUpgrede2tile && newLevel >= Items.LevelToUpgrede2tile) {
				GuiControl.instance.SetUpGuns2Panel (true);
			} else if (oldLevel < Items.LevelToUpgrede3tile && newLevel >= Items.LevelToUpgrede3tile) {
				GuiControl.instance.SetUpGuns3Panel (true);
			} else if (oldLevel < Items.LevelToUpgrede4tile && newLevel >= Items.LevelToUpgrede4tile) {	
				GuiControl.instance.SetUpGuns4Panel (true);
			} else if (oldLevel < Items.LevelToUpgrede5tile && newLevel >= Items.LevelToUpgrede5tile) {		
				GuiControl.instance.SetUpGuns5Panel (true);
			} else if (oldLevel < Items.LevelToUpgrede6tile && newLevel >= Items.LevelToUpgrede6tile) {		
				GuiControl.instance.SetUpGuns6Panel (true);
			}
		} else {
			if (oldLevel < Items.LevelToUpgrede2tile && newLevel >= Items.LevelToUpgrede2tile) {
				RandomGunUpgrade (2);
			
			} else if (oldLevel < Items.LevelToUpgrede3tile && newLevel >= Items.LevelToUpgrede3tile) {
			
				RandomGunUpgrade (3);
			} else if (oldLevel < Items.LevelToUpgrede4tile && newLevel >= Items.LevelToUpgrede4tile) {	
				
				RandomGunUpgrade (4);
			} else if (oldLevel < Items.LevelToUpgrede5tile && newLevel >= Items.LevelToUpgrede5tile) {		
				
				RandomGunUpgrade (5);
			} else if (oldLevel < Items.LevelToUpgrede6tile && newLevel >= Items.LevelToUpgrede6tile) {		
				
				RandomGunUpgrade (6);
			}
			RandomUpgrade ();
		}
	}


}
