/*
 * Checks the computer-controlled tanks and what surrounds them: how a tank picks, chases and aims
 * at a target, spends its own upgrade points and comes back after being destroyed. It also covers
 * how the in-game leaderboard ranks tanks once a second and how on-screen texts follow the LANG
 * variable. Tests mostly step the scene one frame at a time with scene.Wait(1/60) and set
 * positions and health directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComputerTanksTests
{
    [Fact]
    public void AComputerTankPicksTheNearestTankInRangeChasesItAndShoots()
    {
        using var s = new Session();
        Player hunter = s.game.allPlayers[0], prey = s.game.allPlayers[1];
        // The other tanks are moved far off, from (40, 13) for i = 2 to (30, 46) for i = 24, so
        // the prey 3 units away is the only tank in range.
        for (int i = 2; i < s.game.allPlayers.Count; i++)
            s.game.allPlayers[i].Position = new Vector2(30f + i % 4 * 5f, 10f + i * 1.5f);
        hunter.Position = new Vector2(8f, 8f);
        prey.Position = new Vector2(11f, 8f);
        prey.myStats.live = prey.myStats.maxLive = 100000f;
        int shots = 0;
        for (int frame = 0; frame < 180; frame++)
        {
            s.scene.Wait(1f / 60f);
            // Only bullets still within 0.01 of the gun's full lifetime count; at 1/60 second
            // frames those are the ones fired in the latest frame, so each shot is counted once.
            shots += Session.All(StaticEnemyType.Bullet).Count(b => b.ownerID == hunter.OwnerID && b.bulletLifeTime > hunter.myStats.bulletObj.liveTime - 0.01f);
        }
        Assert.Same(prey, hunter.target);
        Assert.True(hunter.IsShooting);
        Assert.True(shots >= 2);
        // The hunter closes in but stays between 1 and 4 units away.
        Assert.InRange(Vector2.Distance(hunter.Position, prey.Position), 1f, 4f);
        Vector2 toPrey = prey.Position - hunter.Position;
        // Facing is the atan2 angle less 90 degrees, so prey straight to the right would give -90.
        Assert.Equal(Mathf.Atan2(toPrey.y, toPrey.x) * Mathf.Rad2Deg - 90f, hunter.TargetForward, 0);

        // With no tank in range, a fixed mark is faced the same way.
        var marker = (PlayerController)s.game.allPlayers[2];
        marker.Position = new Vector2(1f, 47f);
        marker.target = null;
        marker.staticTarget = new GameObject("Mark").transform;
        marker.staticTarget.position = new Vector3(3f, 49f);
        s.scene.Wait(1f / 60f);
        // From (1, 47), the mark at (3, 49) lies at 45 degrees, so the facing is 45 - 90 = -45.
        Assert.Equal(-45f, marker.TargetForward, 0);
    }

    [Fact]
    public void AComputerTankLevelsUpAndUpgradesItselfFromItsKills()
    {
        using var s = new Session();
        Player tank = s.game.allPlayers[0];
        // Stats are reset and the default gun restored first, so the experience award alone
        // decides level and upgrades.
        tank.myStats.ResetPlayerStats();
        tank.myStats.ChanegGunType(GunTypes.defaultGun);
        tank.EarnExp(s.game.LevelToScore(12) - tank.myStats.totalExp);
        Assert.Equal(12, tank.myStats.level);
        // The tank spends each point at once, and by level 12 it has taken one of guns 1 to 4.
        Assert.Equal(12, tank.myStats.usedUpGradeCount);
        Assert.InRange((int)tank.myStats.gunType, 1, 4);
    }

    [Fact]
    public void ADestroyedComputerTankComesBackElsewhereArmedForThePlayersLevel()
    {
        using var s = new Session();
        Player tank = s.game.allPlayers[3];
        string name = tank.Name;
        Vector2 at = tank.Position;
        // A hit leaves a computer tank's health below zero.
        tank.myStats.live = -10f;
        // One frame brings it back with a new name, fresh health and a new place.
        s.scene.Wait(1f / 60f);
        Assert.NotEqual(name, tank.Name);
        Assert.True(Vector2.Distance(at, tank.Position) > 1f);
        Assert.True(tank.myStats.live > 0f);
        Assert.InRange((int)tank.myStats.gunType, 0, 4);

        s.Do("play Ann", "wait 0.1");
        s.player.myStats.live = s.player.myStats.maxLive = 100000f;
        // With the player at level 96, each of ten tanks killed in turn returns with a gun other
        // than the default and at least the level the two-barrel gun needs.
        s.player.EarnExp(s.game.LevelToScore(96));
        foreach (Player ai in s.game.allPlayers.Where(p => !p.IsPlayer()).Take(10).ToList())
        {
            ai.myStats.live = -10f;
            s.scene.Wait(1f / 60f);
            Assert.NotEqual(GunTypes.defaultGun, ai.myStats.gunType);
            Assert.True(ai.myStats.level >= Items.LevelToUpgrede2tile);
        }
    }

    [Fact]
    public void TheInGameLeaderboardNamesTheTenBestOnceASecondThePlayerInRed()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.5");
        // Nothing is listed in the first half second; the list fills on the next once-a-second
        // refresh.
        Assert.Equal("", s.scene.leaderboard.leaderList.text);
        s.Do("wait 0.6");
        s.player.EarnExp(100000);
        // A score change shows only at the following refresh.
        Assert.DoesNotContain("Ann", s.scene.leaderboard.leaderList.text);
        s.Do("wait 1");
        string[] lines = s.scene.leaderboard.leaderList.text.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(10, lines.Length);
        // The player heads the list inside a red color tag, and the other nine have no less
        // experience than any unlisted computer tank.
        Assert.Equal("<color=#DE4D4EFF>Ann</color>", lines[0]);
        int[] listed = s.game.allPlayers.Where(p => lines.Skip(1).Contains(p.Name)).Select(p => p.myStats.totalExp).ToArray();
        Assert.True(listed.Min() >= s.game.allPlayers.Where(p => !lines.Contains(p.Name) && !p.IsPlayer()).Max(p => p.myStats.totalExp));
    }

    [Theory]
    [InlineData("tr_TR.UTF-8", "Hareket Hızı", "Hareket etmek için")]
    [InlineData("pt_BR.UTF-8", "Velocidade", "Para mover")]
    [InlineData("ko_KR.UTF-8", "이동 속도", "이동하려면")]
    [InlineData("C.UTF-8", "Move Speed", "To move")]
    public void TheUpgradePanelAndTutorialTextsFollowTheMachinesLanguage(string lang, string moveSpeed, string toMove)
    {
        string before = Environment.GetEnvironmentVariable("LANG");
        // LANG is process-wide, so it is restored in finally; test parallelization is off for the
        // assembly, so no other test sees the change meanwhile.
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            using var s = new Session();
            Assert.Equal(moveSpeed, s.scene.languages.moveSpeedText.text);
            Assert.Equal(toMove, s.scene.languages.moveJoysticTutorialText.text);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", before);
        }
    }
}
