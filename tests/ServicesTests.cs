/*
 * Checks the end of a round and the services around it: death and the high score, the replay and
 * reward paths, the rate dialog across starts, sign-in and the leaderboard, and the remove-ads
 * purchase. Many tests span several starts by calling Restart on one data folder, and most service
 * effects are read from the captured log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void DeathEndsTheRoundPostsTheScoreAndOpensTheReplayMenuTwoSecondsLater()
    {
        using var s = new Session();
        // Movement and fire are held and a gun panel is opened before death, so the test can see
        // that dying releases and closes them all.
        s.Do("play Ann", "move 1 0", "fire 0 1", "wait 0.5");
        s.player.EarnExp(300);
        s.gui.SetUpGuns5Panel(true);
        s.PlayAndDie();
        Assert.Equal(GameState.GameOver, s.game.gameState);
        Assert.False(s.gui.gunsT5.gameObject.activeInHierarchy);
        Assert.False(FireJoystick.isDown);
        Assert.Equal(Vector2.zero, MoveJoystick.direction);
        Assert.False(s.gui.inGamePanel.gameObject.activeInHierarchy);
        // Dying posts the total experience as the high score and removes the tank from the list.
        Assert.Equal(s.player.myStats.totalExp, Items.HighScore);
        Assert.DoesNotContain(s.player, s.game.allPlayers);
        Assert.False(s.gui.menuReplayBottom.gameObject.activeInHierarchy);
        // The replay menu opens 2 seconds after death; the reward video button stays hidden
        // because no reward video is ever available, and an ad is requested.
        s.Do("wait 2");
        Assert.True(s.gui.menuReplayTop.gameObject.activeInHierarchy && s.gui.menuReplayBottom.gameObject.activeInHierarchy);
        Assert.False(s.gui.incentivizedVideoButton.activeInHierarchy);
        Assert.Contains("Ads: no ad network, no ad shown", s.Log);
    }

    [Fact]
    public void AScoreBelowTheHighScoreLeavesIt()
    {
        using var s = new Session();
        Items.HighScore = 500;
        // A posted score replaces the high score only when it is higher.
        GameServicesController.PostScoreToLeaderboard(100);
        Assert.Equal(500, Items.HighScore);
        GameServicesController.PostScoreToLeaderboard(900);
        Assert.Equal(900, Items.HighScore);
    }

    /// <summary>
    /// Three starts on one folder, the third with seed 3; Restart quits the first two rather than
    /// disposing them.
    /// </summary>
    static Session ThirdStart() => new Session().Restart().Restart(3);

    static int RateDialogs(Session s) => Regex.Matches(s.Log, "Rate dialog: ").Count;

    [Fact]
    public void TheRateDialogShowsAtTheFirstGameOverFromTheThirdStartOn()
    {
        var first = new Session();
        first.PlayAndDie();
        first.Do("wait 2.5");
        // No dialog appears at the first or second start, even 2.5 seconds after game over, which
        // is past the replay menu's 2-second delay.
        Assert.Equal(0, RateDialogs(first));
        var second = first.Restart();
        second.PlayAndDie();
        second.Do("wait 2.5");
        Assert.Equal(0, RateDialogs(second));
        using var third = second.Restart(3);
        third.PlayAndDie();
        // On the third start the first game over shows the dialog, and a second game over in the
        // same run does not.
        third.Do("wait 2.5", "replay", "wait 0.5");
        third.PlayAndDie();
        third.Do("wait 2.5");
        Assert.Equal(1, RateDialogs(third));
        Assert.Contains("Rate dialog: Rate Us | If you enjoy the game, would you rate it? | [Rate] [Later] [No, thanks]", third.Log);
    }

    [Theory]
    [InlineData(MNDialogResult.RATED, 0)]
    [InlineData(MNDialogResult.DECLINED, 0)]
    [InlineData(MNDialogResult.REMIND, 1)]
    public void OnlyARemindAnswerLetsTheRateDialogComeBack(MNDialogResult answer, int shownNextRun)
    {
        var third = ThirdStart();
        // The static answer is set before the dialog is shown, so the game takes it as the user's
        // choice.
        MobileNativeRateUs.answer = answer;
        third.PlayAndDie();
        third.Do("wait 2.5");
        Assert.Equal(1, RateDialogs(third));
        using var fourth = third.Restart(4);
        fourth.PlayAndDie();
        fourth.Do("wait 2.5");
        // Only REMIND lets the fourth start show the dialog again.
        Assert.Equal(shownNextRun, RateDialogs(fourth));
    }

    [Fact]
    public void ReplayPutsThePlayerBackInAtLevelOneWithTheDefaultGunAndReArmsTheTanks()
    {
        using var s = new Session();
        s.Do("play Ann", "wait 0.5");
        s.player.EarnExp(s.game.LevelToScore(12));
        s.Do("gun 3");
        Vector2 diedAt = s.player.Position;
        s.PlayAndDie();
        // Replay is refused until its menu appears 2 seconds after death.
        Assert.Contains("not on the screen", s.Do("replay"));
        // This snapshots each tank's gun and level at the moment of death; Zip below stops at
        // these 25 entries.
        var arms = s.game.allPlayers.Select(p => (p.myStats.gunType, p.myStats.level)).ToList();
        s.Do("wait 2", "replay");
        Assert.Equal(GameState.InGame, s.game.gameState);
        Assert.Equal(1, s.player.myStats.level);
        Assert.Equal(GunTypes.defaultGun, s.player.myStats.gunType);
        Assert.Equal(s.player.myStats.maxLive, s.player.myStats.live);
        Assert.NotEqual(diedAt, s.player.Position);
        Assert.Contains(s.player, s.game.allPlayers);
        Assert.True(s.gui.inGamePanel.gameObject.activeInHierarchy);
        Assert.False(s.gui.menuReplayBottom.gameObject.activeInHierarchy);
        // At least one tank has been re-armed with a different gun or level.
        Assert.Contains(s.game.allPlayers.Take(25).Zip(arms), pair => (pair.First.myStats.gunType, pair.First.myStats.level) != pair.Second);
    }

    [Fact]
    public void TheRewardStartsThePlayerAtLevelTenWithTheTierTwoGunsOpen()
    {
        using var s = new Session();
        s.PlayAndDie();
        s.Do("wait 2", "reward", "wait 0.1");
        Assert.Equal(GameState.InGame, s.game.gameState);
        Assert.Equal(10, s.player.myStats.level);
        Assert.True(s.player.myStats.totalExp >= s.game.LevelToScore(10));
        // The reward path puts the player in at level 10 with the tier-two guns on offer.
        Assert.True(s.gui.gunsT2.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheLeaderboardsButtonSignsInThenShowsTheBoardWithTheBestScore()
    {
        using var s = new Session();
        // The first press only signs in and does not show the board.
        s.Do("leaderboards");
        Assert.Contains("Play Games: signed in", s.Log);
        Assert.True(Social.localUser.authenticated);
        Assert.DoesNotContain("Leaderboard YOUR_LEADERBOARD_ID", s.Log);
        s.Do("play Ann", "wait 0.5");
        s.player.EarnExp(250);
        s.PlayAndDie();
        s.Do("leaderboards");
        // After a game, a press shows the board with the high score.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: best score " + s.player.myStats.totalExp, s.Log);
    }

    [Fact]
    public void TheSecondStartSignsInAndAsksTheBoardForThePlayersScore()
    {
        var first = new Session();
        first.Do("wait 0.5");
        // The first start does not sign in; the second signs in on its own within half a second
        // and asks for the player's score.
        Assert.False(Social.localUser.authenticated);
        using var second = first.Restart();
        second.Do("wait 0.5");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Play Games: scores asked of YOUR_LEADERBOARD_ID", second.Log);
    }

    [Fact]
    public void RemoveAdsIsDeclinedByTheStoreUnlessItPays()
    {
        // This Session is not disposed because Restart quits it.
        var s = new Session();
        s.Do("noads");
        Assert.Matches("OnPurchaseFailed: FAIL. Product: '.+', PurchaseFailureReason: PaymentDeclined", s.Log);
        Assert.False(Items.IsNoAds);
        Assert.True(s.gui.noAdsButton.activeInHierarchy);

        // This static flag makes the store accept the payment.
        UnityPurchasing.paysForTest = true;
        s.Do("noads");
        Assert.True(Items.IsNoAds);
        Assert.False(s.gui.noAdsButton.activeInHierarchy || s.gui.restoreBtn.activeInHierarchy);
        // The purchase is saved, so after a restart ads stay off and the button stays hidden.
        using var again = s.Restart();
        again.Do("wait 0.1");
        Assert.True(Items.IsNoAds);
        Assert.False(again.gui.noAdsButton.activeInHierarchy);
    }

    [Fact]
    public void RestoreIsNotSupportedOnAndroid()
    {
        using var s = new Session();
        s.Do("restore");
        // Restoring fails, and the log names the platform.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", s.Log);
    }
}
