/*
 * Shows a Unity Ads banner unless the stored "NoAds" value equals 4972. Start initializes ads and
 * starts a coroutine that checks every half second until the placement is ready, then shows the
 * banner. Update hides the banner and stops that polling whenever the value matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class BannerAd : MonoBehaviour
{
	public string bannerPlacement = "banner";
	public bool testMode;
	public const string gameID = "YOUR_GAME_ID";

	void Start()
	{
		if (PlayerPrefs.GetInt("NoAds", 0) != 4972) {
			Advertisement.Initialize(gameID, testMode);
			StartCoroutine(ShowBannerWhenReady());
		}
	}

	IEnumerator ShowBannerWhenReady()
	{
		while (!Advertisement.IsReady(bannerPlacement)) {
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Banner.Show(bannerPlacement);
		print("Shown");
	}

	void Update()
	{
		if (PlayerPrefs.GetInt("NoAds", 0) == 4972) {
			HideBanner();
		}
	}

	public void HideBanner()
	{
		// Stops the readiness coroutine first, so a banner cannot be shown after it has been
		// hidden.
		StopAllCoroutines();
		Advertisement.Banner.Hide(true);
	}
}
