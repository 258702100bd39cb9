using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// Any client that records a kill sends the whole list to everyone, and each receiver replaces its
/// own list with it.
/// </summary>
public class ScoreboardManager : MonoBehaviourPunCallbacks
{
    [System.Serializable]
    public class PlayerScore
    {
        public Player player;
        public int score;
    }

    [SerializeField]
    public GameObject scoreboardPanel;
    [SerializeField]
    private Text scorePrefab; // Prefab for displaying a player's score

    [SerializeField]
    private Transform scoreboardContent; // Content area of the scoreboard

    private PhotonView photonView;

    public static ScoreboardManager Instance;

    public List<PlayerScore> playerScores = new List<PlayerScore>();
    private List<Text> playerScoreUI = new List<Text>(); // Store UI elements for each player's score

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        // The RPCs below go through this component, so a PhotonView must sit on the same object.
        photonView = GetComponent<PhotonView>(); // Correctly assign the PhotonView component
    }

    private void Start()
    {
        if (PhotonNetwork.IsConnected)
        {
                // Safe initialization for the first connection
                if (playerScores.Find(ps => ps.player == PhotonNetwork.LocalPlayer) == null)
                {
                    playerScores.Add(new PlayerScore { player = PhotonNetwork.LocalPlayer, score = 0 });
                }
            
            UpdateScoreboardUI(); // Update UI as soon as scores are initialized
        }
    }

    public void AddKill(Player killer)
    {
        // Find and update killer's score
        PlayerScore killerScore = playerScores.Find(ps => ps.player == killer);
        if (killerScore == null)
        {
            killerScore = new PlayerScore { player = killer, score = 0 };
            playerScores.Add(killerScore);
        }
        // A killer not yet listed starts at 0, so their first kill shows as 1.
        killerScore.score++;

        // The RPC targets All, so SyncScores also runs here and rebuilds the list and UI a second
        // time.
        UpdateScoreboardUI();

        // Sync scores across the network
        photonView.RPC("SyncScores", RpcTarget.All, GenerateScoreData());
    }

    private void UpdateScoreboardUI()
    {
        // Clear and update UI elements
        if (playerScoreUI.Count > 0)
        {
            foreach (var ui in playerScoreUI)
            {
                // Destroy is deferred to the end of the frame, but the list is cleared at once, so
                // old rows are never reused.
                Destroy(ui.gameObject); // Destroy if there are UI elements
            }
        }
        playerScoreUI.Clear();

        int remoteRow = 0; // Remote rows go one below another, under the local row
        foreach (var playerScore in playerScores)
        {
            Text scoreUI = Instantiate(scorePrefab, scoreboardContent);

            if (playerScore.player == PhotonNetwork.LocalPlayer)
            {
                scoreUI.rectTransform.anchoredPosition = new Vector2(0, 0);
            }
            else
            {
                remoteRow++;
                scoreUI.rectTransform.anchoredPosition = new Vector2(0, -50 * remoteRow);
            }
            scoreUI.text = $"{playerScore.player.NickName}: {playerScore.score}";
            playerScoreUI.Add(scoreUI);
        }
    }


    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);

        // Sync scores with the new player
        photonView.RPC("SyncScores", newPlayer, GenerateScoreData());
        // The new player's list comes from the RPC above. This only redraws the local board.
        UpdateScoreboardUI();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        base.OnPlayerLeftRoom(otherPlayer);

        // Remove the player's score from the list if they leave
        PlayerScore playerScore = playerScores.Find(ps => ps.player == otherPlayer);
        if (playerScore != null)
        {
            // Only the local list changes here, and no RPC is sent.
            playerScores.Remove(playerScore);
            UpdateScoreboardUI();
        }
    }

    // This method is called on all clients to sync scores
    [PunRPC]
    private void SyncScores(string scoreData)
    {
        // Replaces rather than merges, so any player absent from the data drops out of the local
        // list.
        playerScores.Clear();

        // Parse the score data string
        string[] scores = string.IsNullOrEmpty(scoreData) ? new string[0] : scoreData.Split(',');
        // Reads "actor,score" pairs, and a trailing lone value is ignored. For example, "3,2,5,0"
        // gives actor 3 two kills and actor 5 none.
        for (int i = 0; i + 1 < scores.Length; i += 2)
        {
            int actorNumber;
            int score;
            if (!int.TryParse(scores[i], out actorNumber) || !int.TryParse(scores[i + 1], out score))
            {
                // A pair that fails to parse is skipped, and the rest still load.
                continue;
            }

            Player player = PhotonNetwork.CurrentRoom.GetPlayer(actorNumber);
            // Actors no longer in the room are dropped.
            if (player == null)
            {
                continue;
            }
            playerScores.Add(new PlayerScore { player = player, score = score });
        }

        UpdateScoreboardUI();
    }

    private string GenerateScoreData()
    {
        // Creates the string that contains all player IDs and their scores
        string scoreData = "";
        foreach (var playerScore in playerScores)
        {
            // Actors 1 and 4 with 2 and 0 kills give "1,2,4,0". An empty list gives "", which
            // SyncScores reads as no scores.
            scoreData += playerScore.player.ActorNumber + "," + playerScore.score;
            // Puts a comma only between pairs, never after the last one.
            if (playerScores.IndexOf(playerScore) < playerScores.Count - 1)
            {
                scoreData += ",";
            }
        }
        return scoreData;
    }
}
