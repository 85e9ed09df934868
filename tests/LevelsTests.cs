/*
 * Covers the experience rules: level thresholds from LevelToScore, one stat point per level
 * gained, caps per stat and in total, gun tiers that open at set levels, and gun values that scale
 * from each gun's own base. Tests go through the scene to see panel state and work directly on
 * PlayerStatics for the arithmetic.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelsTests
{
    [Fact]
    public void ExperienceRaisesTheLevelAndGivesAStatPointEachLevel()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        // Ten points past the level 5 threshold gives level 5, four points for levels 2 to 5, and
        // an open upgrade panel.
        s.player.EarnExp(s.game.LevelToScore(5) + 10);
        Assert.Equal(5, s.player.myStats.level);
        Assert.Equal("Lvl. 5", s.gui.playerLevelTxt.text);
        Assert.Equal("X 4", s.gui.usableUpgradeTxt.text);
        Assert.True(s.gui.upGradePanel.gameObject.activeInHierarchy);
        s.Do("wait 1");
        // The score text and progress bar refresh on a later frame, so the check waits; the bar
        // shows the 10 spare points over levelLimits[4].
        Assert.Equal((s.game.LevelToScore(5) + 10).ToString(), s.game.scoreText.text);
        Assert.Equal(10f / s.game.levelLimits[4], s.gui.playerLevelProgressBar.fillAmount, 3);
    }

    [Fact]
    public void ABigAwardStepsSeveralLevelsByTheTable()
    {
        using var s = new Session();
        // Each level is reached exactly at its threshold and missed with one point less, even when
        // a single award crosses many levels up to 100.
        foreach (int level in new[] { 2, 7, 30, 100 })
        {
            var exact = new PlayerStatics();
            exact.AddExp(s.game.LevelToScore(level));
            Assert.Equal(level, exact.level);
            var short1 = new PlayerStatics();
            short1.AddExp(s.game.LevelToScore(level) - 1);
            Assert.Equal(level - 1, short1.level);
        }
    }

    [Fact]
    public void UpgradingSpendsAPointFillsATenthAndClosesThePanelWhenNoneIsLeft()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        // Level 3 gives two points; upgrade 3 raises damage and upgrade 4 health gain, each
        // filling a tenth of its bar.
        s.player.EarnExp(s.game.LevelToScore(3));
        s.Do("upgrade 3");
        Assert.Equal(1, s.player.myStats.upDamageCount);
        Assert.Equal(0.1f, s.gui.upDamageProgres.fillAmount, 3);
        Assert.Equal("X 1", s.gui.usableUpgradeTxt.text);
        s.Do("upgrade 4");
        Assert.Equal(0.1f, s.gui.upHealthGainProgres.fillAmount, 3);
        // Spending the last point closes the panel, and a further upgrade command is refused
        // without changing any count.
        Assert.False(s.gui.upGradePanel.gameObject.activeInHierarchy);
        Assert.Contains("not on the screen", s.Do("upgrade 3"));
        Assert.Equal(1, s.player.myStats.upDamageCount);
    }

    [Fact]
    public void ThePlayersUpgradesStopAtTenAStatAndSixtyInAll()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        s.player.EarnExp(s.game.LevelToScore(90));
        // The tier offer at this level keeps the upgrade panel hidden, so a gun is chosen first
        // and then one more experience point is earned before upgrading.
        s.Do("gun 1");
        s.player.EarnExp(1);
        // Twelve tries at stat 0 stop at its cap of 10, leaving 79 points.
        for (int i = 0; i < 12; i++)
            s.Do("upgrade 0");
        Assert.Equal(10, s.player.myStats.upMoveSpeedCount);
        Assert.Equal(1f, s.gui.upMoveSpeedProgres.fillAmount, 3);
        Assert.Equal("X 79", s.gui.usableUpgradeTxt.text);
        // The inner loop stops early once the panel closes.
        for (int stat = 1; stat < 6; stat++)
            for (int i = 0; i < 10 && s.gui.upGradePanel.gameObject.activeInHierarchy; i++)
                s.Do("upgrade " + stat);
        // When 60 are used, max health has reached only 9, and more experience no longer reopens
        // the panel.
        Assert.Equal(60, s.player.myStats.usedUpGradeCount);
        Assert.Equal(9, s.player.myStats.upMaxHealthCount);
        s.player.EarnExp(1);
        Assert.False(s.gui.upGradePanel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void RandomUpgradesStopAtTenAStatAndSixtyInAll()
    {
        using var s = new Session();
        var stats = new PlayerStatics();
        stats.AddExp(s.game.LevelToScore(100));
        // RandomUpgrade spends until 60 are used without taking any counter past 10; as with the
        // player's upgrades, the six counters then sum to 59.
        stats.RandomUpgrade();
        Assert.Equal(60, stats.usedUpGradeCount);
        int[] counts = { stats.upMoveSpeedCount, stats.upBulletSpeedCount, stats.upFireTimeCount, stats.upDamageCount, stats.upHealthGainCount, stats.upMaxHealthCount };
        Assert.All(counts, count => Assert.InRange(count, 0, 10));
        Assert.Equal(59, counts.Sum());
    }

    [Fact]
    public void ReachingEachGunLevelOpensItsTierAndAGunButtonChangesTheGun()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        s.player.myStats.live = s.player.myStats.maxLive = 100000f;
        // Each entry holds the level that opens a tier, that tier's panel and the gun index chosen
        // from it.
        var tiers = new[] { (10, s.gui.gunsT2, 4), (25, s.gui.gunsT3, 7), (45, s.gui.gunsT4, 9), (60, s.gui.gunsT5, 12), (80, s.gui.gunsT6, 18) };
        foreach (var (level, panel, gun) in tiers)
        {
            // Only the difference is earned, so total experience lands exactly on each tier's
            // threshold.
            s.player.EarnExp(s.game.LevelToScore(level) - s.player.myStats.totalExp);
            Assert.True(panel.gameObject.activeInHierarchy);
            Assert.False(s.gui.upGradePanel.gameObject.activeInHierarchy);
            s.Do("gun " + gun, "wait 0.05");
            Assert.False(panel.gameObject.activeInHierarchy);
            Assert.Equal((GunTypes)gun, s.player.myStats.gunType);
            Assert.Contains(Session.Clones(((GunTypes)gun).ToString()), o => Session.Near(o.transform.position, s.player.Position));
        }
        s.Do("fire 0 1", "wait 0.05");
        // The last gun, 18, fires six bullets in one volley.
        Assert.Equal(6, Session.All(StaticEnemyType.Bullet).Count(b => b.ownerID == s.player.OwnerID));
    }

    [Fact]
    public void AGunsValuesScaleWithTheUpgradesFromItsOwnBase()
    {
        // Level is set directly so that upgrades and the gun are allowed without any experience.
        var stats = new PlayerStatics { level = 20 };
        for (int type = 0; type < 6; type++)
        {
            stats.Upgrade(type);
            stats.Upgrade(type);
        }
        stats.UpgradeGunType(GunTypes.longThinGun);
        BulletObj gun = Items.BulletOflongThinGun, now = stats.bulletObj;
        // Two upgrades add linearly to the gun's base: 1 + 2 × 0.05 = 1.1 for move speed, not
        // 1.05² = 1.1025, and likewise 1.06, 1.15 and 0.9; max health is 85 + 2 × 5.7 = 96.4.
        Assert.Equal(gun.moveSpeed * 1.1f, now.moveSpeed, 4);
        Assert.Equal(gun.speed * 1.06f, now.speed, 4);
        Assert.Equal(gun.damage * 1.15f, now.damage, 4);
        Assert.Equal(gun.fireTime * 0.9f, now.fireTime, 4);
        Assert.Equal(85f + (5f + 0.7f) * 2f, stats.maxLive, 4);
        stats.UpgradeGunType(GunTypes.longThinGun);
        // Taking the same gun again recomputes from its base, so damage stays at 1.15 times and is
        // not compounded.
        Assert.Equal(gun.damage * 1.15f, stats.bulletObj.damage, 4);
    }
}
