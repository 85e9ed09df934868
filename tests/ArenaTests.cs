/*
 * Drives the arena scene end to end through Session, mostly with the text commands a user types
 * and partly by calling the game's objects directly, then checks object state, the printed status
 * and the captured log. Each test builds its own Session, which seeds Random and points saved data
 * at a fresh folder, and disposes it through using. Where a test restarts, the earlier Session is
 * not disposed because Restart already quits it and hands the same folder to the next one, so only
 * the last Session deletes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    [Fact]
    public void StartUpFillsTheArenaBehindTheStartMenu()
    {
        using var s = new Session();
        // The 25 computer tanks exist before anyone plays; the user's tank joins the list only on
        // play.
        Assert.Equal(25, s.game.allPlayers.Count);
        Assert.All(s.game.allPlayers, p => Assert.False(string.IsNullOrEmpty(p.Name)));
        Assert.Contains(s.game.allPlayers, p => p.myStats.gunType != GunTypes.defaultGun);
        // Shapes are records filed in the 50 by 50 grid of cells, so they are counted by type
        // across every cell; the bounds check shows they reach within 5 of each edge on both axes.
        var shapes = Session.All(StaticEnemyType.Triangle).Concat(Session.All(StaticEnemyType.Square)).Concat(Session.All(StaticEnemyType.Hexagon)).ToList();
        Assert.Equal(380, shapes.Count);
        Assert.True(shapes.Min(e => e.x) < 5 && shapes.Max(e => e.x) > 45 && shapes.Min(e => e.y) < 5 && shapes.Max(e => e.y) > 45);
        Assert.Equal(100, s.game.levelLimits.Count);
        Assert.Contains("open: Start Menu\n", s.Do("status"));

        // Zip pairs positions by index, so this relies on the tank list keeping its order through
        // the wait; every tank must have moved within 2 seconds.
        var before = s.game.allPlayers.Select(p => p.Position).ToList();
        s.Do("wait 2");
        Assert.All(s.game.allPlayers.Zip(before), pair => Assert.NotEqual(pair.Second, pair.First.Position));
    }

    [Fact]
    public void PlayPutsThePlayerInUnderItsName()
    {
        using var s = new Session();
        // The short wait runs a frame after play, which places the name tag over the tank.
        s.Do("play Ann", "wait 0.1");
        Assert.Equal(GameState.InGame, s.game.gameState);
        Assert.Equal("Ann", s.player.Name);
        Assert.Equal("Ann", s.gui.playerNameTxt.text);
        // The name is also saved, which is what lets a restarted session prefill the name field.
        Assert.Equal("Ann", PlayerPrefs.GetString("playerName"));
        Assert.Contains(s.player, s.game.allPlayers);
        Assert.Contains(Session.Clones("Name Tag"), tag => Session.Near(tag.transform.position, s.player.Position) && tag.GetComponent<NameScore>().namee.text == "Ann");
        // Right after play the joystick tutorial is open beside the game panel, and by 5 seconds
        // later it has closed on its own.
        Assert.Contains("open: In Game, Joystick Tutorial\n", s.Do("status"));
        s.Do("wait 5");
        Assert.Contains("open: In Game\n", s.Do("status"));
    }

    [Fact]
    public void TheJoystickTutorialShowsOnTheFirstTwoPlaysOnly()
    {
        // All three plays count against the same saved data because each Restart passes the folder
        // on.
        var first = new Session();
        first.Do("play Ann");
        Assert.True(first.gui.tutorialPanelJoystics.activeInHierarchy);
        var second = first.Restart();
        second.Do("play");
        Assert.True(second.gui.tutorialPanelJoystics.activeInHierarchy);
        using var third = second.Restart();
        third.Do("play");
        Assert.False(third.gui.tutorialPanelJoystics.activeInHierarchy);
    }

    [Fact]
    public void ARestartFindsWhatWasSaved()
    {
        var first = new Session();
        // Do concatenates each command's reply; a bare wait and a one-number move are malformed,
        // and their replies carry the usage hints.
        string slips = first.Do("play Ann", "wait", "move 1", "wait 0.2");
        Assert.Contains("wait S", slips);
        Assert.Contains("move X Y", slips);
        using var second = first.Restart();
        Assert.Contains("name field: Ann\n", second.Do("status"));
        // Two starts have opened the game, and the one play so far is counted under the tutorial
        // key.
        Assert.Equal(2, PlayerPrefs.GetInt("gameOpenCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialPanelJoystick"));
    }

    [Fact]
    public void MovingHoldsTheTankThatWayInsideTheArenaThenItCoasts()
    {
        using var s = new Session();
        s.Do("play Ann");
        // Health is raised so that collisions during the 20-second run cannot end it.
        s.player.myStats.live = s.player.myStats.maxLive = 100000f;
        Vector2 start = s.player.Position;
        s.Do("move 1 0", "wait 1");
        Assert.True(s.player.Position.x - start.x > 1f);
        Assert.True(Mathf.Abs(s.player.Position.y - start.y) < 0.5f);
        s.Do("wait 20");
        // Holding right for 20 seconds reaches the edge, where x is held at exactly 49.5 rather
        // than 50.
        Assert.Equal(49.5f, s.player.Position.x);
        // Here move 0 0 releases the stick; the tank keeps drifting left by more than 0.1 in the
        // next half second and has nearly stopped 2 seconds later.
        s.Do("move -1 0", "wait 1", "move 0 0");
        float letGo = s.player.Position.x;
        s.Do("wait 0.5");
        Assert.True(s.player.Position.x < letGo - 0.1f);
        s.Do("wait 2");
        Assert.True(s.player.MoveVector.magnitude < 0.1f);
    }

    [Fact]
    public void FiringTurnsToTheAimAndShootsEachBarrelAtTheReloadRate()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.1");
        s.player.myStats.UpgradeGunType(GunTypes.fourTileGun);
        // HashSet.Add returns false for a bullet already seen, so each frame's fresh list holds
        // only bullets new since the last frame, and every nonempty one must be a whole volley of
        // four.
        var seen = new System.Collections.Generic.HashSet<StaticEnemy>();
        var volleys = new System.Collections.Generic.List<int>();
        s.Do("fire -1 0");
        for (int frame = 0; frame < 120; frame++)
        {
            s.scene.Wait(1f / 60f);
            var fresh = Session.All(StaticEnemyType.Bullet).Where(b => b.ownerID == s.player.OwnerID && seen.Add(b)).ToList();
            if (fresh.Count > 0)
            {
                Assert.Equal(4, fresh.Count);
                volleys.Add(frame);
            }
        }
        // Aiming at (-1, 0) turns the tank to 90 degrees: the aim's atan2 angle is 180, less 90.
        Assert.Equal(90f, s.player.ForwardAngle, 3);
        // The four-tile gun reloads in 0.35 s, 21 frames.
        Assert.Equal(new[] { 0, 21, 42, 63, 84, 105 }, volleys);
        // After the stick is released, no bullet of the player's beyond those already seen appears
        // in the next half second.
        s.Do("fire 0 0", "wait 0.5");
        Assert.DoesNotContain(Session.All(StaticEnemyType.Bullet), b => b.ownerID == s.player.OwnerID && !seen.Contains(b));
    }

    [Fact]
    public void TheViewPlacesWhatIsInsideTheCameraWindowAndHidesTheRest()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.5");
        Player p = s.player;
        Assert.True(Session.Near(s.game.playerTransform.position, p.Position));
        Assert.Contains(Session.Clones("defaultGun"), gun => Session.Near(gun.transform.position, p.Position));
        // The health bar sits at this offset from the tank; at full health no bar is drawn there,
        // but after damage one is.
        Vector3 barAt = p.Position - new Vector2(0.168f, 0.372f);
        p.myStats.live = p.myStats.maxLive;
        // A 0.02 second wait covers one 1/60 second frame, so the view is redrawn once.
        s.Do("wait 0.02");
        Assert.DoesNotContain(Session.Clones("Health Bar"), bar => Session.Near(bar.transform.position, barAt));
        p.TakeDamage(40f);
        s.Do("wait 0.02");
        barAt = p.Position - new Vector2(0.168f, 0.372f);
        Assert.Contains(Session.Clones("Health Bar"), bar => Session.Near(bar.transform.position, barAt));

        GameManager g = s.game;
        // The camera window is clamped to cells 0 to 49; each triangle whose cell lies inside must
        // have a drawn clone, while unused pooled clones are parked at -100 and left out of the
        // count.
        int minX = (int)Mathf.Clamp(g.minXForCamera, 0, 49), maxX = (int)Mathf.Clamp(g.maxXForCamera, 0, 49);
        int minY = (int)Mathf.Clamp(g.minYForCamera, 0, 49), maxY = (int)Mathf.Clamp(g.maxYForCamera, 0, 49);
        int triangles = Session.All(StaticEnemyType.Triangle).Count(t => (int)t.x >= minX && (int)t.x <= maxX && (int)t.y >= minY && (int)t.y <= maxY);
        Assert.Equal(triangles, Session.Clones("Triangle").Count(t => t.transform.position.x > -100f));
        foreach (Player ai in g.allPlayers.Where(a => !a.IsPlayer()))
        {
            // A computer tank gets a name tag only inside the window, which excludes its low edges
            // and includes its high ones.
            bool inWindow = ai.Position.x > g.minXForCamera && ai.Position.x <= g.maxXForCamera && ai.Position.y > g.minYForCamera && ai.Position.y <= g.maxYForCamera;
            Assert.Equal(inWindow, Session.Clones("Name Tag").Any(tag => Session.Near(tag.transform.position, ai.Position) && tag.GetComponent<NameScore>().namee.text == ai.Name));
        }
    }

    [Fact]
    public void StatusPrintsWhatTheScreenShows()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 1.5");
        string status = s.Do("status");
        Assert.Contains("state: InGame\n", status);
        Assert.Matches(@"player: Ann \| Lvl\. \d+ \| score \d+\n", status);
        // 85.0 is the starting maximum health, the same base the gun-scaling test adds upgrades
        // to.
        Assert.Matches(@"health: [\d.]+ of 85\.0 \| position: \([\d.]+, [\d.]+\) \| gun: defaultGun\n", status);
        Assert.Contains("upgrade counter: ", status);
        Assert.Contains("open: In Game", status);
        Assert.Matches(@"in view: .*Name Tag", status);
        Assert.Equal(10, Regex.Match(status, "leaderboard: (.*)\n").Groups[1].Value.Split(", ").Length);
        Assert.Contains("fps: 16.7 ms (60 fps)\n", status);
    }

    [Fact]
    public void TheFpsLabelReadsTheFrameTimeAtSixtyFramesASecond()
    {
        using var s = new Session();
        // Before any frame has run the label reads a different value; after 2 seconds of 1/60
        // second frames it reads 1000 / 60 = 16.7 ms, as status prints.
        Assert.Equal("1.7 ms (600 fps)", GUI.lastText);
        s.Do("wait 2");
        Assert.Equal("16.7 ms (60 fps)", GUI.lastText);
    }

    [Fact]
    public void TheFacebookButtonOpensThePage()
    {
        using var s = new Session();
        s.Do("facebook");
        // The page button's command opens a web address, which appears in the log as an OpenURL
        // line.
        Assert.Contains("OpenURL https://", s.Log);
    }

    [Fact]
    public void ShareHidesTheGuiWhileCapturingThenSharesAPngWithTheScore()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.5");
        // Share is refused while playing because its button is not on the screen; it works from
        // the menu that opens 2 seconds after death.
        Assert.Contains("not on the screen", s.Do("share"));
        s.player.EarnExp(120);
        s.PlayAndDie();
        s.Do("wait 2", "share");
        Assert.False(s.gui.gameObject.activeInHierarchy);
        s.Do("wait 0.05");
        Assert.True(s.gui.gameObject.activeInHierarchy);
        // Exactly one PNG lands in the session's data folder, named by its capture date and time,
        // and it begins with the standard PNG signature bytes.
        string png = Assert.Single(Directory.GetFiles(s.folder, "*.png"));
        Assert.Matches(@"^\d{4}-\d\d-\d\d-\d{6}\.png$", Path.GetFileName(png));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        // The share intent carries score text that ends in the player's total experience, and then
        // it is started.
        Assert.Matches(@"putExtra\(EXTRA_TEXT, My score .*: " + s.player.myStats.totalExp + " ", s.Log);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", s.Log);
    }
}
