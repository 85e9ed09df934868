using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One gun's barrels: each tip as an offset from the tank's centre (+y ahead at ForwardAngle 0),
/// and each barrel's firing angle in degrees from the aim (0 ahead, 180 behind).
/// </summary>
public class RelativeShotPoints {
	public List<Vector2> shotPoints = new List<Vector2> ();
	public List<float> shotAngles = new List<float> ();
}
