using UnityEngine;
using System.Collections;

public class Log : MonoBehaviour {

    public static Log instance;
    private string secretKey = "YOUR_SECRET_KEY"; 
    public string addLogURL = "http://logs.example/QueensGardenLogs/LogLevel.php?";
    public string addGameLogURL = "http://logs.example/QueensGardenLogs/LogGame.php?";

    public void Start()
    {
        // The last Log to start becomes the shared instance, and the start-of-game record is sent
        // at once, so the active player must already be loaded.
        instance = this;
        LogStartGame();
    }

    /// <summary>
    /// Sends the end-of-level statistics for the current board; Main.main.player and Board.board
    /// must both exist when this runs.
    /// </summary>
    public void LogLevel()
    {
        StartCoroutine("PostScores");
    }

    IEnumerator PostScores()
    {
        // Text values are escaped, so a player name holding '&', '=' or spaces stays one field.
        string post_url = addLogURL + 
            "Level=" + Main.main.player.Level +
            "&TotalGold=" + Board.board.Statistics.TotalGold() +
            "&Time=" + (int)Board.board.Statistics.TimePlaying +
            "&Movements=" + Board.board.Statistics.Movements +
            "&Matchs=" + Board.board.Statistics.Matchs +
            "&Shuffle=" + Board.board.Statistics.Shuffle +
            "&Joker=" + Board.board.Statistics.Joker +
            "&Bomb=" + Board.board.Statistics.Bomb +
            "&Power1=" + Board.board.Statistics.Power1 +
            "&Power2=" + Board.board.Statistics.Power2 +
            "&Power3=" + Board.board.Statistics.Power3 +
            "&Power4=" + Board.board.Statistics.Power4 +
            "&PlayerName=" + System.Uri.EscapeDataString(Main.main.player.Name);

        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        // The coroutine pauses here until the request ends; a failure is only printed and is never
        // retried.
        yield return hs_post; // Wait until the download is done

        if (hs_post.error != null)
        {
            print("There was an error posting the Level Log: " + hs_post.error +" - "+post_url);
        }
    }

    public void LogBuyItem(string _name)
    {
        StartCoroutine(PostBuyItem(_name));
    }

    public void LogStartGame()
    {
        StartCoroutine(PostStartGame());
    }

    /// <summary>
    /// Records a purchase with the item name as the message, along with the player's time, level
    /// and gold at that moment.
    /// </summary>
    public IEnumerator PostBuyItem(string _name)
    {
        string post_url = addGameLogURL +
            "GameTime=" + (int)Main.main.player.GameTime +
            "&PlayerName=" + System.Uri.EscapeDataString(Main.main.player.Name) + 
            "&Level=" + Main.main.player.Level +
            "&Gold=" + Main.main.player.Gold + 
            "&Message=" + System.Uri.EscapeDataString(_name);

        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        if (hs_post.error != null)
        {
            print("There was an error posting the Log Buy Item: " + hs_post.error + " - " + post_url);
        }
    }

    /// <summary>
    /// Same record as a purchase, with the fixed message StartGame.
    /// </summary>
    public IEnumerator PostStartGame()
    {
        string post_url = addGameLogURL +
            "GameTime=" + (int)Main.main.player.GameTime +
            "&PlayerName=" + System.Uri.EscapeDataString(Main.main.player.Name) +
            "&Level=" + Main.main.player.Level + 
            "&Gold=" + Main.main.player.Gold+
            "&Message=StartGame";

        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        if (hs_post.error != null)
        {
            print("There was an error posting the Start Game: " + hs_post.error + " - " + post_url);
        }
    }
}
