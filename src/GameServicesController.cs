/*
 * Connects the game to Google Play Games. Start activates the platform, and ShowLeaderboards signs
 * the user in if needed before showing the leaderboard. The static PostScoreToLeaderboard raises
 * the high score kept in Items and reports the score only when signed in. If
 * Items.IsNewLeaderboard is set at sign-in, the player's score on the previous board is copied
 * into the high score before posting.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine;


public class GameServicesController : MonoBehaviour {

    bool isIOSAuthenticated;
    string leaderBoardNameIOS = "YOUR_IOS_LEADERBOARD_ID";
    void Start()
    {
        PlayGamesPlatform.Activate();
    }

    void ProcessIOSAuthentication(bool a_success)
    {
        if (a_success)
        {
            isIOSAuthenticated = true;

        }

        else
        {
            isIOSAuthenticated = false;
        }

    }




   

    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    if (Items.IsNewLeaderboard)
                    {
                        // Asks for a single player-centred entry from the all-time public scores.
                        // IsNewLeaderboard is cleared only when a player score comes back, so a
                        // missing score is tried again at the next sign-in.
                        PlayGamesPlatform.Instance.LoadScores("YOUR_PREVIOUS_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, ((LeaderboardScoreData data) => {
                            if (data.PlayerScore != null)
                            {
                                if (Items.HighScore < data.PlayerScore.value)
                                {
                                    Items.HighScore = (int)data.PlayerScore.value;
                                    PostScoreToLeaderboard(Items.HighScore);
                                    PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                                }
                                else
                                {
                                    PostScoreToLeaderboard(Items.HighScore);
                                }
                                Items.IsNewLeaderboard = false;
                            }
                        }));
                    }
                    else
                    {
                        PostScoreToLeaderboard(Items.HighScore);
                        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                    }
                }
            });
        }
    }


    /// <summary>
    /// The high score in Items only ever rises, but the given score is reported unchanged. The
    /// report's success result is ignored.
    /// </summary>
    public static void PostScoreToLeaderboard(int score)
    {
        if (score > Items.HighScore)
        {
            Items.HighScore = score;
        }
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success =>
            {

            });
        }

    }



}
