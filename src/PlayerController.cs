/*
 * Steers an enemy ship each frame. ChooseTarget periodically picks the nearest allPlayers entry
 * with another OwnerID. Move then circles and shoots at that target, approaches and shoots at
 * staticTarget, or wanders with shooting off. MyUpdate integrates momentum, clamps to the 0–49.5
 * field, turns toward TargetForward and raises TrySpawningBullet when IsShooting and the cooldown
 * allow. IncreaseEnemyType shortens decisions and widens the notice range by level.
 */
using UnityEngine;
using System;

public class PlayerController : Player {

	public PlayerController() {
		// A static counter of this class hands out OwnerIDs, the first enemy getting 1;
		// ChooseTarget skips entries with the same ID.
		OwnerID = OwnerIDCounter = OwnerIDCounter + 1;
		minDecisionTime = 1.0f;		maxDecisionTime = 2.0f;
		// This is compared against squared distance, so 16 means a notice range of 4 units,
		// matching the default leaveFollowing.
		distAwayFromPlayer = 16;
	}

	public float TimeTillRecover;
	public bool IsDebuff;
	private static float TurnRate = 750, MoveDecay = 0.96f;

	private float distanceFromPlayer = 0,distanceFromPlayerChange = 0, strife = 0, strifeChange = 0, randomPointTime = 0;
	public float enemyDecisitionTime;
	private bool isStrife;
	private float desicionTime = 0;
	public Vector3 randomPoint;
	private float minDecisionTime,maxDecisionTime,distAwayFromPlayer;
	private static int OwnerIDCounter;
	public Transform staticTarget;
	private float fireTime = 0;
	public float leaveFollowing = 4;
	public bool IsNewPlayer(){
		return false;
	}

	public override void TakeDamage(float damageToMe){
		myStats.live -= damageToMe;
	}

	public override void IncreaseEnemyType(int level){
		// Levels below 60 keep the constructor values. Each band shortens decision times and
		// widens the squared notice range, e.g. 44 is about 6.63 units.
		if (level >= 60 && level < 80) {
			minDecisionTime = 0.7f;		maxDecisionTime = 1.75f;	distAwayFromPlayer = 44;
		} else if (level >= 80 && level < 95) {		
			minDecisionTime = 0.55f;		maxDecisionTime = 1.5f;	distAwayFromPlayer = 49;
		} else if (level >= 95) {
			minDecisionTime = 0.4f;		maxDecisionTime = 1.1f;		distAwayFromPlayer = 64;
		}
		// A target is kept as far away as it can be noticed.
		leaveFollowing = Mathf.Sqrt (distAwayFromPlayer);
	}

	public override void RestartEnemyTargeting(Vector2 playerPos){
		bool teleported = false;
		do {
			float randomX = UnityEngine.Random.Range (1f, 49f);
			float randomY = UnityEngine.Random.Range (1f, 49f);
			// Redraws points in [1, 49] until one lies outside an 18-by-14 box centred on
			// playerPos, then clears both targets.
			if (randomX < playerPos.x - 9 || randomX > playerPos.x + 9 || randomY < playerPos.y - 7 || randomY > playerPos.y + 7) {	
				teleported = true;
				Position = new Vector2 (randomX, randomY);
			}
		} while (!teleported);
		target = null;
		staticTarget = null;
	}

	public override void EarnExp(int earnedExp){
		myStats.AddExp(earnedExp);
		myStats.RandomUpgrade ();
	}

	public void RotateTowards(float target)
	{
		TargetForward = target;
	}

	public override bool IsPlayer(){
		return false;
	}

	public override void MyUpdate () {
		fireTime -= Time.deltaTime;
		myStats.HealthGain (Time.deltaTime);
		ChooseTarget();
		Move();

		Position += MoveVector * Time.deltaTime;
		Position.x = Mathf.Clamp (Position.x,0, 49.5f);
		Position.y = Mathf.Clamp (Position.y,0, 49.5f);
		MoveVector *= MoveDecay;
		if(ForwardAngle != TargetForward)
		{
			float fullDelta = Mathf.DeltaAngle(ForwardAngle, TargetForward);
			float delta = Mathf.Min(Mathf.Abs(fullDelta), TurnRate * Time.deltaTime) * Mathf.Sign(fullDelta);
			ForwardAngle += delta;
			ForwardAngle = mod(ForwardAngle,360);
		}

		if(ShootDelay > 0) {
			ShootDelay -= Time.deltaTime;
		}

		if (IsShooting && fireTime <= 0) {
			TrySpawningBullet = true;
			fireTime = myStats.bulletObj.fireTime;
		}
	}



	private void ChooseTarget()
	{
		// Re-decides only when the countdown expires. That is every min to max seconds without a
		// target, and one second longer on both ends while tracking one.
		if ((enemyDecisitionTime -= Time.deltaTime) <= 0) {
			if (target == null && staticTarget == null) {
				enemyDecisitionTime = UnityEngine.Random.Range (minDecisionTime, maxDecisionTime);
			} else {
				enemyDecisitionTime = UnityEngine.Random.Range (minDecisionTime + 1, maxDecisionTime + 1);
			}
		} else
			return;
			// find closest player
		float smallest = 1000000;

		for(int i = 0; i < GameManager.instance.allPlayers.Count; i++)
		{
			if(OwnerID != GameManager.instance.allPlayers[i].OwnerID)
			{
				// Squared distances avoid a square root; smallest starts at 1000000 so any
				// position inside the clamped field beats it.
				float mag = (Position - GameManager.instance.allPlayers[i].Position).sqrMagnitude;
				if(mag < smallest)
				{
					target = GameManager.instance.allPlayers[i];
					smallest = mag;
				}
			}
		}
		if (smallest > distAwayFromPlayer)
			target = null;


	}

	private void Move()
	{
	

		if (target != null) {

			// Every 3 to 5 seconds picks a new preferred distance of 2 to 3.5 units, and every 0.5
			// to 3 seconds a new sideways factor in [-2, 2].
			if ((distanceFromPlayerChange -= Time.deltaTime) <= 0) {
				distanceFromPlayer = UnityEngine.Random.Range (2.0f, 3.5f);
				distanceFromPlayerChange = UnityEngine.Random.Range (3.0f, 5.0f);
			}
			if ((strifeChange -= Time.deltaTime) <= 0) {
				isStrife = (UnityEngine.Random.Range (0f, 1f) > 0.9f);
				strife = UnityEngine.Random.Range (-2.0f, 2.0f);
				strifeChange = UnityEngine.Random.Range (0.5f, 3.0f);
			}

			float distance = Vector2.Distance(target.Position, Position);


			// Drops the target once it is farther than leaveFollowing, 4 units by default, so
			// later frames use the static target or wander until ChooseTarget picks again.
			if (distance > leaveFollowing) {
				target = null;
				return;
			}

			Vector2 vectorTotarget = new Vector2 (target.Position.x - Position.x, target.Position.y - Position.y);

			Vector2 moveVector = Vector2.zero;

			// This vector is perpendicular to the target direction and as long as it, so strafing
			// weighs more at larger distances before the sum is normalized.
			Vector2 strifeVector = new Vector2(-vectorTotarget.y, vectorTotarget.x);

			// A 0.5-unit dead band surrounds the preferred distance. With preferred 3, the ship
			// closes in beyond 3.5, backs off under 2.5 and only strafes in between.
			if (distance > distanceFromPlayer + 0.5f) {
				moveVector += vectorTotarget.normalized;
			} else if (distance < distanceFromPlayer - 0.5f) {
				moveVector -= vectorTotarget.normalized;
			}

			moveVector += strifeVector * strife;

			if (moveVector.sqrMagnitude > 0.0f)
				AddToMoveVector (moveVector.normalized);

			// Minus 90 matches the player's facing convention, as in the static-target branch below.
			TargetForward = (float)Math.Atan2 (vectorTotarget.y, vectorTotarget.x) * Mathf.Rad2Deg - 90;

			IsShooting = true;
		} else if (staticTarget != null) {

			if ((distanceFromPlayerChange -= Time.deltaTime) <= 0) {
				distanceFromPlayer = UnityEngine.Random.Range (1.5f, 3.0f);
				distanceFromPlayerChange = UnityEngine.Random.Range (3.0f, 5.0f);
			}

	
			float distance = Vector2.Distance(staticTarget.position, Position);

			Vector2 vectorTotarget = new Vector2 (staticTarget.position.x - Position.x, staticTarget.position.y - Position.y);
			Vector2 moveVector = Vector2.zero;

			if (distance > distanceFromPlayer + 0.5f) {
				moveVector += vectorTotarget.normalized;
			} else if (distance < distanceFromPlayer - 0.5f) {
				moveVector -= vectorTotarget.normalized;
			}
		
			if (moveVector.sqrMagnitude > 0.0f)
				AddToMoveVector (moveVector.normalized);

			TargetForward = (float)Math.Atan2 (vectorTotarget.y, vectorTotarget.x) * Mathf.Rad2Deg - 90;

			IsShooting = true;
		} else {

			// Every 3 to 5 seconds stops shooting and draws a new direction whose components lie
			// in [-1, 1].
			if ((randomPointTime -= Time.deltaTime) <= 0) {
				IsShooting = false;

				randomPointTime = UnityEngine.Random.Range (3.0f, 5.0f);

				float randomXMax, randomXMin;
				// Near the right edge, within a random 0 to 2 units of 50, x is limited to [-1,
				// 0.1] to head inward. Where 50 - x is at least a random 48 to 50, near the left
				// edge, x is limited to [0.1, 1].
				if (50 - Position.x <= UnityEngine.Random.Range (0f, 2f)) {
					randomXMax = 0.1f;
					randomXMin = -1;
				} else if (50 - Position.x >= UnityEngine.Random.Range (48f, 50f)) {
					randomXMax = 1;
					randomXMin = 0.1f;
				} else {
					randomXMax = 1;
					randomXMin = -1;
				}
				float randomYMax, randomYMin;
				if (50 - Position.y <= UnityEngine.Random.Range (0f, 2f)) {
					randomYMax = 0.1f;
					randomYMin = -1;
				} else if (50 - Position.y >= UnityEngine.Random.Range (48f, 50f)) {
					randomYMax = 1;
					randomYMin = 0.1f;
				} else {
					randomYMax = 1;
					randomYMin = -1;
				}

				randomPoint = new Vector3 (UnityEngine.Random.Range (randomXMin, randomXMax), UnityEngine.Random.Range (randomYMin, randomYMax));

				Vector2 vectorTotarget = new Vector2 (randomPoint.x - Position.x, randomPoint.y - Position.y);

				TargetForward = (float)Math.Atan2 (vectorTotarget.y, vectorTotarget.x) * Mathf.Rad2Deg ;
			
				// Replaces the atan2 heading with the unsigned angle from up, mirrored to 360
				// minus it for positive x: (1, 1) gives 315. With a zero component the atan2 value
				// stays.
				if (randomPoint.x > 0 && randomPoint.y > 0) {
					TargetForward = 360 - Vector2.Angle (new Vector2 (0, 1), randomPoint);

				} else if (randomPoint.x < 0 && randomPoint.y > 0) {
					TargetForward = Vector2.Angle (new Vector2 (0, 1), randomPoint);
				} else if (randomPoint.x > 0 && randomPoint.y < 0) {
					TargetForward = 360 - Vector2.Angle (new Vector2 (0, 1), randomPoint);

				} else if (randomPoint.x < 0 && randomPoint.y < 0) {
					TargetForward = Vector2.Angle (new Vector2 (0, 1), randomPoint);
				}

			}

		
			AddToMoveVector (randomPoint.normalized );
		}


	}


	private float mod(float a,float b) {
		return a - b * Mathf.Floor(a/b);
	}
}
