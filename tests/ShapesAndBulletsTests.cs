/*
 * Tests the shapes, bullets and object pools kept by PoolManager. Shapes and bullets are
 * StaticEnemy records filed in a 50 by 50 grid at map[y * 50 + x] and moved by update calls. Tests
 * clear cells and place shapes with Session's helpers so that only the intended pieces meet. Where
 * one step is enough, they call UpdateBullets and UpdatePlayerAndStaticInteraction directly
 * instead of running whole frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShapesAndBulletsTests
{
    [Theory]
    [InlineData(StaticEnemyType.Square, 10, 9)]
    [InlineData(StaticEnemyType.Triangle, 45, 23)]
    [InlineData(StaticEnemyType.Hexagon, 140, 65)]
    public void AShapeShotDownGivesItsExperienceAndComesBackOutOfViewWithFullHealth(StaticEnemyType type, int exp, int fullHealth)
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        s.player.myStats.live = s.player.myStats.maxLive = 100000f;
        // A damage of 1000 makes any single hit destroy the shape.
        s.player.myStats.bulletObj.damage = 1000f;
        // Cells within 3 are emptied so the shot meets only the placed shape.
        Session.ClearCells(s.player.Position, 3);
        StaticEnemy shape = Session.Place(type, s.player.Position + new Vector2(0f, 1.2f));
        s.Do("fire 0 1", "wait 0.5");
        Assert.Equal(exp, s.player.myStats.totalExp);
        // The destroyed shape is reused: its health is back to full, it is moved outside the
        // camera window, and it is filed under the cell of its new coordinates.
        Assert.Equal(fullHealth, shape.health);
        GameManager g = s.game;
        Assert.True(shape.x < g.minXForCamera || shape.x > g.maxXForCamera || shape.y < g.minYForCamera || shape.y > g.maxYForCamera);
        Assert.Contains(shape, PoolManager.instance.map[(int)shape.y * 50 + (int)shape.x]);
    }

    [Fact]
    public void ATanksBodyAndAShapeDamageEachOtherAndThePushMovesTheShape()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        Session.ClearCells(s.player.Position, 2);
        // Placing it 0.2 right of the tank's centre makes the two overlap.
        StaticEnemy triangle = Session.Place(StaticEnemyType.Triangle, s.player.Position + new Vector2(0.2f, 0f));
        float tankHealth = s.player.myStats.live, shapeHealth = triangle.health, drift = triangle.moveVector.x;
        s.scene.Wait(1f / 60f);
        // In one frame the shape loses the tank's bullet damage, the tank loses 1 health, and the
        // shape is pushed along +x by more than 0.3 beyond its own drift.
        Assert.Equal(shapeHealth - s.player.myStats.bulletObj.damage, triangle.health, 3);
        Assert.Equal(tankHealth - 1f, s.player.myStats.live, 3);
        Assert.True(triangle.moveVector.x > drift + 0.3f);
    }

    [Fact]
    public void ShapesInViewDriftAndPushEachOtherApart()
    {
        using var s = new Session();
        Vector2 centre = new Vector2(25f, 25f);
        Session.ClearCells(centre, 2);
        // With no play, the square and hexagon placed 0.1 apart push each other more than 0.4
        // apart in a second, while the lone triangle only drifts 0.1 to 0.3.
        StaticEnemy a = Session.Place(StaticEnemyType.Square, centre);
        StaticEnemy b = Session.Place(StaticEnemyType.Hexagon, centre + new Vector2(0.1f, 0f));
        StaticEnemy lone = Session.Place(StaticEnemyType.Triangle, centre + new Vector2(1.5f, 1.5f));
        Vector2 loneAt = new Vector2(lone.x, lone.y);
        s.Do("wait 1");
        Assert.True(b.x - a.x > 0.4f);
        float drift = Vector2.Distance(loneAt, new Vector2(lone.x, lone.y));
        Assert.InRange(drift, 0.1f, 0.3f);

        // A single UpdateShapes call clamps after moving: from (49.4, 0.1), the large push takes x
        // to the 49.5 limit and y to 0.
        var pushed = new StaticEnemy { x = 49.4f, y = 0.1f, moveVector = new Vector2(100f, -100f) };
        pushed.UpdateShapes();
        Assert.Equal((49.5f, 0f), (pushed.x, pushed.y));
    }

    /// <summary>
    /// A computer tank at (5, 25) aiming along +x, with the cells on its way cleared.
    /// </summary>
    static Player Shooter(Session s, GunTypes gun)
    {
        Player shooter = s.game.allPlayers[0];
        shooter.Position = new Vector2(5f, 25f);
        // Facing 270 points along +x, because facing is the atan2 angle less 90: 0 - 90 = -90,
        // that is 270.
        shooter.ForwardAngle = 270f;
        shooter.target = s.game.allPlayers[1];
        shooter.target.Position = new Vector2(40f, 25f);
        shooter.myStats.ChanegGunType(gun);
        // Clearing at x = 0, 4, 8, 12, 16 with radius 4 empties cells x 0 to 20, y 21 to 29.
        for (int x = 0; x < 20; x += 4)
            Session.ClearCells(new Vector2(x, 25f), 4);
        return shooter;
    }

    [Fact]
    public void BulletsFlyFromEachBarrelAlongTheAimTurnedByItsAngleForTheGunsLifeTime()
    {
        using var s = new Session();
        Player shooter = Shooter(s, GunTypes.tripleEqualAngle);
        // SpawnBullet fires one volley at once, without waiting for the reload.
        PoolManager.instance.SpawnBullet(shooter, GunTypes.tripleEqualAngle);
        List<StaticEnemy> bullets = Session.All(StaticEnemyType.Bullet).ToList();
        Assert.Equal(3, bullets.Count);
        foreach (float angle in new[] { 0f, 120f, 240f })
        {
            Vector2 way = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
            // Single shows one bullet per barrel, each moving at 1.5 times the gun's speed along
            // the aim turned by 0, 120 or 240 degrees, and starting 0.45 units out from the tank's
            // centre.
            StaticEnemy bullet = Assert.Single(bullets, b => Vector2.Distance(way * (shooter.myStats.bulletObj.speed * 1.5f), b.moveVector) < 1e-3f);
            Assert.True(Vector2.Distance(shooter.Position + way * 0.45f, new Vector2(bullet.x, bullet.y)) < 1e-3f);
        }
        // 2.3 s of life is 138 frames.
        for (int frame = 0; frame < 137; frame++)
            PoolManager.instance.UpdateBullets();
        // Each UpdateBullets call is one frame; the bullets survive 137 calls and are gone by 139.
        Assert.Equal(3, Session.All(StaticEnemyType.Bullet).Count());
        PoolManager.instance.UpdateBullets();
        PoolManager.instance.UpdateBullets();
        Assert.Empty(Session.All(StaticEnemyType.Bullet));
    }

    [Fact]
    public void EnemyBulletsThatMeetCancelOutByDamage()
    {
        using var s = new Session();
        Player left = Shooter(s, GunTypes.defaultGun), right = left.target;
        // One unit ahead and facing 90, which is -x, the right tank fires straight back, so the
        // first update brings the bullets together.
        right.Position = new Vector2(6f, 25f);
        right.ForwardAngle = 90f;
        right.target = left;
        right.myStats.ChanegGunType(GunTypes.longThinGun);
        // Equal damage: neither survives.
        PoolManager.instance.SpawnBullet(left, GunTypes.defaultGun);
        PoolManager.instance.SpawnBullet(right, GunTypes.defaultGun);
        foreach (StaticEnemy bullet in Session.All(StaticEnemyType.Bullet))
            bullet.damage = 5f;
        PoolManager.instance.UpdateBullets();
        Assert.Empty(Session.All(StaticEnemyType.Bullet));

        PoolManager.instance.SpawnBullet(left, GunTypes.defaultGun);
        // With unequal damage the stronger bullet survives, reduced by the other's damage: 18 less
        // the default bullet's.
        PoolManager.instance.SpawnBullet(right, GunTypes.longThinGun);
        PoolManager.instance.UpdateBullets();
        StaticEnemy survivor = Assert.Single(Session.All(StaticEnemyType.Bullet));
        Assert.Equal(right.OwnerID, survivor.ownerID);
        Assert.Equal(18f - left.myStats.bulletObj.damage, survivor.damage, 3);

        // A bullet of the same owner passes through its twin.
        PoolManager.instance.SpawnBullet(right, GunTypes.longThinGun);
        // The new bullet meets its owner's surviving bullet, and both remain.
        PoolManager.instance.UpdateBullets();
        Assert.Equal(2, Session.All(StaticEnemyType.Bullet).Count());
    }

    [Fact]
    public void ABulletThatHitsATankDamagesItAndAKillIsCreditedToItsOwner()
    {
        using var s = new Session();
        Player shooter = Shooter(s, GunTypes.defaultGun), victim = shooter.target;
        // At 0.8 units in front, the victim is met by the first bullet step.
        victim.Position = new Vector2(5.8f, 25f);
        victim.myStats.level = 4;
        victim.myStats.live = 100f;
        PoolManager.instance.SpawnBullet(shooter, GunTypes.defaultGun);
        var victims = new List<Player> { victim };
        PoolManager.instance.UpdateBullets();
        PoolManager.instance.UpdatePlayerAndStaticInteraction(victims);
        Assert.Equal(100f - shooter.myStats.bulletObj.damage, victim.myStats.live, 3);
        // A hit lowers health by the bullet's damage and records the shooter as the last hitter.
        Assert.Equal(shooter.OwnerID, victim.LastHitID);

        int exp = shooter.myStats.totalExp;
        victim.myStats.live = 1f;
        PoolManager.instance.SpawnBullet(shooter, GunTypes.defaultGun);
        PoolManager.instance.UpdateBullets();
        PoolManager.instance.UpdatePlayerAndStaticInteraction(victims);
        // A kill pays the victim's level times 75, so level 4 gives 300.
        Assert.Equal(exp + 4 * 75, shooter.myStats.totalExp);
    }

    [Fact]
    public void APoolGrowsOnDemandAndHidesWhatAFrameDidNotUse()
    {
        using var s = new Session();
        var pool = new PoolContainer(new GameObject("Thing"), 2, 1);
        pool.Start();
        // Three requests inside one Start and End frame give three distinct objects, more than the
        // pool began with.
        var used = new[] { pool.GetObject(), pool.GetObject(), pool.GetObject() };
        Assert.Equal(3, used.Distinct().Count());
        foreach (GameObject thing in used)
            thing.transform.position = new Vector3(1f, 1f);
        // End parks each object not handed out since Start at (-100, -100); the next frame reuses
        // from the front, so only the first object keeps its position.
        pool.End();
        pool.Start();
        Assert.Same(used[0], pool.GetObject());
        pool.End();
        Assert.Equal(new Vector3(1f, 1f), used[0].transform.position);
        Assert.All(used.Skip(1), thing => Assert.Equal(new Vector3(-100f, -100f), thing.transform.position));

        // A name label made on demand sits on the canvas, as the first ones do.
        var canvas = new GameObject("Canvas");
        var labels = new NameScoreContainer(s.game.nameScorePrefab, 1, 0, canvas.transform);
        labels.Start();
        NameScore label = labels.GetObject();
        // Deactivating the canvas hides the label, which shows the label is parented under it.
        canvas.SetActive(false);
        Assert.False(label.gameObject.activeInHierarchy);
    }
}
