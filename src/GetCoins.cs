/*
 * Drives a popup offering coins for watching a rewarded ad. Start writes the offer text. After
 * five completed ads, when the coin button is present, Start hides the watch button and the text.
 * ShowRewardedAd plays the ad only if it is ready, and HandleShowResult adds 15 coins, counts the
 * ad and closes the popup on a finished view. CubeHero adds 50 coins once, guarded by a stored
 * flag, and opens an app store page on every call.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Logic behind the "Watch ad to earn coins" pop-up when you press the coin icon

public class GetCoins : MonoBehaviour {

    private int amount = 15;
    private bool showAd;

    private void Start() {
        Debug.Log("AdNumber: " + PlayerPrefs.GetInt("AdNumber", 0));

        GameObject.Find("Description").GetComponent<Text>().text = "Watch an ad and get x" + amount +" coins";
        if (!showAd) {
            // GameObject.Find returns only active objects, so this runs only while the coin button
            // is active.
            if (PlayerPrefs.GetInt("AdNumber", 0) >= 5 && GameObject.Find("GetCoinsButton") != null) {
                GameObject.Find("Watch").SetActive(false);
                GameObject.Find("Description").SetActive(false);
                showAd = true;
            }
        }

    }

    public void Back() {
        gameObject.SetActive(false);
    }


    // Setting the options so what actions happen when ad has finished

    public void ShowRewardedAd() {
        // When no rewarded ad is ready, nothing happens and no message is shown.
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log("The ad was successfully shown.");
            // Coins are added before SaveSystem.SavePlayer is called. AdNumber then moves toward
            // the limit of five checked in Start.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + amount);
            SaveSystem.SavePlayer();
            PlayerPrefs.SetInt("AdNumber", PlayerPrefs.GetInt("AdNumber", 0) + 1);
            gameObject.SetActive(false);
        }
        else if (result == ShowResult.Skipped) {
            Debug.Log("The ad was skipped before reaching the end.");
            GameObject.Find("Description").GetComponent<Text>().text = "The ad was skipped before reaching the end.";
        }
        else if (result == ShowResult.Failed) {
            Debug.LogError("The ad failed to be shown.");
            GameObject.Find("Description").GetComponent<Text>().text = "Failed to load ad";
        }
    }



    public void CubeHero() {
        // The flag makes the 50-coin reward one-time, while the link below opens on every call.
        if (PlayerPrefs.GetInt("CubeHero", 0) == 0) {
            PlayerPrefs.SetInt("CubeHero", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + 50);
            SaveSystem.SavePlayer();
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.NorteNo.CubeJump");
    }
}
