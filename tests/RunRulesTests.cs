/*
 * Checks the rules each mode's run rests on by loading a seeded scene, stepping frames through the
 * RunTests helpers and comparing component fields, UI text, PlayerPrefs and the recorded Social
 * progress and scores with expected values. Spawns gathers each wave as it enters the lanes' head,
 * Steer and GateStep set input between frames, and Game.Until waits for a state within a time
 * limit, so the expected counts and times hold for the seed given to Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static RunTests;
using Obj = UnityEngine.Object;

/// <summary>The rules the runs rest on: stages, speed, timer, checkpoints, gates, the Double panel, continues, coin values.</summary>
public class RunRulesTests
{
    /// <summary>
    /// Counts plain blocks by their instantiated name, so ramps, stacks and other objects in the
    /// same wave are left out.
    /// </summary>
    static int Blocks(List<GameObject> wave) => wave.Count(o => o.name == "Block(Clone)");

    [Fact]
    public void EndlessWavesFollowTheStagesComeFasterAndObstaclesSpeedUp()
    {
        Load("Endless", 3);
        var waves = Spawns(1.1f);
        // One step lets the new obstacle take its force; at wave time 1.04 the expected value is
        // 50 + 44 × (1 − e^−0.01664) ≈ 50.73, compared to one decimal.
        Engine.Step();
        Assert.Equal(50 + 44 * (1 - Mathf.Exp(-0.016f * 1.04f)), waves[0].o[0].GetComponent<ObstacleMovement>().forwardForce, 1);
        waves.AddRange(Spawns(75));
        foreach (var (t, o) in waves.Where(w => Blocks(w.o) > 0))
        {
            // Allowed blocks per wave by spawn time: a wave at 35 s must hold 2 to 5, one after 60
            // s must hold 4 or 5.
            var (lo, hi) = t <= 20 ? (1, 3) : t <= 30 ? (2, 4) : t <= 40 ? (2, 5) : t <= 60 ? (3, 6) : (4, 5);
            Assert.InRange(Blocks(o), lo, hi);
        }
        Assert.InRange(waves[1].t - waves[0].t, 0.98f, 1.04f);
        Assert.InRange(waves[^1].t - waves[^2].t, 0.54f, 0.6f);
        var late = waves[^1].o[0].GetComponent<ObstacleMovement>();
        Engine.Step();
        // If the last wave came at 76 s, the expected force is 50 + 44 × (1 − e^−1.216) ≈ 81,
        // compared as a whole number; the next line checks it becomes the speed towards the
        // player.
        Assert.Equal(50 + 44 * (1 - Mathf.Exp(-0.016f * waves[^1].t)), late.forwardForce, 0);
        Assert.Equal(-late.forwardForce, late.rb.velocity.z, 0.5);
    }

    [Fact]
    public void CheckpointSpeedFollowsBoostAndHitsAndEveryTenWavesACheckpointAddsTimeAPointAndAHarderStage()
    {
        Load("Checkpoint", 1);
        var cm = One<CheckpointManager>();
        var sp = One<CheckpointBlockSpawner>();
        var colour = cm.Timer.GetComponent<TimerColour>();
        Game.Run(1);
        Assert.Equal(45, cm.speed, 0);
        P.GetComponent<PlayerMovement>().tilt = 1;
        // Tilt input each frame pointing back to the middle (at x = 0 the sign of 0.01 is
        // positive, so −0.3) lowers the speed from 45 to about 41.5.
        Spawns(0.5f, () => Input.acceleration = new Vector3(-Math.Sign(P.transform.position.x + 0.01f) * 0.3f, 0, 0));
        Assert.Equal(41.5f, cm.speed, 0);
        Input.acceleration = Vector3.zero;
        // A block 6 ahead in the player's lane must hit within 0.6 s and cut the speed by 3 to 6.
        Obj.Instantiate(sp.blockPrefab, new Vector3(P.transform.position.x, 1, 6), Quaternion.identity);
        float before = cm.speed;
        Game.Run(0.6f);
        Assert.InRange(cm.speed, before - 6, before - 3);
        Assert.All(Tagged("Obstacle"), o => Assert.Equal(cm.speed, o.GetComponent<ObstacleMovement>().forwardForce, 0));

        var jumps = new List<float>();
        P.GetComponent<PlayerMovement>().tilt = 0;
        // Keeps the player central and records the timer whenever the score passes the count
        // recorded so far, one entry per point.
        var waves = Spawns(22, () => { Steer(0); if (Points > jumps.Count) jumps.Add(cm.time); });
        int first = waves.FindIndex(w => w.o[0].name == "Checkpoint(Clone)");
        // The next checkpoint comes eleven waves after the first, with ten waves between.
        Assert.Equal(first + 11, waves.FindIndex(first + 1, w => w.o[0].name == "Checkpoint(Clone)"));
        Assert.True(jumps.Count >= 2);
        Assert.Equal(jumps.Count, sp.var);
        Assert.Equal(jumps.Count, cm.GetComponent<AudioSource>().plays);
        // After the next point the timer shows a pass with more blue than red; once it ends, red
        // follows the time left: at 5, 1 − 0.804 × 5 / 10 = 0.598.
        Game.Until(() => Points > jumps.Count, 12);
        Assert.True(colour.passed);
        Engine.Step();
        Assert.True(cm.Timer.color.b > cm.Timer.color.r);
        Game.Until(() => !colour.passed, 3);
        cm.time = 5;
        Engine.Step();
        Assert.Equal(1 - 0.804f * cm.time / 10, cm.Timer.color.r, 2);
    }

    [Fact]
    public void SlalomGapsNarrowAndWanderFartherAsGatesPassAndTheNextPairIsHighlighted()
    {
        Load("Slalom", 1);
        // Per wave, the x of its gate pieces sorted so [0] is left and [1] right, while
        // GateStep(0) steers through each pair's middle.
        var pairs = Spawns(20, () => GateStep(0)).Select(w => w.o.Where(o => o.name.StartsWith("Slalom")).Select(o => o.transform.position.x).OrderBy(x => x).ToArray()).ToList();
        Assert.True(pairs.Count > 20);
        Assert.False(GM.gameHasEnded);
        for (int id = 0; id <= 20; id++)
        {
            // The gap is 5.6 for pairs 0–1, 4.6 for 2–3 and 3.6 after; the left piece moves less
            // than 1.1, 2.1 or 3.1 from the pair before.
            Assert.Equal(id <= 1 ? 5.6f : id <= 3 ? 4.6f : 3.6f, pairs[id][1] - pairs[id][0], 3);
            if (id > 0) Assert.True(Math.Abs(pairs[id][0] - pairs[id - 1][0]) < (id <= 5 ? 1.1 : id <= 10 ? 2.1 : 3.1));
        }
        Assert.Contains(Enumerable.Range(6, 15), id => Math.Abs(pairs[id][0] - pairs[id - 1][0]) >= 2);
        var ready = new Color(141F / 255, 49F / 255, 0, 200F / 255);
        Assert.All(Gate(), g => Assert.Equal(ready, g.GetComponent<Renderer>().material.color));
        // ColourID one past the points means the pair after the last one passed is the highlighted
        // one.
        Assert.Equal(Points + 1, One<SlalomManager>().ColourID);
    }

    [Fact]
    public void DoubleDoublesTheScoreResumesWithoutThePauseAndACrashCountsItDownToNothing()
    {
        Load("Double", 18);
        var dm = One<doubleManager>();
        var sp = One<DoubleSpawner>();
        float at = 0;
        // Records the spawner's active time on the first frame a checkpoint exists; it must be
        // about 8 s.
        Game.Until(() => { if (at == 0 && One<CheckpointObject>() != null) at = sp.activeTime; return dm.DoublePanel.activeSelf; }, 12);
        Assert.InRange(at, 8, 8.04f);
        int score = dm.score;
        Game.Until(() => dm.CoinCounter.text == score.ToString(), 2.5f);
        dm.Double();
        Assert.Equal((2 * score).ToString(), dm.ScoreText.text);
        Game.Until(() => !dm.DoublePanel.activeSelf, 3);
        Assert.Equal((2 * score).ToString(), dm.CoinCounter.text);
        Engine.Step();
        Assert.False(P.GetComponent<Rigidbody>().isKinematic);
        // Active time still near 8 after the panel closes, so the pause is not counted.
        Assert.InRange(sp.activeTime, 8, 8.2f);

        Over(10);
        Assert.Equal("click to exit", dm.retryText.text);
        Game.Until(() => dm.ScoreText.text == "0", 6);
        at = 0;
        // After the crash the score counts down to zero and the next checkpoint comes near 16 s,
        // with no panel, best or coins.
        Game.Until(() => (at = One<CheckpointObject>() != null ? sp.activeTime : 0) > 0, 10);
        Assert.InRange(at, 16, 16.04f);
        Game.Run(2);
        Assert.False(dm.DoublePanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Scene5"));
        Assert.Equal(0, Coins);
        Game.NoErrors();
    }

    [Fact]
    public void AFinishedDoubleRunStopsSpawningAndFreezesObstaclesAndTheCheckpointInFlight()
    {
        Load("Double", 7);
        Over(12);
        var cp = One<CheckpointObject>();
        Assert.True(cp != null);
        // After the end the spawner is off, the checkpoint stays, and every mover but broken
        // stacks is disabled, none added or removed.
        LC.ContinueFinished();
        int n = Obj.FindObjectsOfType<ObstacleMovement>().Length;
        Game.Run(2);
        Assert.False(One<DoubleSpawner>().enabled);
        Assert.True(cp != null);
        Assert.All(Obj.FindObjectsOfType<ObstacleMovement>().Where(m => m.Type != "StackBroken"), m => Assert.False(m.enabled));
        Assert.Equal(n, Obj.FindObjectsOfType<ObstacleMovement>().Length);
        Game.NoErrors();
    }

    [Fact]
    public void ContinueCostsFortyGrowingThreeASecondAndIsNotOfferedInCheckpointSlalomOrDouble()
    {
        Load("Endless", 1);
        Over();
        Assert.Equal(40, Price());
        Game.Run(2);
        // The price starts at 40 and rises by 6 over 2 s, three a second.
        Assert.Equal(46, Price());
        int coins = Coins;
        // Paying leaves the coins as they were and the end panel open.
        GM.Pay();
        Assert.Equal(coins, Coins);
        Assert.True(GM.completeLevelUI.activeSelf);
        foreach (var (mode, seed) in new[] { ("Checkpoint", 1), ("Slalom", 1), ("Double", 1) })
        {
            Load(mode, seed);
            Input.keysHeld.Add("a");
            Over(12);
            Assert.True(LC.continueButton == null && LC.watchAd == null, mode);
        }
    }

    [Fact]
    public void AHundredPointGameOverReportsTheModesAchievementAndTheSpaceSkinReportsItsOwn()
    {
        // Prefs are set before the scene starts, and one achievement is already reported at 100 on
        // load.
        Load("Chaos", 1, () => { PlayerPrefs.SetInt("Material", 29); PlayerPrefs.SetInt("Store29", 1); PlayerPrefs.SetInt("Theme", 4); });
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_PLACEHOLDER_2"]);
        One<Score>().counter = 99;
        Game.Until(() => Points == 100, 1.5f);
        P.GetComponent<playerCollision>().Breakup();
        Over(3);
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_CHAOS_MASTER_ID"]);
        Assert.False(Social.progress.ContainsKey("ACHIEVEMENT_CENTURION_ID"));
        Assert.Equal(new long[] { 100 }, Social.scores["LEADERBOARD_ID_CHAOS"]);
        Assert.Equal(Mathf.RoundToInt(SaveSystem.returnOverall()), Social.scores["LEADERBOARD_OVERALL_ID_1"].Single());
    }
}
