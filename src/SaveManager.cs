using UnityEngine;
using UnityEngine.SocialPlatforms;

//save and high scores manager
public class SaveManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Awake()
    {
        SaveSystem.LoadPlayer();
        // Activate must run before Authenticate so that Social calls go to Google Play Games.
        GooglePlayGames.PlayGamesPlatform.Activate();
        SignIn();
    }

    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            // ReportAll runs whether or not sign-in succeeded.
            SaveSystem.ReportAll();
        });
    }
   public void LeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
    public void Review()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Quaratec.CubeGame");
    }
}
