/*
 * Wraps Google Play Games leaderboards and achievements on top of Unity's Social API. Start
 * activates the platform and, when both inspector flags are set, signs in silently with no
 * callback. Score and achievement reports return early unless the player is already signed in. The
 * show methods sign in first and open the UI from the success callback. The Put helpers read
 * progress from GameData and send it to LeaderBoards by index: 0 for level, 1 for stars, 2 for
 * coins.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GPSManager : Rooster.SingletonGame<GPSManager>
{
    public bool IsActive;
    public bool IsAuthenticate;
    public List<string> LeaderBoards;

    void Start()
    {
        if (IsActive)
        {
            PlayGamesPlatform.Activate();
            if (IsAuthenticate)
            {
                if (!PlayGamesPlatform.Instance.IsAuthenticated())
                {

                    Authenticate(null);

                }
            }
        }
    }

    /// <summary>
    /// The callback runs only on a successful sign-in; a failed sign-in is silent, so a show
    /// request just does nothing.
    /// </summary>
    void Authenticate(System.Action callback)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success && callback != null)
            {
                callback();
            }
        });
    }

    public void AuthenticateAndShowLeaderBoard()
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Authenticate(ShowAllLeaderBoard);
        }
        else
        {
            ShowAllLeaderBoard();
        }
    }

    public void ShowLeaderBoard(string leaderBoard)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoard);
    }

    public void ShowAllLeaderBoard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void UnLockAchievement(string achievement, System.Action callBackSuccess)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }

        PlayGamesPlatform.Activate();
        // Reporting 100 percent progress unlocks the achievement; callBackSuccess fires only when
        // the report succeeds.
        Social.ReportProgress(achievement, 100.0, (bool success) =>
        {
            if (success && callBackSuccess != null)
            {
                callBackSuccess();
            }
        });
    }

    public void ShowAchievementUI()
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Authenticate(Social.ShowAchievementsUI);
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void PutLevel(int lv, string leaderBoard)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }
        PlayGamesPlatform.Activate();
        Social.ReportScore(lv, leaderBoard, (bool success) =>
        {
        });
    }

    public void PutCoin(long coin, string leaderBoard)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }

        PlayGamesPlatform.Activate();
        Social.ReportScore(coin, leaderBoard, (bool success) =>
        {
        });
    }

    public void PutStar(int star, string leaderBoard)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }

        PlayGamesPlatform.Activate();
        Social.ReportScore(star, leaderBoard, (bool success) =>
        {
        });
    }

    public void PutLevel()
    {
        int world = GameData.GetMapCurrent();
        int lv = GameData.GetLevelCurrent();

        // Flattens world and level into one running level number; with a MaxLevelInOneWorld of 7,
        // world 3 level 2 gives 7 * 2 + 2 = 16.
        int level = GameData.MaxLevelInOneWorld * (world - 1) + lv;
        PutLevel(level, LeaderBoards[0]);
    }

    /// <summary>
    /// Sums all 7 levels of each earlier world and levels 1..current of the current one. World 2,
    /// level 3 reads 10 entries. LeaderBoards[1] is the star board.
    /// </summary>
    public void PutTotalStar()
    {
        int world = GameData.GetMapCurrent();
        int lv = GameData.GetLevelCurrent();
        int totalStar = 0;

        for (int i = 1; i <= world; i++)
        {
            // Earlier worlds count every level up to MaxLevelInOneWorld; the current world stops
            // at the current level, so world 1 level 4 sums the stars of levels 1 to 4.
            for (int j = 1; j <= (i < world ? GameData.MaxLevelInOneWorld : lv); j++)
            {
                totalStar += GameData.GetStarLevel(i, j);
            }
        }

        PutStar(totalStar, LeaderBoards[1]);
    }

    /// <summary>
    /// Coins go to the third entry, so LeaderBoards needs at least three items before this is
    /// called.
    /// </summary>
    public void PutTotalCoin()
    {
        PutCoin(GameData.GetTotalCoin(), LeaderBoards[2]);
    }



}
