/*
 * Shows a top-ten list of names once per second during play. MyUpdate, which a caller must run
 * each frame, copies each player's name, totalExp and player flag from GameManager.allPlayers into
 * reused PlayerLeader slots. It then sorts the slots by score, highest first, rebuilds the text
 * and colors the local player's name. Start creates the slots once, enemyCount + 1 of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class LeaderboardPanel : MonoBehaviour
{
    StringBuilder sb;
    public Text leaderList;

    List<PlayerLeader> playerList;
    float updateTime = 1;


    void Start()
    {
        playerList = new List<PlayerLeader>();
        // One slot for each enemy plus one for the player, so allPlayers must not hold more
        // entries than this.
        for (int i = 0; i < GameManager.enemyCount + 1; i++)
        {
            playerList.Add(new PlayerLeader());
        }
        sb = new StringBuilder();
    }

    public void MyUpdate()
    {
        if (GameManager.instance.gameState != GameState.InGame)
            return;

        // Countdown in seconds; at 60 fps, about 60 frames pass between refreshes.
        updateTime -= Time.deltaTime;

        if (updateTime <= 0)
        {
            updateTime = 1f;
            List<Player> allPlayers = GameManager.instance.allPlayers;
            // Clears the builder so it can be reused instead of allocating a new one each refresh.
            sb.Remove(0, sb.Length);

            for (int i = 0; i < allPlayers.Count; i++)
            {
                playerList[i].name = allPlayers[i].Name;
                playerList[i].score = allPlayers[i].myStats.totalExp;
                if (allPlayers[i].IsPlayer())
                {
                    playerList[i].isPlayer = true;
                }
                else
                {
                    playerList[i].isPlayer = false;
                }
            }

            // Uses PlayerLeader.CompareTo, so the highest totalExp comes first.
            playerList.Sort();

            for (int i = 0; i < 10; i++) 
            {
                if (playerList[i].isPlayer)
                {
                    sb.AppendLine("<color=#DE4D4EFF>" + playerList[i].name + "</color>");
                }
                else
                {
                    sb.AppendLine(playerList[i].name);
                }
            }

            leaderList.text = sb.ToString();
        }
    }
}

public class PlayerLeader : System.IComparable<PlayerLeader>
{
    public string name;
    public int score;
    public bool isPlayer;

    public PlayerLeader()
    {
        this.name = string.Empty;
        this.score = 0;
        this.isPlayer = false;
    }
    /// <summary>
    /// Compares other with this, reversing the usual order, so the sort is descending: scores 5 and
    /// 9 end up as 9, then 5.
    /// </summary>
    public int CompareTo(PlayerLeader other)
    {
        return other.score.CompareTo(this.score);
    }
}
