/*
 * Handles Google Play Games sign-in and score reporting for one leaderboard. Other code reaches
 * the single object through the static Instance property, which Awake sets. Start activates the
 * platform, so the other methods expect Start to have run. Both sign-in paths submit
 * PackageManager.GetAllStar as the score once authentication succeeds. LogIn then opens the
 * leaderboard UI, while LogInWOShow does not. OnShowLeaderBoard falls back to LogIn when no user
 * is signed in, and a successful LogIn returns to it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Leaderboard : MonoBehaviour
{
    private static Leaderboard m_sInstnace = null;

    public static Leaderboard Instance { get => m_sInstnace; }

    private void Awake()
    {
        // A later instance's Awake overwrites this, so Instance always refers to the most recently
        // awakened object.
        m_sInstnace = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate the Google Play Games platform
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();        
    }

    public void LogInWOShow()
    {
        AdmobController.Instance.NotGoodToShowFocus();
        // Goes through Unity's Social API instead of PlayGamesPlatform.Instance, so it reaches
        // Play Games only after Activate in Start has run.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                OnSubmitScore(PackageManager.Instance.GetAllStar());
            }
            else
            {
                // Haven't login yet
            }
        });
    }

    public void LogIn()
    {
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                OnSubmitScore(PackageManager.Instance.GetAllStar());
                // Reached only on success. OnShowLeaderBoard now sees an authenticated user and
                // opens the UI instead of calling LogIn again.
                OnShowLeaderBoard();
            }
            else
            {
                // Haven't login yet
            }
        });
    }

    public void OnShowLeaderBoard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            LogIn();
        }
    }

    public void OnSubmitScore(int score)
    {
        // With no signed-in user the score is dropped without a retry. The callback below ignores
        // its result, so a failed report is also lost.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(score, GlobalConfig.LEADERBOARD_ID, (bool success) =>
            {
                if (success)
                {

                }
                else
                {

                }
            });
        }
    }

    public void OnLogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
}
