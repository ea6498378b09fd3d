using UnityEngine;
using UnityEngine.UI;

// The scene table (build index = order added) and the helpers the scene builders share.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Splash", SplashScene);
        Engine.AddScene("Menu", MenuScene);
        foreach (string run in new[] { "Endless", "Chaos", "Checkpoint", "Slalom", "Tiny", "Double", "Daily" })
        {
            string mode = run;
            Engine.AddScene(mode, () => RunScene(mode));
        }
        Engine.AddScene("Shop", ShopScene);
        Engine.AddScene("Shapes", ShapesScene);
        Engine.AddScene("Themes", ThemesScene);
        Engine.AddScene("Credits", CreditsScene);
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Place(GameObject go, Vector3 pos, Vector3 scale)
    {
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        return go;
    }

    static GameObject Box(string name, Vector3 pos, Vector3 scale, GameObject parent = null, string tag = null)
    {
        var go = Place(Obj(name, parent, tag), pos, scale);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Renderer>().sharedMaterial = new Material(name);
        return go;
    }

    static Rigidbody Body(GameObject go, bool gravity = true, RigidbodyConstraints freeze = RigidbodyConstraints.None)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = gravity;
        rb.constraints = freeze;
        return rb;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Ui(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Btn(string name, GameObject parent, string label = null)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        if (label != null) Txt("Text", go, label);
        return go;
    }

    static GameObject Canvas(string name = "Canvas")
    {
        var go = Ui(name, null);
        go.AddComponent<Canvas>();
        return go;
    }

    static Camera Cam(Vector3 pos)
    {
        var go = Obj("Main Camera", null, "MainCamera");
        go.transform.position = pos;
        return go.AddComponent<Camera>();
    }

    static AudioSource Sound(GameObject go) => go.AddComponent<AudioSource>();

    static void EventSystemChecker() => Obj("EventSystemChecker").AddComponent<Prototype.NetworkLobby.EventSystemChecker>();

    static Material[] Mats(string prefix, int n)
    {
        var m = new Material[n];
        for (int i = 0; i < n; i++) m[i] = new Material(prefix + i);
        return m;
    }

    static Color[] Colours(int n)
    {
        var c = new Color[n];
        for (int i = 0; i < n; i++) c[i] = Color.Lerp(new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.5f, 0.9f), i / (float)n);
        return c;
    }

    // Red, Blue, Orange, Pink, Space, Green (SetTheme, followPlayer).
    static Color[] ThemeColours() => new[] {
        new Color(0.86f, 0.27f, 0.27f), new Color(0.27f, 0.47f, 0.86f), new Color(0.95f, 0.6f, 0.2f),
        new Color(0.95f, 0.55f, 0.75f), new Color(0.08f, 0.06f, 0.2f), new Color(0.3f, 0.75f, 0.35f) };

    // The broken cube: tag Broken, PlayerBroken, four pieces that fly apart (deathExplosion ids 0..3).
    static GameObject Broken(string name)
    {
        var root = Obj(name, null, "Broken");
        var pb = root.AddComponent<PlayerBroken>();
        pb.positions = new[] { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f) };
        pb.poolColours = Colours(4);
        for (int i = 0; i < 4; i++)
        {
            var piece = Box("Piece" + i, new Vector3((i % 2 - 0.5f) * 0.5f, (i / 2 - 0.5f) * 0.5f, 0), new Vector3(0.5f, 0.5f, 1), root);
            Body(piece);
            piece.AddComponent<deathExplosion>().id = i;
        }
        return Engine.Prefab(root);
    }

    // A shape or skin that attaches to the player and takes its material (SpecialMaterial).
    static GameObject Skin(string name, int pieces, bool refractor = false)
    {
        var root = Obj(name);
        root.AddComponent<SpecialMaterial>().refractor = refractor;
        for (int i = 0; i < pieces; i++)
            Place(Obj(name + "Part" + i, root), new Vector3(0, 0, 0), Vector3.one * (1.1f - 0.05f * i)).AddComponent<Renderer>().sharedMaterial = new Material(name + "Part" + i);
        return Engine.Prefab(root);
    }

    // The six-faced special cube (dice, earth, box, basket, tennis, pool, will skins).
    static GameObject SpecialCube()
    {
        var root = Obj("SpecialCube");
        var d = root.AddComponent<DifferentSidedMat>();
        d.dice = Mats("Dice", 6); d.earth = Mats("Earth", 6); d.box = Mats("Box", 6); d.basket = Mats("Basket", 6);
        d.tennis = Mats("Tennis", 6); d.will = Mats("Will", 6); d.pool = Mats("Pool", 15); d.poolColours = Colours(15);
        var faces = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
        for (int i = 0; i < 6; i++)
            Place(Obj("Face" + i, root), faces[i] * 0.5f, Vector3.one).AddComponent<Renderer>().sharedMaterial = new Material("Face" + i);
        return Engine.Prefab(root);
    }

    // The player cube of the runs (and, with menu set, the menu cube): tag Player, skins, shapes, broken prefabs.
    static GameObject PlayerCube(string name, Vector3 pos, bool menu)
    {
        var go = Box(name, pos, Vector3.one, null, "Player");
        var rb = Body(go, true, menu ? RigidbodyConstraints.None : RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
        var move = go.AddComponent<PlayerMovement>();
        move.rb = rb;
        move.enabled = !menu;
        var col = go.AddComponent<playerCollision>();
        col.movement = move;
        col.stackObject = Broken("PlayerBroken");
        var pm = go.AddComponent<PlayerMaterial>();
        pm.mat = Mats("Material", 61);
        go.GetComponent<Renderer>().sharedMaterial = pm.mat[0];
        pm.shapes = new GameObject[8];
        pm.brokenShapes = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            pm.shapes[i] = Skin("Shape" + (i + 1), 2);
            pm.brokenShapes[i] = Broken("Shape" + (i + 1) + "Broken");
        }
        pm.transparentCube = Skin("TransparentCube", 3, true);
        pm.SpecialCube = SpecialCube();
        if (!menu)
        {
            var ps = go.AddComponent<PlayerShape>();
            ps.HollowCube = Skin("HollowCube", 2);
            ps.FrameCube = Skin("FrameCube", 2);
            ps.HollowCubeBroken = Broken("HollowCubeBroken");
            ps.FrameCubeBroken = Broken("FrameCubeBroken");
        }
        return go;
    }

    // The spinning coin icon with its counter and the inactive "Get Coins" panel it opens.
    static coinRotate CoinIcon(GameObject ui)
    {
        var panel = Ui("Get Coins", ui);
        panel.AddComponent<GetCoins>();
        Txt("Description", panel);
        Btn("Watch", panel, "Watch ad");
        Btn("GetCoinsButton", panel, "Cube Hero");
        Btn("Close", panel, "Back");
        Inactive(panel);
        var coin = Box("Coin", new Vector3(3, 4, 0), new Vector3(0.6f, 0.6f, 0.1f));
        var cr = coin.AddComponent<coinRotate>();
        cr.coins = Txt("CoinText", ui, "x0");
        cr.panel = panel;
        return cr;
    }
}
