/*
 * These tests load a scene after prefs are set, run frames and check the prefs, the player.cube
 * save, Social's recorded reports, audio and UI state. Menu is the usual entry point. It clears
 * Purchaser's static store, stamps today as "Time" so Rewards pays nothing, applies the caller's
 * prefs and saves them for SaveManager to restore. Game.Go reloads a scene on the same engine, so
 * prefs, Social and Advertisement state carry over. Menu and Game.Load instead start over with a
 * new data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

// Splash, menu, leaderboards, high scores, music and the menu cube (jobs 1, 3, 4, 5, 25, 26, 27).
public partial class MenuTests
{
    // The menu loaded on a fresh engine. The caller's prefs are saved to player.cube, as SaveManager
    // restores the prefs from it; "Time" is today unless the caller sets it, so no reward is paid.
    static Menu Menu(Action prefs = null)
    {
        // Purchaser keeps its store in a static field; a fresh engine needs a fresh store.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Order matters. "Time" is set before the caller's action so that a caller can override
        // it. SavePlayer runs last so the save holds every pref set here.
        Game.Load("Menu", () => { PlayerPrefs.SetString("Time", Day(0)); prefs?.Invoke(); SaveSystem.SavePlayer(); });
        return Game.Find<Menu>("Menu");
    }
    /// <summary>
    /// Midnight of the day ago days back, in DateTime.ToBinary form: the form Rewards is checked to
    /// store in "Time".
    /// </summary>
    static string Day(int ago) => DateTime.Today.AddDays(-ago).ToBinary().ToString();
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    static string Scene => SceneManager.GetActiveScene().name;
    static bool Logged(string s) => Debug.logs.Any(l => l != null && l.Contains(s));
    /// <summary>
    /// Reads player.cube back from persistentDataPath, so a test can compare the saved PlayerData
    /// with the prefs.
    /// </summary>
    static PlayerData Saved()
    {
        using var s = File.OpenRead(Path.Combine(Application.persistentDataPath, "player.cube"));
        return (PlayerData)new BinaryFormatter().Deserialize(s);
    }
    /// <summary>
    /// Sets Scene0, Scene1 and so on in argument order. Scores(97, 0, 110) sets Scene0 = 97, Scene1
    /// = 0 and Scene2 = 110.
    /// </summary>
    static void Scores(params int[] s) { for (int i = 0; i < s.Length; i++) PlayerPrefs.SetInt("Scene" + i, s[i]); }
    /// <summary>
    /// Gives an empty array for a board that never received a report.
    /// </summary>
    static long[] Board(string id) => Social.scores.TryGetValue(id, out var l) ? l.ToArray() : new long[0];
    static GameObject[] Music => GameObject.FindGameObjectsWithTag("Music");

    [Fact]
    public void SplashFadesTheCameraThenLoadsTheMenuAfter5_2Seconds()
    {
        // The red channel of the camera background is checked at 3.3 s and again at 3.8 s, so the
        // fade is in progress. The scene is still Splash at 5.1 s and must switch within the next
        // 0.2 s.
        Game.Load("Splash");
        Game.Run(3.3f);
        Assert.Equal(0.22353f, Camera.main.backgroundColor.r, 4);
        Game.Run(0.5f);
        Assert.Equal(0.14118f, Camera.main.backgroundColor.r, 4);
        Game.Run(1.3f);
        Assert.Equal("Splash", Scene);
        Game.Until(() => Scene == "Menu", 0.2f);
        Assert.InRange(Time.time, 5.2f, 5.3f);
        // The menu's components are looked up only after one more frame.
        Engine.Step();
        Assert.NotNull(Game.Find<Menu>("Menu"));
        Game.NoErrors();
    }

    [Fact]
    public void StartSignsInReportsEveryBoardAndTheOverallAndTheButtonsShowBoardsAndReview()
    {
        Menu(() =>
        {
            // Scene0 97, Scene2 110 and Scene5 12 are expected on the boards below. The unlock
            // prefs set next belong to the setup behind the achievement check.
            Scores(97, 0, 110, 0, 0, 12);
            PlayerPrefs.SetString("Themes", "1111");
            for (int i = 0; i <= 60; i++) PlayerPrefs.SetInt("Store" + i, 1);
            for (int i = 0; i < 9; i++) PlayerPrefs.SetInt("Shape" + i, i == 0 ? 1 : 0);
        });
        // Sign-in must have happened during the menu's start, before any frame is run.
        Assert.True(Social.localUser.authenticated && GooglePlayGames.PlayGamesPlatform.active);
        // SaveManager's sign-in, then Menu.ReportAll, then NotificationPanel's one-time overall.
        Assert.Equal(new long[] { 97 }, Board("LEADERBOARD_ID_ENDLESS"));
        Assert.Equal(new long[] { 110 }, Board("LEADERBOARD_ID_CHECKPOINT"));
        Assert.Equal(new long[] { 12 }, Board("LEADERBOARD_ID_DOUBLE"));
        Assert.Equal(new long[] { 6000 }, Board("LEADERBOARD_ID_OVERALL"));
        Assert.Equal(new long[] { 97 }, Board("LEADERBOARD_CLASSIC_ID"));
        Assert.Equal(new long[] { 110 }, Board("LEADERBOARD_RACE_ID"));
        Assert.Equal(new long[] { 6000, 6000 }, Board("LEADERBOARD_OVERALL_ID_2"));
        Assert.Equal(1, Pref("PlayGames"));
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_FULLY_COMPLETED_ID"]);
        // The one-time notification resets a Scene2 best above 100.
        Assert.Equal(666, Pref("Reward"));
        Assert.Equal(0, Pref("Scene2"));

        // LeaderBoard logs each board's score, and Review opens the store page.
        var sm = Game.Find<SaveManager>("SaveManager");
        sm.LeaderBoard();
        Assert.Contains("[Social]   LEADERBOARD_CLASSIC_ID: 97", Debug.logs);
        sm.Review();
        Assert.Contains("com.Quaratec.CubeGame", Application.openedURL);
        Game.NoErrors();
    }

    [Fact]
    public void AFailedReportClearsPlayGamesSoTheNextMenuStartReportsAgainUntilOneSucceeds()
    {
        // Social.succeed is false while the first menu starts. Its report is still recorded on the
        // board, but PlayGames stays 0 and no achievement progress is made.
        Menu(() => { Scores(5); Social.succeed = false; });
        Assert.Equal(0, Pref("PlayGames"));
        Assert.Empty(Social.progress);
        Social.succeed = true;
        // The second start succeeds and reports 5 again, so the board holds 5, 5 and PlayGames
        // becomes 1. The third start adds nothing, so the length stays 2.
        Game.Go("Menu");
        Assert.Equal(1, Pref("PlayGames"));
        Assert.Equal(new long[] { 5, 5 }, Board("LEADERBOARD_CLASSIC_ID"));
        Game.Go("Menu");
        Assert.Equal(2, Board("LEADERBOARD_CLASSIC_ID").Length);
        // The notification's overall report is made once only.
        Assert.Single(Board("LEADERBOARD_OVERALL_ID_2").Skip(2));
    }

    [Fact]
    public void StartAndBackTriggerTheAnimationAndEndLoadsTheModeWithTheBannerHidden()
    {
        var m = Menu();
        Assert.True(Advertisement.Banner.showing);
        // The triggers are recorded in call order.
        m.StartGame();
        m.Back();
        Assert.Equal(new[] { "PlayPressed", "BackPressed" }, m.anim.triggers);
        // end hides the banner at once and loads the mode on the next frame. The banner is still
        // hidden half a second into the mode.
        m.end("Chaos");
        Assert.False(Advertisement.Banner.showing);
        Engine.Step();
        Assert.Equal("Chaos", Scene);
        Game.Run(0.5f);
        Assert.False(Advertisement.Banner.showing);
    }

    [Fact]
    public void ClicksWalkThePitchBetween0_2And1AndAreSilentWhenSoundIs1()
    {
        var m = Menu();
        var a = m.sound.GetComponent<AudioSource>();
        var seen = new List<float>();
        // Thirty clicks: the pitch starts at 0.2, moves 0.1 to 0.3 per click within 0.2 to 1,
        // reaches 1 within the first eight clicks and later falls back to 0.2. Each click plays
        // once.
        for (int i = 0; i < 30; i++) { m.click(); seen.Add(a.pitch); }
        Assert.Equal(0.2f, seen[0], 4);
        Assert.All(seen, p => Assert.InRange(p, 0.2f, 1f));
        Assert.All(seen.Zip(seen.Skip(1), (p, q) => Math.Abs(q - p)), d => Assert.InRange(d, 0.099f, 0.301f));
        int top = seen.FindIndex(p => Math.Abs(p - 1f) < 1e-4);
        Assert.InRange(top, 1, 8);
        Assert.True(seen[top + 1] < 1f);
        Assert.Contains(seen.Skip(top), p => Math.Abs(p - 0.2f) < 1e-4);
        Assert.Equal(30, a.plays);
        // A "Sound" pref of 1 turns sounds off, so the count stays at 30.
        PlayerPrefs.SetInt("Sound", 1);
        m.click();
        Assert.Equal(30, a.plays);
    }

    [Fact]
    public void DoubleShowsItsPanelChargesAndSaves50CoinsAndDisablesContinueUnder50()
    {
        // With 60 coins, end("Double") stays on the menu and opens the panel with Continue
        // enabled.
        var m = Menu(() => PlayerPrefs.SetInt("Coins", 60));
        m.end("Double");
        Engine.Step();
        Assert.Equal("Menu", Scene);
        Assert.True(m.DoublePanel.activeSelf);
        Assert.True(m.continueButton.interactable);
        // DoubleScene loads Double on the next frame, having taken 50 coins: 60 becomes 10 in both
        // the prefs and the save.
        m.DoubleScene();
        Engine.Step();
        Assert.Equal("Double", Scene);
        Assert.Equal(10, Pref("Coins"));
        Assert.Equal(10, Saved().coins);

        // Reloading on the same engine keeps the 10 coins, which is under 50, so the panel opens
        // with Continue disabled.
        Game.Go("Menu");
        m = Game.Find<Menu>("Menu");
        m.end("Double");
        Assert.True(m.DoublePanel.activeSelf);
        Assert.False(m.continueButton.interactable);
    }

    [Fact]
    public void StartResetsTheDailyBestOnANewDayShowsTheDevLabelAndLeavesCardboard()
    {
        Menu(() =>
        {
            // A "Day" of 1 never equals DayOfYear * Year, so after a frame the daily best in
            // Scene6 (44) is reset and Day takes today's value.
            Scores(0, 0, 0, 0, 0, 0, 44);
            PlayerPrefs.SetInt("Day", 1);
            // A nonzero Dev pref makes the welcome label read "dev mode". A cardboard device is
            // switched to "None" with XR left enabled.
            PlayerPrefs.SetInt("Dev", 123);
            XRSettings.loadedDeviceName = "cardboard";
        });
        Engine.Step();
        Assert.Equal(0, Pref("Scene6"));
        Assert.Equal(DateTime.Now.DayOfYear * DateTime.Now.Year, Pref("Day"));
        Assert.Equal("dev mode", Game.Find<Text>("WelcomeTo").text);
        Assert.Equal("None", XRSettings.loadedDeviceName);
        Assert.True(XRSettings.enabled);
    }

    [Fact]
    public void TheHighScoreTableShowsEachBestAndTheOverallAndBackReturnsToTheMenu()
    {
        // Day is set to today's value here, so the daily best of 44 survives to the table.
        var m = Menu(() => { Scores(97, 95, 55, 0, 96, 12, 44); PlayerPrefs.SetInt("Day", DateTime.Now.DayOfYear * DateTime.Now.Year); });
        // The highscore panel replaces the menu after a frame, and Back swaps them again.
        m.Highscores();
        Engine.Step();
        Assert.False(m.gameObject.activeSelf);
        var h = Game.Find<MenuHighscores>("HighscorePanel");
        Assert.Equal("Classic - 97\nChaos - 95\nRace - 55\nSlalom - 0\nTiny - 96\nDouble - 12\nDaily - 44", h.scores.text);
        Assert.Equal("Overall player score:\n80.00 % ", h.overall.text);
        h.Back();
        Assert.True(m.gameObject.activeSelf);
        Assert.False(h.gameObject.activeSelf);
    }

    [Fact]
    public void TheAdminSequenceUnlocksTheCodeFieldAndAWrongCodeGrantsNothing()
    {
        var m = Menu(() => PlayerPrefs.SetInt("Coins", 7));
        m.Highscores();
        Engine.Step();
        var h = Game.Find<MenuHighscores>("HighscorePanel");
        var field = Game.Find<InputField>("AdminCode");
        var coin = Game.Find<coinRotate>("Coin");
        // Clicks Sound and then Music. Each click flips its pref between 0 and 1, so two calls
        // restore both.
        void Toggle() { Game.Find<buttonImageChanger>("Sound").Click(); Game.Find<buttonImageChanger>("Music").Click(); }
        // The unlock sequence: turn both off, tap the coin four times, then turn both on again.
        // Four taps alone raise the coin speed to 800 but leave the field locked.
        Toggle();
        for (int i = 0; i < 4; i++) coin.SendMessage("OnMouseDown");
        Assert.Equal(800, coin.speed);
        Engine.Step();
        Assert.False(field.enabled);
        Toggle();
        Engine.Step();
        Assert.True(field.enabled);
        // None of these three codes grants coins or NoAds.
        h.Admin("1000");
        h.Admin("1000");
        h.Admin("ads");
        Assert.Equal(7, Pref("Coins"));
        Assert.Equal(0, Pref("NoAds"));
        // A fifth tap breaks the sequence and locks the field again.
        coin.SendMessage("OnMouseDown");
        Engine.Step();
        Assert.False(field.enabled);
        // Five seconds later the coin's speed has settled back near 70.
        Game.Run(5);
        Assert.InRange(coin.speed, 70, 70.1f);
        Game.NoErrors();

        // Taps while Sound and Music are on (0) unlock nothing.
        Game.Go("Menu");
        Game.Find<Menu>("Menu").Highscores();
        Engine.Step();
        // Without the toggles before and after, the same four taps keep the field locked.
        for (int i = 0; i < 4; i++) Game.Find<coinRotate>("Coin").SendMessage("OnMouseDown");
        Engine.Step();
        Assert.False(Game.Find<InputField>("AdminCode").enabled);
    }

    [Fact]
    public void MenuMusicKeepsOneCopyAcrossLoadsAndNoneInAGameScene()
    {
        Menu();
        // The one Music object survives the loads into Credits and back to the menu as the same
        // instance. A game scene has none after a frame.
        var music = Assert.Single(Music);
        Game.Go("Credits");
        Assert.Same(music, Assert.Single(Music));
        Game.Go("Menu");
        Engine.Step();
        Assert.Same(music, Assert.Single(Music));
        Game.Go("Endless");
        Engine.Step();
        Assert.Empty(Music);
    }

    [Fact]
    public void TheSoundAndMusicButtonsToggleTheirPrefAndIconAndMute()
    {
        Menu();
        var music = Music[0].GetComponent<AudioSource>();
        var whoosh = Game.Find<AudioSource>("MenuSound");
        var mb = Game.Find<buttonImageChanger>("Music");
        var sb = Game.Find<buttonImageChanger>("Sound");
        // The menu sound has played once at start.
        Assert.Equal(1, whoosh.plays);
        // Each click sets its pref to 1 and shows image2. Music mutes after one frame, but the
        // menu sound is muted only after about a second.
        mb.Click();
        sb.Click();
        Engine.Step();
        Assert.Equal(1, Pref("Music"));
        Assert.Equal(1, Pref("Sound"));
        Assert.Same(mb.image2, mb.GetComponent<Image>().overrideSprite);
        Assert.Same(sb.image2, sb.GetComponent<Image>().overrideSprite);
        Assert.True(music.mute);
        Game.Run(1.1f);
        Assert.True(whoosh.mute);
        // Clicking again unmutes both and restores image1.
        mb.Click();
        sb.Click();
        Game.Run(1.1f);
        Assert.False(music.mute || whoosh.mute);
        Assert.Same(mb.image1, mb.GetComponent<Image>().overrideSprite);

        // Both off at start: the icons show it, the one-time sound stays silent.
        Menu(() => { PlayerPrefs.SetInt("Sound", 1); PlayerPrefs.SetInt("Music", 1); });
        // With both prefs at 1 before the menu starts, the icons show off at once and the menu
        // sound never plays.
        Assert.Equal("SoundOff", Game.Find<Image>("Sound").overrideSprite.name);
        Assert.Equal(0, Game.Find<AudioSource>("MenuSound").plays);
        Assert.True(Game.Find<AudioSource>("MenuSound").mute && Music[0].GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void TheMenuCubeSpinsTapsPushItAndThe100thTapBreaksItUp()
    {
        Menu();
        var cube = GameObject.Find("MenuCube");
        var rb = cube.GetComponent<Rigidbody>();
        // After 0.3 s the cube is spinning, and a single tap gives it upward velocity.
        Game.Run(0.3f);
        Assert.True(rb.angularVelocity.magnitude > 0);
        cube.SendMessage("OnMouseDown");
        Assert.True(rb.velocity.y > 0);
        // Ninety-nine taps leave the cube whole. The hundredth adds one object tagged Broken on
        // the next frame, hides the cube's renderer and makes its body kinematic.
        for (int i = 0; i < 98; i++) cube.SendMessage("OnMouseDown");
        Engine.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Broken"));
        cube.SendMessage("OnMouseDown");
        Engine.Step();
        Assert.Single(GameObject.FindGameObjectsWithTag("Broken"));
        Assert.False(cube.GetComponent<Renderer>().enabled);
        Assert.True(rb.isKinematic);
        Engine.Step();
        // The pieces appear a frame later. Tapping Piece0 raises its upward velocity.
        var piece = Game.Find<Rigidbody>("Piece0");
        float vy = piece.velocity.y;
        piece.SendMessage("OnMouseDown");
        Assert.True(piece.velocity.y > vy);
        Game.NoErrors();
    }

    [Fact]
    public void CreditsQuitQuitsTheGame()
    {
        Game.Load("Credits");
        // Quit sets the engine's quit flag and logs QUIT.
        Game.Find<Credits>("Quit").Quit();
        Assert.True(Engine.quitRequested);
        Assert.Contains("QUIT", Debug.logs);
    }

    [Fact]
    public void TheMenuHasOneEventSystemAndItsUpdateAndNotificationPanelsOpenAndClose()
    {
        Menu();
        // The menu holds exactly one EventSystem, and its input module is forced active.
        var es = Assert.Single(UnityEngine.Object.FindObjectsOfType<EventSystem>());
        Assert.True(es.GetComponent<StandaloneInputModule>().forceModuleActive);
        var up = GameObject.Find("UpdatePanel");
        // Great hides the update panel and shows its welcome object.
        up.GetComponent<UpdatePanel>().Great();
        Assert.False(up.activeSelf);
        Assert.True(up.GetComponent<UpdatePanel>().welcome.activeSelf);
        var np = Game.Find<NotificationPanel>("NotificationPanel");
        Assert.False(np.panel.activeSelf);
        // DisplayText opens the notification panel with its title and body, and OK hides it again.
        np.DisplayText("New", "A new mode");
        Assert.True(np.panel.activeSelf);
        Assert.Equal("New|A new mode", np.titleText.text + "|" + np.mainText.text);
        np.OK();
        Assert.False(np.panel.activeSelf);
    }
}
