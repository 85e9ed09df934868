/*
 * Base state for a moving, shooting entity: position, momentum, facing and fire flags, plus empty
 * virtual hooks that subclasses override for update, damage, experience and respawn.
 */
using UnityEngine;

public class Player {

	public Player target;

	public Vector2 Position;
	public Vector2 MoveVector;
	public float Scale;
	public float ForwardAngle;
	public float TargetForward;
	public float ShootDelay;

	public bool IsShooting;
	public bool TrySpawningBullet;

	// for bullet hit checking
	public Vector2 shootVector;
	public int LastHitID = -1;
	public int OwnerID;
	public PlayerStatics myStats;
	public bool isDead;

	public string Name;

	private static int OwnerIDCounter;
	public Player() {
		myStats = new PlayerStatics ();
		isDead = false;
	}

	public virtual bool IsPlayer() {
		return false;
	}

	/// <summary>
	/// The push is scaled by twice the equipped bullet's moveSpeed and by frame time, so the
	/// move-speed upgrade stored in bulletObj sets acceleration.
	/// </summary>
	public void AddToMoveVector(Vector2 newVector) {
		MoveVector += newVector * myStats.bulletObj.moveSpeed * 2 * Time.deltaTime;
	}

	public virtual void TakeDamage(float damageToMe){
	}

	public virtual void EarnExp(int earnedExp){
	}

	public virtual void MyUpdate(){
	}

	public virtual void SetPlayerStartValues(){
	}

	public virtual void RestartEnemyTargeting(Vector2 playerPos){
	}

	public virtual void IncreaseEnemyType(int level){
	}
}
