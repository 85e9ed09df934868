using UnityEngine;

/// <summary>
/// A shape or a bullet in PoolManager's grid; a bullet keeps the player that shot it.
/// </summary>
public class StaticEnemy
{
	public float x;
	public float y;
	public Vector2 moveVector;
	public float health;
	public StaticEnemyType type;
	public Player player;
	public int ownerID;
	public float bulletLifeTime;
	public float damage;

	// A shape drifts at a fifth of its move vector; a push above the unit drift fades by 5% a frame.
	private const float ShapeDriftFactor = 0.2f;
	private const float ShapePushFade = 0.95f;

	public StaticEnemy ()
	{
	}

	public StaticEnemy (Player _player)
	{
		player = _player;
	}

	public void UpdateBullet ()
	{
		x += moveVector.x * Time.deltaTime;
		y += moveVector.y * Time.deltaTime;
		bulletLifeTime -= Time.deltaTime;
	}

	public void UpdateShapes ()
	{
		x += moveVector.x * ShapeDriftFactor * Time.deltaTime;
		y += moveVector.y * ShapeDriftFactor * Time.deltaTime;

		if (moveVector.sqrMagnitude > 1f) {
			moveVector *= ShapePushFade;
		}

		// PoolManager files a shape under its truncated position, so it must stay in the arena.
		x = Mathf.Clamp (x, 0f, 49.5f);
		y = Mathf.Clamp (y, 0f, 49.5f);
	}

	public void TakeDamage (float damage)
	{
		health -= damage;
	}
}
