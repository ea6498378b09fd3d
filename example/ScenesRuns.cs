using UnityEngine;
using UnityEngine.UI;

// The seven run scenes: one builder, the mode picks the spawner and its extras.
public static partial class Scenes
{
    // An obstacle prefab (block, wide, ramp, stack, gate, checkpoint): Rigidbody, collider, Renderer, ObstacleMovement, SetTheme.
    static GameObject Obstacle(string name, string tag, string type, Vector3 scale, bool checkpoint, bool gravity = true)
    {
        var go = Box(name, Vector3.zero, scale, null, tag);
        var om = go.AddComponent<ObstacleMovement>();
        om.rb = Body(go, gravity, RigidbodyConstraints.FreezeRotation);
        om.Type = type;
        go.AddComponent<SetTheme>().Colours = ThemeColours();
        if (checkpoint) go.AddComponent<CheckpointBehaviour>();
        return go;
    }

    // The pieces a collected stack bursts into.
    static GameObject StackBroken()
    {
        var root = Obj("StackBroken");
        var om = root.AddComponent<ObstacleMovement>();
        om.rb = Body(root);
        om.Type = "StackBroken";
        var st = root.AddComponent<SetTheme>();
        st.Colours = ThemeColours();
        st.setChildren = true;
        for (int i = 0; i < 4; i++)
            Place(Obj("StackPiece" + i, root), new Vector3((i % 2 - 0.5f) * 0.3f, (i / 2 - 0.5f) * 0.3f, 0), Vector3.one * 0.3f).AddComponent<Renderer>().sharedMaterial = new Material("StackPiece");
        return Engine.Prefab(root);
    }

    static void RunScene(string mode)
    {
        bool check = mode == "Checkpoint", slalom = mode == "Slalom", tiny = mode == "Tiny", dbl = mode == "Double";

        Box("Ground", new Vector3(0, 0, 100), new Vector3(15, 1, 400));
        var player = PlayerCube("Player", new Vector3(0, 1, 0), false);
        var cam = Cam(new Vector3(0, 3, -7));
        var follow = cam.gameObject.AddComponent<followPlayer>();
        follow.player = player.transform;
        follow.Colours = ThemeColours();
        EventSystemChecker();

        var ui = Canvas();
        var score = Txt("Score", ui, "0");
        var sc = score.gameObject.AddComponent<Score>();
        sc.scoreText = score;
        sc.NewBest = Txt("NewBest", ui, "NEW BEST").gameObject;
        Ui("CoinHolder", ui).tag = "CoinHolder";
        var plus = Txt("PlusCoins", null, "+1");
        plus.gameObject.AddComponent<PlusCoins>();
        Engine.Prefab(plus.gameObject);

        var gmObj = Obj("GameManager");
        var gm = gmObj.AddComponent<gameManager>();
        Sound(gmObj);
        Sound(gmObj);
        gm.score = score.gameObject;
        gm.Coins = plus.gameObject;

        var pauseButton = Btn("PauseButton", ui, "II");
        var pause = Canvas("PauseCanvas");
        var pm = pause.AddComponent<PauseMenu>();
        pm.manager = gmObj;
        pm.slider = Ui("Sensitivity", pause).AddComponent<Slider>();
        pm.text = Txt("SensitivityText", pause);
        pm.sound = Ui("SoundToggle", pause).AddComponent<Toggle>();
        pm.music = Ui("MusicToggle", pause).AddComponent<Toggle>();
        pm.viewText = Txt("ViewText", Btn("View", pause));
        pm.tiltText = Txt("TiltText", Btn("Tilt", pause));
        pm.vrText = Txt("VRText", Btn("VR", pause));
        Btn("Exit", pause, "Exit");
        gm.pauseCanvas = pause;

        var over = Ui("LevelComplete", ui);
        var lc = over.AddComponent<LevelComplete>();
        lc.manager = gm;
        lc.score = score;
        lc.highscore = Txt("Highscore", over);
        lc.game = Txt("Game", over, "GAME");
        lc.over = Txt("Over", over, "OVER");
        lc.SCORE = Txt("SCORE", over);
        lc.pause = pauseButton;
        lc.continueButton = Btn("Continue", over);
        lc.continueText = Txt("ContinueText", lc.continueButton);
        lc.watchAd = Btn("WatchAd", over, "Watch ad");
        var retry = Txt("RetryText", over, "tap to retry");
        Btn("MenuButton", over, "Menu");
        gm.completeLevelUI = Inactive(over);

        // Spawner, lanes of spawn points 70 ahead and the prefabs it throws.
        var spObj = Obj("BlockSpawner");
        int lanes = slalom ? 17 : tiny ? 3 : 7;
        float spacing = slalom ? 1 : 2;
        var points = new Transform[lanes];
        for (int i = 0; i < lanes; i++)
            points[i] = Place(Obj("SpawnPoint" + i, spObj), new Vector3((i - (lanes - 1) / 2f) * spacing, 1, 70), Vector3.one).transform;
        var block = Obstacle("Block", "Obstacle", "", Vector3.one, check);
        var wide = Obstacle("Wide", "Obstacle", "Wide", new Vector3(13, 1, 1), check);
        var ramp = Obstacle("Ramp", "Ramp", "Ramp", new Vector3(1, 0.2f, 2), check, false);
        if (mode == "Chaos") ramp.AddComponent<RampMovement>().rb = ramp.GetComponent<Rigidbody>();
        var stack = Obstacle("Stack", "Stack", "Stack", Vector3.one * 0.6f, check);
        stack.AddComponent<StackBehaviour>().stackObject = StackBroken();
        var cp = Place(Obj("Checkpoint"), Vector3.zero, new Vector3(15, 0.2f, 15));
        cp.AddComponent<Renderer>().sharedMaterial = new Material("Checkpoint");
        var cpMove = cp.AddComponent<ObstacleMovement>();
        cpMove.rb = Body(cp, false);
        cpMove.Type = "Checkpoint";
        cp.AddComponent<CheckpointObject>();
        if (check) cp.AddComponent<CheckpointBehaviour>();
        foreach (var p in new[] { block, wide, ramp, stack, cp }) Engine.Prefab(p);

        if (slalom)
        {
            var s = spObj.AddComponent<SlalomSpawner>();
            s.spawnPoints = points; s.rampPrefab = ramp; s.stackPrefab = stack;
            s.leftPrefab = Gate("SlalomLeft");
            s.rightPrefab = Gate("SlalomRight");
            var smObj = Obj("SlalomManager");
            smObj.AddComponent<SlalomManager>();
            Sound(smObj);
            var bonus = Txt("SlalomBonus", ui, "0");
            var sb = bonus.gameObject.AddComponent<SlalomBonusScore>();
            sb.text = bonus;
            sb.score = score.gameObject;
            Txt("ScoreBonus", ui, "BONUS");
        }
        else if (tiny)
        {
            var s = spObj.AddComponent<TinySpawner>();
            s.spawnPoints = points; s.blockPrefab = block; s.WidePrefab = wide; s.rampPrefab = ramp; s.stackPrefab = stack;
        }
        else if (check)
        {
            var s = spObj.AddComponent<CheckpointBlockSpawner>();
            s.spawnPoints = points; s.blockPrefab = block; s.WidePrefab = wide; s.rampPrefab = ramp; s.stackPrefab = stack; s.checkpointPrefab = cp;
            var cmObj = Obj("Checkpoint Manager", null, "CheckpointManager");
            Sound(cmObj);
            var timer = Txt("Timer", ui, "00:30.000");
            timer.gameObject.AddComponent<Animator>().enabled = false;
            var tc = timer.gameObject.AddComponent<TimerColour>();
            tc.text = timer;
            tc.manager = cmObj;
            var cm = cmObj.AddComponent<CheckpointManager>();
            cm.Timer = timer;
            cm.player = player;
            follow.checkpointManager = cmObj;
        }
        else if (dbl)
        {
            var s = spObj.AddComponent<DoubleSpawner>();
            s.spawnPoints = points; s.blockPrefab = block; s.WidePrefab = wide; s.rampPrefab = ramp; s.stackPrefab = stack; s.checkpointPrefab = cp;
            var dm = Obj("DoubleManager").AddComponent<doubleManager>();
            dm.manager = gm;
            dm.spawner = s;
            dm.ScoreText = score;
            dm.retryText = retry;
            var panel = Ui("DoublePanel", ui);
            dm.CoinCounter = Txt("CoinCounter", panel, "0");
            dm.activeAtStart = new[] { Btn("DoubleButton", panel, "Double"), Btn("StopButton", panel, "Stop") };
            dm.DoublePanel = Inactive(panel);
        }
        else
        {
            var s = spObj.AddComponent<BlockSpawner>();
            s.spawnPoints = points; s.blockPrefab = block; s.WidePrefab = wide; s.rampPrefab = ramp; s.stackPrefab = stack;
        }
    }

    // A slalom gate half: a thin trigger pole, so a miss ends the run through SlalomManager, not a collision.
    static GameObject Gate(string tag)
    {
        var g = Obstacle(tag, tag, "Slalom", new Vector3(0.3f, 2, 0.3f), false, false);
        g.GetComponent<BoxCollider>().isTrigger = true;
        g.AddComponent<SlalomBehaviour>();
        return Engine.Prefab(g);
    }
}
