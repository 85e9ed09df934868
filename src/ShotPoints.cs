using UnityEngine;

public class ShotPoints {

	// The tank's body radius is about 0.3, so the barrel tips stand a little outside it.
	private const float BarrelLength = 0.45f;
	private const float PairGap = 0.1f;

	/// <summary>
	/// Every getter here returns a new RelativeShotPoints. Arguments are the barrel length, then
	/// pairs of firing angle and sideways offset (+x to the right of the aim), one pair a barrel.
	/// </summary>
	private static RelativeShotPoints Barrels (float length, params float[] angleAndSide)
	{
		RelativeShotPoints gun = new RelativeShotPoints ();
		for (int i = 0; i < angleAndSide.Length; i += 2) {
			float radians = angleAndSide [i] * Mathf.Deg2Rad;
			float side = angleAndSide [i + 1];
			gun.shotPoints.Add (new Vector2 (Mathf.Cos (radians) * side - Mathf.Sin (radians) * length, Mathf.Sin (radians) * side + Mathf.Cos (radians) * length));
			gun.shotAngles.Add (angleAndSide [i]);
		}
		return gun;
	}

	#region guns

	public static RelativeShotPoints RelativeOfDefaultGun
	{
		get{ return Barrels (BarrelLength, 0, 0); }
	}

	public static RelativeShotPoints RelativeOfLargeFrontGun
	{
		get{ return Barrels (BarrelLength + 0.05f, 0, 0); }
	}

	public static RelativeShotPoints RelativeOflongThinGun
	{
		get{ return Barrels (BarrelLength + 0.15f, 0, 0); }
	}

	// Two side by side
	public static RelativeShotPoints RelativeOfcifteGr1
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, PairGap); }
	}

	// Front and back
	public static RelativeShotPoints RelativeOfTwoTileGun
	{
		get{ return Barrels (BarrelLength, 0, 0, 180, 0); }
	}

	// Level 3 arms

	// Evenly round
	public static RelativeShotPoints RelativeOfTripleEqualAngle
	{
		get{ return Barrels (BarrelLength, 0, 0, 120, 0, 240, 0); }
	}

	// Middle, left and right in a fan
	public static RelativeShotPoints RelativeOfTripleOneSide
	{
		get{ return Barrels (BarrelLength, 30, 0, 0, 0, -30, 0); }
	}

	// A pair ahead, one behind
	public static RelativeShotPoints RelativeOfTripleTwoOne
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, PairGap, 180, 0); }
	}

	// Level 4 arms

	// A fan of three ahead, one behind
	public static RelativeShotPoints RelativeOfFourthreeOne
	{
		get{ return Barrels (BarrelLength, 30, 0, 0, 0, -30, 0, 180, 0); }
	}

	// Evenly round
	public static RelativeShotPoints RelativeOfFourTileGun
	{
		get{ return Barrels (BarrelLength, 0, 0, 90, 0, 180, 0, 270, 0); }
	}

	// A pair ahead, a pair behind
	public static RelativeShotPoints RelativeOfFourTwoTwo
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, PairGap, 180, -PairGap, 180, PairGap); }
	}

	// Level 5 arms

	// A pair ahead, three evenly round the rest
	public static RelativeShotPoints RelativeOfFive2same3equal
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, PairGap, 90, 0, 180, 0, 270, 0); }
	}

	// Three side by side ahead, a pair behind
	public static RelativeShotPoints RelativeOfFive3same2same
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, 0, 0, PairGap, 180, -PairGap, 180, PairGap); }
	}

	// A fan of three ahead, a fan of two behind
	public static RelativeShotPoints RelativeOfFive3fan2fan
	{
		get{ return Barrels (BarrelLength, 30, 0, 0, 0, -30, 0, 165, 0, 195, 0); }
	}

	// Four evenly round, one more ahead
	public static RelativeShotPoints RelativeOfFive4fun1
	{
		get{ return Barrels (BarrelLength, 0, 0, 45, 0, 135, 0, 225, 0, 315, 0); }
	}

	// Level 6 arms

	// Three pairs evenly round
	public static RelativeShotPoints RelativeOfSixThreeEqual
	{
		get{ return Barrels (BarrelLength, 0, -PairGap, 0, PairGap, 120, -PairGap, 120, PairGap, 240, -PairGap, 240, PairGap); }
	}

	// Four side by side ahead, a pair behind
	public static RelativeShotPoints RelativeOfSix4same2same
	{
		get{ return Barrels (BarrelLength, 0, -1.5f * PairGap, 0, -0.5f * PairGap, 0, 0.5f * PairGap, 0, 1.5f * PairGap, 180, -PairGap, 180, PairGap); }
	}

	// One ahead, a fan of five behind
	public static RelativeShotPoints RelativeOfSix5fan1
	{
		get{ return Barrels (BarrelLength, 0, 0, 140, 0, 160, 0, 180, 0, 200, 0, 220, 0); }
	}

	// A fan of four ahead, a fan of two behind
	public static RelativeShotPoints RelativeOfSix4fan2fan
	{
		get{ return Barrels (BarrelLength, 45, 0, 15, 0, -15, 0, -45, 0, 165, 0, 195, 0); }
	}

	#endregion
}
