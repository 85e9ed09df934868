/*
 * Plain data holder for three values: live, reScore and reHealth. The first constructor sets
 * defaults of 5, 50 and 0. The enemy presets in Items use the three-argument constructor instead.
 */
using UnityEngine;

public class StaticEnemyObj
{
    public StaticEnemyObj()
    {
        live = 5f;
        reScore = 50;
        reHealth = 0;
    }

    public StaticEnemyObj(float _live, int _reScore, int _reHealth)
    {
        live = _live;
        reScore = _reScore;
        reHealth = _reHealth;
    }

    public float live
    {
        get;
        set;
    }

    public int reScore
    {
        get;
        set;
    }

    public int reHealth
    {
        get;
        set;
    }
}
