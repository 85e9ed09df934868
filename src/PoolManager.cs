/*
 * Keeps every shape and bullet in a 50 by 50 grid of one-unit cells and runs all collisions
 * through it, so each check only scans the 3 by 3 cells around an object. Start fills the grid
 * with randomly placed shapes and must run before the other methods, since they all index map.
 * SpawnBullet files each new bullet both in its cell and in the bullets list, and UpdateBullets
 * relies on that pairing: it moves bullets between cells, resolves their hits on shapes and on
 * each other, and removes spent ones from both. Killed shapes go back through RecycleObj, which
 * respawns them off-camera with full health.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static PoolManager instance;

	/// <summary>
	/// How many shapes of each type Start scatters over the grid.
	/// </summary>
	public int triangleCount;
	public int squareCount;
	public int hexagonCount;

	/// <summary>
	/// Row-major grid of 2500 cells, indexed y * 50 + x from the truncated position; each list
	/// holds the shapes and bullets filed in that cell.
	/// </summary>
	public List<StaticEnemy>[] map;
	/// <summary>
	/// Every live bullet, each also filed in a map cell; UpdateBullets walks this list and removes
	/// a bullet from both places when it is spent.
	/// </summary>
	private List<StaticEnemy> bullets; 

	public PoolManager ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
		instance = this;

		map = new List<StaticEnemy>[50 * 50];
		bullets = new List<StaticEnemy> ();

		for (int i = 0; i < 50 * 50; i++) {
            map [i] = new List<StaticEnemy> ();
		}

		for (int u = 0; u < triangleCount; u++) {
			StaticEnemy shape = new StaticEnemy ();
			// The 0.5 to 49.5 range keeps the truncated coordinates within 0 to 49, so the cell
			// index is valid without clamping; for example x 3.4 and y 12.9 land in cell 12 * 50 +
			// 3 = 603.
			shape.x = UnityEngine.Random.Range (0.5f, 49.5f);
			shape.y = UnityEngine.Random.Range (0.5f, 49.5f);

			float angle = UnityEngine.Random.Range (0, 360);

			shape.moveVector.x = Mathf.Cos (angle);
			shape.moveVector.y = Mathf.Sin (angle);

			shape.health = 30f;

			shape.type = StaticEnemyType.Triangle;

			map [((int)shape.y * 50) + (int)shape.x].Add (shape);
		}

		for (int u = 0; u < squareCount; u++) {
			StaticEnemy shape = new StaticEnemy ();
			shape.x = UnityEngine.Random.Range (0.5f, 49.5f);
			shape.y = UnityEngine.Random.Range (0.5f, 49.5f);

			float angle = UnityEngine.Random.Range (0, 360);

			shape.moveVector.x = Mathf.Cos (angle);
			shape.moveVector.y = Mathf.Sin (angle);

			shape.health = 10f;

			shape.type = StaticEnemyType.Square;

			map [((int)shape.y * 50) + (int)shape.x].Add (shape);
		}

		for (int u = 0; u < hexagonCount; u++) {
			StaticEnemy shape = new StaticEnemy ();
			shape.x = UnityEngine.Random.Range (0.5f, 49.5f);
			shape.y = UnityEngine.Random.Range (0.5f, 49.5f);

			float angle = UnityEngine.Random.Range (0, 360);

			shape.moveVector.x = Mathf.Cos (angle);
			shape.moveVector.y = Mathf.Sin (angle);

			shape.health = 70f;

			shape.type = StaticEnemyType.Hexagon;

			map [((int)shape.y * 50) + (int)shape.x].Add (shape);
		}
	}

	/// <summary>
	/// Adds the cell lists themselves (not copies of them) for the position's cell and its
	/// neighbours to nearbys: nine lists inside the grid, six on an edge, four in a corner. nearbys
	/// is not cleared first.
	/// </summary>
	public void GetNearbyObjects (Vector2 position, List<List<StaticEnemy>> nearbys)
	{
		int _x = (int)position.x;
		int _y = (int)position.y;

		// Clamping drops neighbours past the border; for position (0.3, 0.7) the range is x 0..1
		// and y 0..1.
		int minX = Mathf.Clamp (_x - 1, 0, 49);
		int maxX = Mathf.Clamp (_x + 1, 0, 49);
		int minY = Mathf.Clamp (_y - 1, 0, 49);
		int maxY = Mathf.Clamp (_y + 1, 0, 49);

		for (int x = minX; x <= maxX; x++) {
			for (int y = minY; y <= maxY; y++) {
				nearbys.Add (map [y * 50 + x]);
			}
		}
	}

	public void UpdateBullets ()
	{
		for (int i = 0; i < bullets.Count; i++) {
			StaticEnemy bullet = bullets [i];

			// The cell is read before the move so the bullet can be taken out of the list it is
			// filed in.
			int oldX = (int)bullet.x;
			int oldY = (int)bullet.y;

			bullet.UpdateBullet ();

			int newX = (int)bullet.x;
			int newY = (int)bullet.y;

			// The test uses truncated values, and the cast truncates toward zero, so a bullet at x
			// -0.5 gives 0 and lives on; it is spent only once a coordinate truncates to -1 or
			// below, or to 51 or above.
			if (newX <= -1 || newX >= 51 || newY <= -1 || newY >= 51) {
				bullet.bulletLifeTime = 0;
			}

			// Clamping keeps a bullet just outside the grid filed in an edge cell, matching the
			// clamped cell SpawnBullet used.
			newX = Mathf.Clamp (newX, 0, 49);
			newY = Mathf.Clamp (newY, 0, 49);

			oldX = Mathf.Clamp (oldX, 0, 49);
			oldY = Mathf.Clamp (oldY, 0, 49);

			// Only a cell change needs re-filing; Remove on the clamped old cell finds the bullet
			// because it was filed there under the same clamping.
			if (oldX != newX || oldY != newY) {
				map [oldY * 50 + oldX].Remove (bullet);
				map [newY * 50 + newX].Add (bullet);
			}

			int minX = Mathf.Clamp (newX - 1, 0, 49);
			int maxX = Mathf.Clamp (newX + 1, 0, 49);
			int minY = Mathf.Clamp (newY - 1, 0, 49);
			int maxY = Mathf.Clamp (newY + 1, 0, 49);

			for (int x = minX; x <= maxX; x++) {
				for (int y = minY; y <= maxY; y++) {
					List<StaticEnemy> list = map [y * 50 + x];

					for (int u = 0; u < list.Count; u++) {
						StaticEnemy item = list [u];

						if (item.type == StaticEnemyType.Triangle ||
						    item.type == StaticEnemyType.Square ||
						    item.type == StaticEnemyType.Hexagon ||
						    item.type == StaticEnemyType.Pentagon) {
							float xx = item.x - bullet.x;
							float yy = item.y - bullet.y;
							float distance = DistanceBulletToShape (item);

							// Bullets larger than 1 widen the hit radius by a quarter unit per
							// extra size; size 3 adds 0.5.
							if (bullet.player.myStats.bulletObj.bulletSize > 1.0f) {
								distance += 0.25f * (bullet.player.myStats.bulletObj.bulletSize - 1);
							}

							// Squared distances are compared to avoid a square root; a bullet spent on
							// an earlier shape this frame hits no more.
							if (bullet.bulletLifeTime > 0 && xx * xx + yy * yy < distance * distance) {
								bullet.bulletLifeTime = 0;

								item.TakeDamage (bullet.damage);

								if (item.health <= 0) {
									GiveExp (bullet.ownerID, item.type);
									RecycleObj (item);
								}
							}
						} else if (item.type == StaticEnemyType.Bullet) { //bullet and bullet collision
							if (bullet.ownerID != item.ownerID) {
								float xx = item.x - bullet.x;
								float yy = item.y - bullet.y;
								// Base radius for two bullets, widened by each bullet's size
								// bonus.
								float distance = 0.1988033f;

								if (bullet.player.myStats.bulletObj.bulletSize > 1.0f) {
									distance += 0.25f * (bullet.player.myStats.bulletObj.bulletSize - 1);
								}
								if (item.player.myStats.bulletObj.bulletSize > 1.0f) {
									distance += 0.25f * (item.player.myStats.bulletObj.bulletSize - 1);
								}

								if (xx * xx + yy * yy < distance * distance) {
									if (item.bulletLifeTime > 0 && bullet.bulletLifeTime > 0) {
										// The stronger bullet loses the weaker one's damage and
										// keeps flying: 10 against 4 leaves it 6 and spends the
										// other, and equal damage spends both. A spent item leaves
										// the grid only when this loop reaches it as the current
										// bullet.
										if (bullet.damage > item.damage) {
											bullet.damage -= item.damage;
											item.bulletLifeTime = 0;
										} else if (bullet.damage < item.damage) {
											item.damage -= bullet.damage;
											bullet.bulletLifeTime = 0;
										} else {
											bullet.bulletLifeTime = 0;
											item.bulletLifeTime = 0;
										}
									}
								}
							}
						}
					}
				}
			}

			// RemoveAt shifts later bullets down, so i is stepped back to visit the bullet now at
			// this index.
			if (bullet.bulletLifeTime <= 0.0f) {
				map [newY * 50 + newX].Remove (bullet);
				bullets.RemoveAt (i);
				i--;
			}
		}
	}

	void GiveExp (int ownerID, StaticEnemyType type)
	{
		// No experience is given when no player matches ownerID or the type has no case.
		Player player = GameManager.instance.GetPlayerWithID (ownerID);

		if (player != null) {
			switch (type) {
			case StaticEnemyType.Hexagon:
				player.EarnExp (Items.HexagonExp);
				break;
			case StaticEnemyType.Pentagon:
				player.EarnExp (Items.PentagonExp);
				break;
			case StaticEnemyType.Triangle:
				player.EarnExp (Items.TriangeExp);
				break;
			case StaticEnemyType.Square:
				player.EarnExp (Items.SquareExp);
				break;
			}
		}
	}

	/// <summary>
	/// Contact damage a shape deals to a player: that type's max health divided by 20, or 0 for any
	/// other type.
	/// </summary>
	float ShapeBodyDamage (StaticEnemy se)
	{
		if (se.type == StaticEnemyType.Triangle) {
			return Items.TriangeMaxHeath / 20;
		} else if (se.type == StaticEnemyType.Square) {
			return Items.SquareMaxHeath / 20;
		} else if (se.type == StaticEnemyType.Hexagon) {
			return Items.HexagonMaxHeath / 20;
		} else if (se.type == StaticEnemyType.Pentagon) {
			return Items.PentagonMaxHeath / 20;
		}

		return 0;
	}

	/// <summary>
	/// Hit radius of each shape type; any other type, bullets included, gets the last value.
	/// UpdatePlayerAndStaticInteraction reuses it with an extra margin.
	/// </summary>
	float DistanceBulletToShape (StaticEnemy se)
	{
		if (se.type == StaticEnemyType.Triangle) {
			return 0.3175181f;
		} else if (se.type == StaticEnemyType.Square) {
			return 0.2750311f;
		} else if (se.type == StaticEnemyType.Hexagon) {
			return 0.4357098f;
		} else if (se.type == StaticEnemyType.Pentagon) {
			return 0.3243f;
		}

		return 0.2508f;
	}

	void RecycleObj (StaticEnemy se)
	{
		// Must run while se.x and se.y still match the cell se is filed in, or the Remove misses
		// it.
		map [((int)se.y * 50) + (int)se.x].Remove (se);

		bool shouldSearch = true;
		Vector2 newPos;

        // Draws positions until one falls outside the camera rectangle, so a recycled shape
        // reappears off screen; the loop does not end until such a position is returned.
        do {
			newPos = GameManager.instance.GetUniquePosition ();

			if (newPos.x < GameManager.instance.minXForCamera || newPos.x > GameManager.instance.maxXForCamera
				|| newPos.y < GameManager.instance.minYForCamera || newPos.y > GameManager.instance.maxYForCamera) {
				shouldSearch = false;
			}
		} while (shouldSearch);
        
        se.x = newPos.x;
        se.y = newPos.y;

        map [((int)se.y * 50) + (int)se.x].Add (se);

		// Health is reset only for these three types; a shape of any other type keeps the health
		// it had.
		if (se.type == StaticEnemyType.Triangle)
			se.health = Items.TriangeMaxHeath;
		else if (se.type == StaticEnemyType.Square)
			se.health = Items.SquareMaxHeath;
		else if (se.type == StaticEnemyType.Hexagon)
			se.health = Items.HexagonMaxHeath;
	}

	public void SpawnBullet (Player player, GunTypes gun)
	{
		// A non-player shooter with no target fires nothing; a player always fires.
		if (!player.IsPlayer () && player.target == null)
			return;

		RelativeShotPoints gunPoints = GetShotPoints (gun);

		Vector2 position = player.Position;

		// One bullet per shot point; each gun's points and angles are read at the same index.
		for (int i = 0; i < gunPoints.shotPoints.Count; i++) {
			StaticEnemy bullet = new StaticEnemy (player);
			bullet.type = StaticEnemyType.Bullet;


			// The gun-relative offset is turned by the shooter's facing, so barrels stay in place
			// as it rotates.
			Vector3 temp = Rotate (gunPoints.shotPoints [i], player.ForwardAngle);
			bullet.x = position.x + temp.x;
			bullet.y = position.y + temp.y;

			// Players aim along the joystick direction, others straight at their target, each
			// turned by that barrel's own angle.
			if (player.IsPlayer ()) {
				temp = Rotate (FireJoystick.direction, gunPoints.shotAngles [i]);
				bullet.moveVector = new Vector2 (temp.x, temp.y);
			} else {
				temp = Rotate (player.target.Position - player.Position, gunPoints.shotAngles [i]);
				bullet.moveVector = new Vector2 (temp.x, temp.y);
			}

			// Normalizing first makes speed independent of how far the joystick is pushed or the
			// target is.
			bullet.moveVector.Normalize ();
			bullet.moveVector *= player.myStats.bulletObj.speed * 1.5f;
			bullet.ownerID = player.OwnerID;
			bullet.bulletLifeTime = player.myStats.bulletObj.liveTime;
			bullet.damage = player.myStats.bulletObj.damage;


			// The spawn point may lie outside the grid, so the cell is clamped the same way
			// UpdateBullets clamps it.
			int _x = Mathf.Clamp ((int)bullet.x, 0, 49);
			int _y = Mathf.Clamp ((int)bullet.y, 0, 49);
			map [_y * 50 + _x].Add (bullet);
			bullets.Add (bullet);
		}
	}

	Vector3 Rotate (Vector3 v, float degrees)
	{
		// Converts degrees to radians, since Mathf.Cos and Mathf.Sin take radians.
		return RotateRadians (v, degrees * Mathf.Deg2Rad);
	}

	Vector3 RotateRadians (Vector3 v, float radians)
	{
		var ca = Mathf.Cos (radians);
		var sa = Mathf.Sin (radians);
		// Standard counter-clockwise 2D rotation; z is dropped. Rotating (1, 0) by 90 degrees
		// gives about (0, 1).
		return new Vector3 (ca * v.x - sa * v.y, sa * v.x + ca * v.y);
	}

	RelativeShotPoints GetShotPoints (GunTypes gun)
	{
		switch (gun) {
		case GunTypes.defaultGun:
			return ShotPoints.RelativeOfDefaultGun;
		case GunTypes.largeFrontGun:
			return ShotPoints.RelativeOfLargeFrontGun;
		case GunTypes.twoTileGun:
			return ShotPoints.RelativeOfTwoTileGun;
		case GunTypes.fourTileGun:
			return ShotPoints.RelativeOfFourTileGun;
		case GunTypes.cifteGr1:
			return ShotPoints.RelativeOfcifteGr1;
		case GunTypes.longThinGun:
			return ShotPoints.RelativeOflongThinGun;
		case GunTypes.tripleOneSide:
			return ShotPoints.RelativeOfTripleOneSide;
		case GunTypes.tripleEqualAngle:
			return ShotPoints.RelativeOfTripleEqualAngle;
		case GunTypes.tripleTwoOne:
			return ShotPoints.RelativeOfTripleTwoOne;
		case GunTypes.fourTwoTwo:
			return ShotPoints.RelativeOfFourTwoTwo;
		case GunTypes.fourthreeOne:
			return ShotPoints.RelativeOfFourthreeOne;
		case GunTypes.five2same3equal:
			return ShotPoints.RelativeOfFive2same3equal;
		case GunTypes.five3same2same:
			return ShotPoints.RelativeOfFive3same2same;
		case GunTypes.five3fan2fan:
			return ShotPoints.RelativeOfFive3fan2fan;
		case GunTypes.five4fun1:
			return ShotPoints.RelativeOfFive4fun1;
		case GunTypes.sixThreeEqual:
			return ShotPoints.RelativeOfSixThreeEqual;
		case GunTypes.six4same2same:
			return ShotPoints.RelativeOfSix4same2same;
		case GunTypes.six5fan1:
			return ShotPoints.RelativeOfSix5fan1;
		case GunTypes.six4fan2fan:
			return ShotPoints.RelativeOfSix4fan2fan;
		}

		// Any gun type without a case falls back to the default gun's points.
		return ShotPoints.RelativeOfDefaultGun;
	}

	/// <summary>
	/// For each player, checks every object in the 3 by 3 cells around it: touching shapes trade
	/// damage and are pushed apart, and enemy bullets damage the player.
	/// </summary>
	public void UpdatePlayerAndStaticInteraction (List<Player> players)
	{
		
		for (int u = 0; u < players.Count; u++) {
			Player player = players [u];

			float _x = player.Position.x;
			float _y = player.Position.y;

			int minX = Mathf.Clamp ((int)_x - 1, 0, 49);
			int maxX = Mathf.Clamp ((int)_x + 1, 0, 49);
			int minY = Mathf.Clamp ((int)_y - 1, 0, 49);
			int maxY = Mathf.Clamp ((int)_y + 1, 0, 49);

			for (int x = minX; x <= maxX; x++) {
				for (int y = minY; y <= maxY; y++) {
					List<StaticEnemy> list = map [y * 50 + x];

					for (int i = 0; i < list.Count; i++) {
						StaticEnemy item = list [i];

						float xx = item.x - _x;
						float yy = item.y - _y;

						if (item.type == StaticEnemyType.Triangle ||
						    item.type == StaticEnemyType.Square ||
						    item.type == StaticEnemyType.Hexagon ||
						    item.type == StaticEnemyType.Pentagon) {
							// The added margin widens each shape's bullet radius to a player-sized
							// contact radius.
							float distance = DistanceBulletToShape (item) + 0.08457f;

							if (xx * xx + yy * yy < distance * distance) {
								item.TakeDamage (player.myStats.bulletObj.damage);
								player.TakeDamage (ShapeBodyDamage (item));

								// The push grows with the player's speed: offset (0.2, 0) at speed
								// 2 gives (0.7, 0), so the shape gains (2.1, 0) and the player
								// (-10.5, 0).
								Vector2 tempMove = new Vector2 (xx, yy) * (1.5f + player.MoveVector.magnitude);
								item.moveVector += tempMove * 3.0f;
								player.AddToMoveVector (-tempMove * 15.0f);

								if (item.health <= 0) {
									GiveExp (player.OwnerID, item.type);
									RecycleObj (item);
								}
							}
						} else if (item.type == StaticEnemyType.Bullet) {
							if (item.ownerID != player.OwnerID) {
								// Base radius for a bullet touching a player, widened by the
								// bullet's size bonus.
								float distance = 0.3081594f;

								if (item.player.myStats.bulletObj.bulletSize > 1.0f) {
									distance += 0.25f * (item.player.myStats.bulletObj.bulletSize - 1);
								}

								if (xx * xx + yy * yy < distance * distance) {
									// The hitter is recorded before the damage is applied.
									player.LastHitID = item.ownerID;
									player.TakeDamage (item.damage);

									// The shooter earns 75 experience per level of the player
									// killed; level 4 gives 300.
									if (player.myStats.live <= 0) {
										Player enemyPlayer = GameManager.instance.GetPlayerWithID (item.ownerID);
										if (enemyPlayer != null)
											enemyPlayer.EarnExp (player.myStats.level * 75);
									}

									// The bullet is only marked spent here; UpdateBullets removes
									// it from the grid and the bullets list.
									item.bulletLifeTime = 0;
								}
							}
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Takes world-space bounds and turns them into clamped cell ranges, so only shapes inside them
	/// are moved and pushed apart.
	/// </summary>
	public void UpdateStaticToStaticInteraction (float _minX, float _maxX, float _minY, float _maxY)
	{
		int minX = Mathf.Clamp ((int)_minX, 0, 49);
		int maxX = Mathf.Clamp ((int)_maxX, 0, 49);
		int minY = Mathf.Clamp ((int)_minY, 0, 49);
		int maxY = Mathf.Clamp ((int)_maxY, 0, 49);

		for (int x = minX; x <= maxX; x++) {
			for (int y = minY; y <= maxY; y++) {
				List<StaticEnemy> list = map [y * 50 + x];

				for (int i = 0; i < list.Count; i++) {
					StaticEnemy item = list [i];

					if (item.type != StaticEnemyType.Bullet) {
						// Bullets are skipped; they move in UpdateBullets.
						item.UpdateShapes ();

						// Removing from the list being iterated shifts later items down, so i is
						// stepped back to keep the next item in this cell.
						if ((int)item.x != x || (int)item.y != y) {
							list.Remove (item);
							map [(int)item.y * 50 + (int)item.x].Add (item);
							i--;
						}

						// The neighbourhood is taken from the shape's new position, after any
						// re-filing.
						int minX2 = Mathf.Clamp ((int)item.x - 1, 0, 49);
						int maxX2 = Mathf.Clamp ((int)item.x + 1, 0, 49);
						int minY2 = Mathf.Clamp ((int)item.y - 1, 0, 49);
						int maxY2 = Mathf.Clamp ((int)item.y + 1, 0, 49);

						for (int x2 = minX2; x2 <= maxX2; x2++) {
							for (int y2 = minY2; y2 <= maxY2; y2++) {
								List<StaticEnemy> list2 = map [y2 * 50 + x2];

								for (int j = 0; j < list2.Count; j++) {
									StaticEnemy staticEnemy = list2 [j];

									if (staticEnemy.type != StaticEnemyType.Bullet) {
										if (item != staticEnemy) {
											float _x = staticEnemy.x - item.x;
											float _y = staticEnemy.y - item.y;

											float distanceX = GetDistanceStaticToStatic (item.type, staticEnemy.type);

											// The threshold is compared with the squared distance,
											// so 0.2 acts as a radius of about 0.447.
											if ((_x * _x) + (_y * _y) < distanceX) {
												Vector2 v2 = new Vector2 (_x, _y);

												// Each overlapping pair is pushed apart by their
												// offset, item one way and the other shape the
												// opposite way; a pair is visited from both sides
												// when both lie in range.
												item.moveVector -= v2;
												staticEnemy.moveVector += v2;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Every path returns 0.2, so all pairs of shape types share one squared threshold.
	/// </summary>
	float GetDistanceStaticToStatic (StaticEnemyType type1, StaticEnemyType type2)
	{
		if (type1 == type2) {
			if (type1 == StaticEnemyType.Triangle) {
				return 0.2f;
			} else if (type1 == StaticEnemyType.Square) {
				return 0.2f;
			} else if (type1 == StaticEnemyType.Hexagon) {
				return 0.2f;
			}
		} else {
			if ((type1 == StaticEnemyType.Hexagon || type1 == StaticEnemyType.Square)
			    && (type2 == StaticEnemyType.Hexagon || type2 == StaticEnemyType.Square)) {
				return 0.2f;
			} else if ((type1 == StaticEnemyType.Hexagon || type1 == StaticEnemyType.Triangle)
			           && (type2 == StaticEnemyType.Hexagon || type2 == StaticEnemyType.Triangle)) {
				return 0.2f;
			} else if (type1 == StaticEnemyType.Triangle || type1 == StaticEnemyType.Square) {
				if (type2 == StaticEnemyType.Triangle || type2 == StaticEnemyType.Square) {
					return 0.2f;
				}
			}
		}

		return 0.2f;
	}
}
