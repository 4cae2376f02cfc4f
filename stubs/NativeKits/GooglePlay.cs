// Stand-in for the Android native kit's Google Play sign-in and leaderboards (and the iOS Game Center call): no services, best scores kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidNativeSettings
{
    static AndroidNativeSettings instance;
    public static AndroidNativeSettings Instance => instance ??= new AndroidNativeSettings();

    public bool EnableGamesAPI;
    public string base64EncodedPublicKey;
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
    public int code;
}

public class GooglePlayConnection
{
    static GooglePlayConnection instance;
    public static GooglePlayConnection Instance => instance ??= new GooglePlayConnection();

    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    // A test sets this to make the next Connect fail (with code 4); it goes back to false after that Connect.
    public static bool NextConnectFails;

    public void Connect()
    {
        bool ok = !NextConnectFails;
        NextConnectFails = false;
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = ok, code = ok ? 0 : 4 });
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded;
}

public class GPLeaderBoard
{
    public string Id;
    public long BestScore;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    // Each leaderboard submitted to, by id, with its best score.
    public static Dictionary<string, GPLeaderBoard> LeaderBoards = new Dictionary<string, GPLeaderBoard>();

    public void LoadLeaderBoards()
    {
        ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = true });
    }

    public GPLeaderBoard GetLeaderBoard(string id)
    {
        return LeaderBoards.TryGetValue(id ?? "", out GPLeaderBoard board) ? board : null;
    }

    public void SubmitScoreById(string id, long score, string tag)
    {
        id = id ?? "";
        if (!LeaderBoards.TryGetValue(id, out GPLeaderBoard board))
            LeaderBoards[id] = board = new GPLeaderBoard { Id = id, BestScore = score };
        if (score > board.BestScore) board.BestScore = score;
        Engine.Record("leaderboard", "submitted " + score + " to " + id + ", best " + board.BestScore);
    }

    public void ShowLeaderBoardsUI()
    {
        Engine.Record("leaderboard", "leaderboards shown");
    }
}

public static class GameCenterManager
{
    public static void LoadLeaderboardInfo(string leaderboardId) { }
}
