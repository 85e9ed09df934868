/*
 * Plain data holder for one bullet's seven settings. The first constructor fills fixed defaults,
 * and the second sets every value at once. All values stay readable and writable through public
 * auto-properties afterwards. The presets in Items build their bullets through the second
 * constructor.
 */
using UnityEngine;

public class BulletObj
{
    public BulletObj()
    {
        speed = 1f;
        damage = 5f;
        liveTime = 1.5f;
        moveVector = Vector3.zero;
        fireTime = 0.5f;
        bulletSize = 1f;
        moveSpeed = 2f;
    }

    /// <summary>
    /// Arguments map one to one onto the properties in declaration order. The presets in Items
    /// always pass Vector3.zero as the vector.
    /// </summary>
    public BulletObj(float _speed, float _damage, float _liveTime, Vector3 _movementVec, float _fireTime, float _bulletSize, float _moveSpeed)
    {
        speed = _speed;
        damage = _damage;
        liveTime = _liveTime;
        moveVector = _movementVec;
        fireTime = _fireTime;
        bulletSize = _bulletSize;
        moveSpeed = _moveSpeed;
    }

    public float speed
    {
        get;
        set;
    }

    public float damage
    {
        get;
        set;
    }

    public float liveTime
    {
        get;
        set;
    }

    public Vector3 moveVector
    {
        get;
        set;
    }

    public float fireTime
    {
        get;
        set;
    }

    public float bulletSize
    {
        get;
        set;
    }

    public float moveSpeed
    {
        get;
        set;
    }
}
