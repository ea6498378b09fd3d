using UnityEngine;
using UnityEngine.UI;

// Splash, Menu and Credits.
public static partial class Scenes
{
    // Splash: the camera whose colour colourChange fades before it loads the menu.
    static void SplashScene()
    {
        Cam(new Vector3(0, 1, -10)).gameObject.AddComponent<colourChange>();
    }

    // Menu: the main panel and its popups, services, music, the coin icon and the menu cube.
    static void MenuScene()
    {
        Cam(new Vector3(0, 2, -6));
        Box("Floor", Vector3.zero, new Vector3(6, 1, 6));
        var cube = PlayerCube("MenuCube", new Vector3(0, 1.5f, 0), true);
        cube.AddComponent<MenuCube>();
        Obj("BannerAd").AddComponent<BannerAd>().testMode = true;
        Obj("SaveManager").AddComponent<SaveManager>();
        Obj("Purchaser").AddComponent<Purchaser>();
        var music = Obj("MenuMusic", null, "Music");
        Sound(music);
        music.AddComponent<MenuMusic>();
        var whoosh = Obj("MenuSound");
        Sound(whoosh);
        whoosh.AddComponent<muteSound>();
        EventSystemChecker();

        var ui = Canvas();
        var menuObj = Ui("Menu", ui);
        var m = menuObj.AddComponent<Menu>();
        m.anim = menuObj.AddComponent<Animator>();
        m.sound = Obj("ClickSound", menuObj);
        Sound(m.sound);
        Btn("Start", menuObj, "Play");
        Txt("WelcomeTo", menuObj, "Welcome to");
        GameObject B(string name) => Btn(name, menuObj, name);
        m.store = B("Store"); m.shapes = B("Shapes"); m.themes = B("Themes"); m.highscores = B("Highscores"); m.back = B("Back");
        m.classic = B("Classic"); m.chaos = B("Chaos"); m.checkpoint = B("Checkpoint"); m.slalom = B("Slalom");
        m.tiny = B("Tiny"); m.Double = B("Double"); m.daily = B("Daily");
        B("LeaderBoard"); B("Review"); B("Credits");
        var dp = Ui("DoublePanel", ui);
        m.continueButton = Btn("Continue", dp, "x50").GetComponent<Button>();
        Btn("Cancel", dp, "Cancel");
        m.DoublePanel = Inactive(dp);
        m.coins = CoinIcon(ui).coins;

        var hs = Ui("HighscorePanel", ui);
        var mh = hs.AddComponent<MenuHighscores>();
        mh.menu = menuObj;
        mh.scores = Txt("Scores", hs);
        mh.overall = Txt("Overall", hs);
        Btn("Back", hs, "Back");
        m.table = Inactive(hs);
        Ui("AdminCode", ui).AddComponent<InputField>().enabled = false;

        foreach (string key in new[] { "Sound", "Music" })
        {
            var b = Btn(key, ui).AddComponent<buttonImageChanger>();
            b.MusicOrSound = key;
            b.image1 = new Sprite(key + "On");
            b.image2 = new Sprite(key + "Off");
        }

        var np = Ui("NotificationPanel", ui).AddComponent<NotificationPanel>();
        np.panel = Ui("Notification", np.gameObject);
        np.titleText = Txt("Title", np.panel);
        np.mainText = Txt("Main", np.panel);
        Btn("OK", np.panel, "OK");

        var up = Ui("UpdatePanel", ui);
        up.AddComponent<UpdatePanel>().welcome = Inactive(Ui("Welcome", ui));
        Btn("Great", up, "Great");

        var day = Ui("DayPanel", null);
        day.AddComponent<Image>();
        var rp = day.AddComponent<RewardsPanel>();
        rp.AmountText = Txt("Amount", day);
        rp.image = Ui("CoinImage", day);
        var rw = Ui("Rewards", ui).AddComponent<Rewards>();
        rw.rewardPanel = Engine.Prefab(day);
        rw.amounts = new[] { 5, 10, 15, 20, 30, 40, 60 };
        rw.mainPanel = Ui("RewardPopup", ui);
        rw.text = Txt("RewardText", rw.mainPanel);
        Btn("Ok", rw.mainPanel, "OK");
    }

    // Credits: the quit button's script.
    static void CreditsScene()
    {
        Cam(new Vector3(0, 1, -10));
        var ui = Canvas();
        Txt("CreditsText", ui, "Cube game");
        Btn("Quit", ui, "Quit").AddComponent<Credits>();
        Btn("Back", ui, "Back");
    }
}
