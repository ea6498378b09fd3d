/*
 * Plays each mode from its scene to its end and holds the helpers the other run test classes
 * import statically. The properties look up the manager, end panel, player, score text and coins
 * afresh on each use, so they follow scene reloads. Spawns records waves as frames pass, Steer,
 * GateStep and Key set the input the next step reads, and Saved checks a best and reloads it
 * through SaveSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Obj = UnityEngine.Object;

/// <summary>Runs (jobs 6-14): each mode played from its scene to its end.</summary>
public class RunTests
{
    internal static gameManager GM => Game.Find<gameManager>("GameManager");
    internal static LevelComplete LC => GM.completeLevelUI.GetComponent<LevelComplete>();
    internal static GameObject P => GameObject.FindWithTag("Player");
    internal static int Points => int.Parse(Game.Find<Text>("Score").text);
    internal static int Coins => PlayerPrefs.GetInt("Coins");
    internal static T One<T>() where T : Obj => Obj.FindObjectOfType<T>();
    internal static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    // Seeded before the scene starts: spawners may draw in its first frames.
    internal static void Load(string mode, int seed, Action prefs = null) => Game.Load(mode, () => { prefs?.Invoke(); UnityEngine.Random.InitState(seed); });
    internal static void Over(float s = 30) => Game.Until(() => GM.completeLevelUI.activeSelf, s);
    /// <summary>
    /// Steps once so the continue text is current, then takes the text between its first and second
    /// x: a text such as "A x46" gives 46.
    /// </summary>
    internal static int Price() { Engine.Step(); return int.Parse(LC.continueText.text.Split('x')[1]); }
    /// <summary>
    /// Holds the key for one frame, releases it, then steps twice more so the frames after the
    /// release have run before the caller asserts.
    /// </summary>
    internal static void Key(string k) { Input.keysHeld.Add(k); Engine.Step(); Input.keysHeld.Clear(); Engine.Step(); Engine.Step(); }

    // The game-over lines, the mode's best in its slot and in player.cube.
    internal static void Saved(int slot, int score)
    {
        Assert.Contains("GAME OVER", Debug.logs);
        Assert.Contains("Saving...", Debug.logs);
        Game.NoErrors();
        Assert.Equal(score, PlayerPrefs.GetInt("Scene" + slot));
        // Wiping PlayerPrefs and calling LoadPlayer shows the best comes back from the save
        // system; other prefs, such as Coins, then hold what it restores.
        PlayerPrefs.DeleteAll();
        SaveSystem.LoadPlayer();
        Assert.Equal(score, PlayerPrefs.GetInt("Scene" + slot));
    }

    // Holds a or d to bring the player's sideways speed towards one that reaches x.
    internal static void Steer(float x)
    {
        var rb = P.GetComponent<Rigidbody>();
        // Target speed is three times the distance to x, capped at 6 either way: 1 to the right of
        // x gives −3.
        float want = Math.Clamp((x - P.transform.position.x) * 3, -6, 6);
        // Clearing first leaves at most one key held, and none within 0.8 of the target speed.
        Input.keysHeld.Clear();
        if (rb.velocity.x < want - 0.8f) Input.keysHeld.Add("d");
        else if (rb.velocity.x > want + 0.8f) Input.keysHeld.Add("a");
    }

    // The nearest gate pair ahead of the player (left, right), or null.
    internal static GameObject[] Gate()
    {
        GameObject Next(string tag) => Tagged(tag).Where(g => g.transform.position.z > P.transform.position.z).OrderBy(g => g.transform.position.z).FirstOrDefault();
        var l = Next("SlalomLeft");
        return l == null ? null : new[] { l, Next("SlalomRight") };
    }
    // Steers through the next gate pair, or with off > 0 that far beside it, towards the road's middle.
    internal static void GateStep(float off)
    {
        var g = Gate();
        float x = g == null ? 0 : (g[0].transform.position.x + g[1].transform.position.x) / 2;
        // The offset points towards the middle: a gate centred at 2 with off 3 gives a target of
        // −1, and at x = 0 the sign of 0.1 is positive.
        Steer(x - Math.Sign(x + 0.1f) * off);
    }
    static void Slalom(float s, float off = 0) { Spawns(s, () => GateStep(off)); Input.keysHeld.Clear(); }

    // Frames that spawned obstacles at the lanes' head: the time and the new objects.
    internal static List<(float t, List<GameObject> o)> Spawns(float seconds, Action each = null)
    {
        var seen = new HashSet<GameObject>(Obj.FindObjectsOfType<ObstacleMovement>().Select(m => m.gameObject));
        var waves = new List<(float, List<GameObject>)>();
        // Runs while i is below seconds over the frame time, so a quotient of 55.5 takes 56 steps.
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            each?.Invoke();
            Engine.Step();
            // An obstacle counts once past z = 60; HashSet.Add returns false for one already seen,
            // so each object joins one wave only, and objects present at the start never do.
            var n = Obj.FindObjectsOfType<ObstacleMovement>().Select(m => m.gameObject).Where(g => g.transform.position.z > 60 && seen.Add(g)).ToList();
            if (n.Count > 0) waves.Add((Time.timeSinceLevelLoad, n));
        }
        return waves;
    }

    // A stack of the scene's own prefab, in the player's lane ahead.
    internal static void Stack(bool red)
    {
        // Takes the first MonoBehaviour on BlockSpawner and picks the stack prefab of whichever of
        // the three spawner types it is.
        var prefab = GameObject.Find("BlockSpawner").GetComponent<MonoBehaviour>() switch
        { BlockSpawner b => b.stackPrefab, CheckpointBlockSpawner c => c.stackPrefab, DoubleSpawner d => d.stackPrefab, _ => null };
        Obj.Instantiate(prefab, new Vector3(P.transform.position.x, 1, 8), Quaternion.identity).GetComponent<SetTheme>().isRed = red;
        // 0.4 s lets the stack, 8 ahead, reach the player before the caller checks the result.
        Game.Run(0.4f);
    }

    [Fact]
    public void EndlessRunEndsOnTheGameOverPanelSavesTheBestAndAKeyReloads()
    {
        Load("Endless", 1);
        Over();
        int score = Points;
        Assert.True(score > 0);
        // The three end labels together read as a new high score on a first best.
        Assert.Equal("NEW HIGH SCORE!", LC.game.text + " " + LC.over.text + " " + LC.SCORE.text);
        Assert.Equal("HIGHSCORE: " + score, LC.highscore.text);
        Assert.Contains(score, Social.scores["LEADERBOARD_ID_ENDLESS"]);
        Assert.False(P.GetComponent<Renderer>().enabled);
        Assert.NotEmpty(Tagged("Broken"));
        Saved(0, score);

        // ContinueFinished is called before the key, after which space reloads Endless with the
        // player whole.
        LC.ContinueFinished();
        Key("space");
        Assert.Equal("Endless", SceneManager.GetActiveScene().name);
        Assert.False(GM.gameHasEnded);
        Assert.True(P.GetComponent<Renderer>().enabled);
        Over();
        LC.LoadNextLevel();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayerSteersByKeysScreenHalvesAndTiltAndBreaksUpOffTheRoad()
    {
        Load("Endless", 1);
        var rb = P.GetComponent<Rigidbody>();
        var move = P.GetComponent<PlayerMovement>();
        // Push returns the one-frame change in sideways speed and clears key and touch input
        // afterwards.
        float Push(Action input) { float v = rb.velocity.x; input(); Engine.Step(); Input.keysHeld.Clear(); Input.touchCount = 0; return rb.velocity.x - v; }
        Assert.Equal(1.6, Push(() => Input.keysHeld.Add("d")), 0.15);
        Assert.Equal(-1.6, Push(() => Input.keysHeld.Add("a")), 0.15);
        Assert.Equal(1.6, Push(() => { Input.touchCount = 1; Input.mousePosition = new Vector3(900, 500, 0); }), 0.15);
        Assert.Equal(-1.6, Push(() => { Input.touchCount = 1; Input.mousePosition = new Vector3(100, 500, 0); }), 0.15);
        // Input keeps boost at 0; a frame with none holds the speed and turns it to 1.
        Assert.Equal(0, move.boost);
        Assert.Equal(0f, Push(() => { }), 3);
        Assert.Equal(1, move.boost);

        move.tilt = 1;
        Input.acceleration = new Vector3(0.5f, 0, 0);
        // Tilt at 0.5 gives half a key press; 0.1 counts as no input, as boost becomes 1.
        Assert.Equal(0.8, Push(() => { }), 0.15);
        Assert.Equal(0, move.boost);
        Input.acceleration = new Vector3(0.1f, 0, 0);
        Push(() => { });
        Assert.Equal(1, move.boost);

        Input.acceleration = new Vector3(1, 0, 0);
        // Full tilt takes the player past x = 7, which ends the run and disables movement.
        Game.Until(() => GM.gameHasEnded, 3);
        Assert.True(P.transform.position.x > 7);
        Assert.False(move.enabled);
        Over();
    }

    [Fact]
    public void ChaosRunFlingsObstaclesWithLiftAndSpinOnAHeavierPlayer()
    {
        Load("Chaos", 2);
        // Waits for a thrown obstacle rising faster than 3 and checks it spins freely and is
        // lighter than the player.
        Game.Until(() => Tagged("Obstacle").Any(o => o.GetComponent<Rigidbody>().velocity.y > 3), 3);
        var block = Tagged("Obstacle").First(o => o.GetComponent<Rigidbody>().velocity.y > 3).GetComponent<Rigidbody>();
        Assert.Equal(RigidbodyConstraints.None, block.constraints);
        Assert.True(block.angularVelocity.magnitude > 0);
        Assert.Equal(2, block.mass);
        Assert.Equal(3, P.GetComponent<Rigidbody>().mass);
        Game.Until(() => One<RampMovement>() != null, 5);
        Assert.Equal(1, One<RampMovement>().Type);
        Assert.Equal(2000, One<RampMovement>().forwardForce);
        Over();
        Saved(1, Points);
    }

    [Fact]
    public void DailyRunsOnOneDayMeetTheSameWavesAndKeepTheBestInScene6()
    {
        string Run(int seed, int best)
        {
            Game.Load("Daily", () => { PlayerPrefs.SetInt("Scene6", best); UnityEngine.Random.InitState(seed); });
            // Signature of the first 6 s: each wave's object names and x positions.
            var w = string.Join(";", Spawns(6).Select(s => string.Join(",", s.o.Select(o => o.name + o.transform.position.x))));
            Over();
            return w + " score " + Points;
        }
        string first = Run(1, 0);
        int score = Points;
        Assert.True(score > 0);
        Assert.Equal(new[] { "LEADERBOARD_OVERALL_ID_1" }, Social.scores.Keys);
        Saved(6, score);
        // A second run with another seed must give the same waves and score, so Daily's waves do
        // not follow the seed given to Random.
        Assert.Equal(first, Run(2, score));
        // With that score already stored, the best is unchanged and the title reads only GAME.
        Assert.Equal("HIGHSCORE: " + score, LC.highscore.text);
        Assert.Equal("GAME", LC.game.text);
        Saved(6, score);
    }

    [Fact]
    public void CheckpointRunCountsDownAndBreaksUpAtZero()
    {
        Load("Checkpoint", 1);
        var cm = One<CheckpointManager>();
        Game.Run(1);
        Assert.InRange(cm.time, 28.9f, 29.1f);
        Assert.StartsWith("00:2", cm.Timer.text);
        Over(200);
        Assert.Equal("00:00.000", cm.Timer.text);
        Assert.True(cm.Timer.GetComponent<Animator>().enabled);
        Assert.False(cm.enabled);
        Assert.True(Points > 0);
        Assert.True(LC.continueButton == null);
        Saved(2, Points);
    }

    [Fact]
    public void SlalomRunScoresGatesAndBanksTheBonusOnTheMiss()
    {
        Load("Slalom", 1);
        var sm = One<SlalomManager>();
        var bonus = Game.Find<Text>("SlalomBonus");
        Slalom(8);
        int gates = Points;
        Assert.True(gates >= 5);
        Assert.Equal(gates + 1, sm.ColourID);
        // The bonus is a quarter of the squared gate count: 6 gates show 9.
        Assert.Equal((0.25 * gates * gates).ToString(), bonus.text);
        Assert.False(GM.gameHasEnded);
        // Steering 3 beside the gates misses one, which ends the run within a second.
        Slalom(3, 3);
        Over(1);
        Assert.Equal("-1", bonus.text);
        int score = Points;
        // ColourID − 1 gates passed plus the floored bonus: 7 gates give 7 + floor(12.25) = 19.
        Assert.Equal(sm.ColourID - 1 + (int)Math.Floor(0.25 * (sm.ColourID - 1) * (sm.ColourID - 1)), score);
        Assert.True(LC.continueButton == null);
        Saved(3, score);

        LC.ContinueFinished();
        Assert.False(sm.enabled);
        Assert.False(One<SlalomSpawner>().enabled);
        Assert.All(Tagged("SlalomLeft").Concat(Tagged("SlalomRight")), g => Assert.False(g.GetComponent<ObstacleMovement>().enabled));
    }

    [Fact]
    public void TinyRunUsesThreeLanesAndAContinueRestartsTinySpawner()
    {
        Load("Tiny", 1, () => PlayerPrefs.SetInt("Coins", 200));
        var waves = Spawns(2);
        // Spawned objects sit only at x −2, 0 or 2, with at most one block per wave.
        Assert.All(waves.SelectMany(w => w.o), o => Assert.Contains(o.transform.position.x, new[] { -2f, 0, 2 }));
        Assert.All(waves, w => Assert.True(w.o.Count(o => o.name == "Block(Clone)") <= 1));
        Over();
        int price = Price();
        GM.Pay();
        // Paying takes the shown price from the 200 coins set before load.
        Assert.Equal(200 - price, Coins);
        var spawner = One<TinySpawner>();
        Assert.True(spawner.enabled && P.GetComponent<PlayerMovement>().enabled);
        Game.Run(0.1f);
        Assert.Empty(Tagged("Broken"));
        Over();
        LC.ContinueFinished();
        Assert.False(spawner.enabled);
        Saved(4, Points);
    }

    [Fact]
    public void DoubleRunFreezesAtTheCheckpointCountsCoinsAndStopNowBanksThem()
    {
        Load("Double", 18);
        var dm = One<doubleManager>();
        // At the checkpoint the panel shows and the player is frozen as a kinematic body.
        Game.Until(() => dm.DoublePanel.activeSelf, 12);
        int score = Points;
        Assert.True(score > 0);
        Assert.True(P.GetComponent<Rigidbody>().isKinematic);
        Assert.All(dm.activeAtStart, b => Assert.True(b.activeSelf));
        // The coin counter starts below the score and counts up to it within 2.5 s.
        Assert.True(int.Parse(dm.CoinCounter.text) < score);
        Game.Until(() => dm.CoinCounter.text == score.ToString(), 2.5f);
        // StopNow banks the score as coins and sets the exit prompt.
        dm.StopNow();
        Assert.Equal(score, Coins);
        Assert.Equal("click to exit", dm.retryText.text);
        Over(2);
        Assert.Equal(score, Points);
        Assert.Equal("HIGHSCORE: " + score, LC.highscore.text);
        Assert.Contains(score, Social.scores["LEADERBOARD_ID_DOUBLE"]);
        LC.ContinueFinished();
        Assert.False(One<DoubleSpawner>().enabled);
        // Coins match the score again after Saved reloads the save.
        Saved(5, score);
        Assert.Equal(score, Coins);
        Key("space");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StacksGiveCoinsGrowingWithTimeRedFiveTimesWithAPlusLabelTimeInCheckpointAndScoreInDouble()
    {
        Load("Endless", 1);
        // A stack right at the start gives no coins; after 0.5 s a plain one gives 1 and a red one
        // 5.
        Stack(false);
        Assert.Equal(0, Coins);
        Game.Run(0.5f);
        Stack(false);
        Assert.Equal(1, Coins);
        var label = GameObject.FindWithTag("CoinHolder").GetComponentInChildren<PlusCoins>();
        Assert.Equal("+1", label.GetComponent<Text>().text);
        Stack(true);
        Assert.Equal(6, Coins);
        Assert.Contains(GameObject.FindWithTag("CoinHolder").GetComponentsInChildren<Text>(), t => t.text == "+5");
        // With 1500 s added to the clock, a plain and a red stack give 12 more, the red one
        // labelled +10.
        Time.timeSinceLevelLoad += 1500;
        Stack(false);
        Stack(true);
        Assert.Equal(18, Coins);
        Assert.Contains(GameObject.FindWithTag("CoinHolder").GetComponentsInChildren<Text>(), t => t.text == "+10");

        Load("Checkpoint", 1);
        var cm = One<CheckpointManager>();
        Game.Run(1);
        float t = cm.time;
        Stack(false);
        // In Checkpoint a plain stack adds about 0.6 s and a red one about 2.6 s more.
        Assert.InRange(cm.time - t, 0.55f, 0.65f);
        Stack(true);
        Assert.InRange(cm.time - t, 3.15f, 3.25f);
        Assert.Equal(6, Coins);

        Load("Double", 1);
        Game.Run(1);
        Stack(true);
        Assert.Equal(5, Points);
        Assert.Equal(0, Coins);
        Game.NoErrors();
    }

    [Fact]
    public void ContinuesByAdThenCoinsThenNoneAndTheEndFreezesTheRunWithAVideoAdOnTheSixthRestart()
    {
        // Coins and VideoAd are set and ads initialised before the scene starts.
        Load("Endless", 1, () => { PlayerPrefs.SetInt("Coins", 300); PlayerPrefs.SetInt("VideoAd", 4); UnityEngine.Advertisements.Advertisement.Initialize("1", true); });
        Over();
        Assert.True(LC.watchAd.activeSelf);
        int coins = Coins;
        GM.WatchAd();
        // The ad continue shows a rewarded video and puts the player back at (0, 10, 0) without
        // spending coins.
        Assert.Equal(new[] { "rewardedVideo" }, UnityEngine.Advertisements.Advertisement.shown);
        Assert.False(GM.gameHasEnded);
        Assert.Equal(new Vector3(0, 10, 0), P.transform.position);
        Game.Run(0.1f);
        Assert.Empty(Tagged("Broken"));
        Assert.True(One<BlockSpawner>().enabled && One<Score>().enabled);
        Assert.Equal(coins, Coins);

        Over();
        Assert.False(LC.watchAd.activeSelf);
        Game.Run(1);
        int price = Price();
        Assert.InRange(price, 83, 90);
        coins = Coins;
        GM.Pay();
        Assert.Equal(coins - price, Coins);

        Over();
        Assert.True(LC.continueButton == null);
        Assert.True(LC.watchAd == null);
        // After the third end neither continue is offered, and ContinueFinished shows a video ad,
        // sets VideoAd to 1 and freezes the spawner and movers.
        LC.ContinueFinished();
        Assert.Equal("video", UnityEngine.Advertisements.Advertisement.shown.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("VideoAd"));
        Assert.False(One<BlockSpawner>().enabled);
        Assert.All(Tagged("Obstacle").Concat(Tagged("Ramp")).Concat(Tagged("Stack")), o => Assert.False(o.GetComponent<ObstacleMovement>().enabled));
        Game.NoErrors();
    }
}
