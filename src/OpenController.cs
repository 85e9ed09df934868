/*
 * Counts app launches in PlayerPrefs and uses the count for two one-time actions. On exactly the
 * second launch it signs in to the social service and posts the saved high score, first syncing it
 * with the leaderboard when Items.IsNewLeaderboard is set. From the third launch on, the first
 * GameOver of each run shows a rate dialog until the user rates or declines.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;

public class OpenController : MonoBehaviour
{
    private int openCount;
    private int gameOverCount;

    public static OpenController instance;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start () {
        gameOverCount = 0;
        // The launch count is stored before anything else, so it counts this launch even if
        // sign-in fails.
        openCount = PlayerPrefs.GetInt("gameOpenCount", 0);
        openCount++;
        PlayerPrefs.SetInt("gameOpenCount", openCount);

        // Waits briefly before signing in.
        yield return new WaitForSeconds(0.1f);

        if (openCount == 2)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (Items.IsNewLeaderboard)
                    {
                        // Loads one all-time public score centered on the player. The higher of
                        // the local and remote scores is kept and posted, and the flag is cleared
                        // only when the server returned a score.
                        PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
                        {
                            if (data.PlayerScore != null)
                            {
                                if (Items.HighScore < data.PlayerScore.value)
                                {
                                    Items.HighScore = (int)data.PlayerScore.value;
                                }
                                GameServicesController.PostScoreToLeaderboard(Items.HighScore);
                                Items.IsNewLeaderboard = false;
                            }
                        });
                    }
                    else
                    {
                        GameServicesController.PostScoreToLeaderboard(Items.HighScore);
                    }
                }
            });
        }
    }

    public void GameOver()
    {
        gameOverCount++;
        // Only the first game over in each run can show the prompt.
        if (gameOverCount > 1)
        {
            return;
        }

        if (openCount > 2 && PlayerPrefs.GetInt("isRate", 0) == 0)
        {
            MobileNativeRateUs m = new MobileNativeRateUs(LanguageTexts.GetText("RateTitle"), LanguageTexts.GetText("RateMessage"), LanguageTexts.GetText("YesTitle"), LanguageTexts.GetText("LaterTitle"), LanguageTexts.GetText("NoTitle"));
            m.SetAppleId("YOUR_APPLE_APP_ID");
            m.SetAndroidAppUrl("market://details?id=com.example.armor");
            m.OnComplete += OnRatePopUpClose;
            m.Start();
        }
    }

    private void OnRatePopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            // Both rating and declining stop future prompts. Remind leaves the flag at 0, so the
            // first game over of a later run asks again.
            case MNDialogResult.RATED:
                PlayerPrefs.SetInt("isRate", 1);
                break;
            case MNDialogResult.REMIND:
                break;
            case MNDialogResult.DECLINED:
                PlayerPrefs.SetInt("isRate", 1);
                break;
        }
    }
}
