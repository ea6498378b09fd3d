/*
 * Loads the shop, shape and theme scenes and endless runs through Game.Load with preset prefs and
 * a fixed random seed, then checks prefs, the save file and scene objects. Shop tiles are tapped
 * through OnMouseDown followed by Click, and shapes through a fresh mouse press. This covers the
 * purchase rules (price, coins left, ownership, selection) and how the chosen material, shape and
 * theme show up on the player in a run. Reload clears prefs and reads the save back, which proves
 * which changes were written to disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 16 (material shop), 17 (shape shop), 18 (theme shop) and 23 (skins and shapes in runs).
public class ShopTests
{
    // Fresh engine with prefs "Key=value ..." (and a save file when a scene loads it), a fixed seed, then the scene.
    static void Load(string scene, string prefs = "", bool save = false, int seed = 7) => Game.Load(scene, () =>
    {
        // For example, "Coins=150 shuffle=1" sets two int prefs. RemoveEmptyEntries makes the
        // default "" set none, and a value that is not an int makes int.Parse throw.
        foreach (var kv in prefs.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetInt(kv.Split('=')[0], int.Parse(kv.Split('=')[1]));
        // The save is written after the prefs, so the file holds them.
        if (save) SaveSystem.SavePlayer();
        // The seed is set last, just before the scene starts, so random picks such as shuffle and
        // pool faces repeat for a given seed.
        Random.InitState(seed);
    });

    /// <summary>
    /// Callers pass sentinel defaults such as 9 or -1 to tell a stored 0 from a missing key.
    /// </summary>
    static int P(string key, int d = 0) => PlayerPrefs.GetInt(key, d);
    /// <summary>
    /// Tests check this file to prove that an ignored or refused tap wrote nothing.
    /// </summary>
    static bool Saved => File.Exists(Path.Combine(Application.persistentDataPath, "player.cube"));
    /// <summary>
    /// After this, any asserted pref must have been persisted.
    /// </summary>
    static void Reload() { PlayerPrefs.DeleteAll(); SaveSystem.LoadPlayer(); }
    /// <summary>
    /// First throws if no tile carries that num.
    /// </summary>
    static ShopObject Tile(int num) => Object.FindObjectsOfType<ShopObject>().First(t => t.num == num);
    static string Price(ShopObject t) => t.transform.GetChild(0).GetComponent<Text>().text;
    /// <summary>
    /// Both the press handler and Click are invoked, in that order, like a real tap.
    /// </summary>
    static void Tap(ShopObject t) { t.gameObject.SendMessage("OnMouseDown"); t.Click(); }

    // A fresh press of the mouse on a shape (ShapeObject reads GetMouseButtonDown).
    static void Press(string name)
    {
        Input.mouseHeld[0] = false;
        // The step between release and press makes the held button read as newly pressed. Without
        // it, a second Press in a row would not register.
        Engine.Step();
        Input.mouseHeld[0] = true;
        GameObject.Find(name).SendMessage("OnMouseDown");
    }

    static GameObject Player => GameObject.FindWithTag("Player");
    /// <summary>
    /// Looks only at direct children of the player, and returns null when none has that name.
    /// </summary>
    static GameObject Worn(string name) => Player.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    [Fact]
    public void BuyingMaterial15With150CoinsPaysOwnsSelectsAndSavesWithTheShuffleSetting()
    {
        Load("Shop", "Coins=150 shuffle=1");
        // Before any purchase the Quad sits at x -500. It moves onto the selected tile's x after a
        // step.
        Assert.Equal(-500, GameObject.Find("Quad").transform.position.x);
        var tile = Tile(15);
        Tap(tile);
        // Paying 150 from 150 leaves 0. Picking a material also turns shuffle from 1 to 0, and the
        // default of 1 shows the key holds 0.
        Assert.Equal((0, 1, 15, 0), (P("Coins"), P("Store15"), P("Material"), P("shuffle", 1)));
        Assert.True(Saved);
        Engine.Step();
        Assert.Equal("Material15", tile.GetComponent<RawImage>().material.name);
        Assert.False(tile.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(tile.transform.position.x, GameObject.Find("Quad").transform.position.x);

        // Shuffle is switched back on after the purchase save. Reload then shows that leaving
        // through BackCover persisted it, and the next step reaches Menu.
        GameObject.Find("ShuffleCover").SendMessage("OnMouseDown");
        Assert.Equal(1, P("shuffle"));
        GameObject.Find("BackCover").SendMessage("OnMouseDown");
        Reload();
        Assert.Equal((0, 1, 15, 1), (P("Coins"), P("Store15"), P("Material"), P("shuffle", -1)));
        Engine.Step();
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSameTapWith149CoinsChangesNothing()
    {
        // One coin short of the 150 price, so the tile keeps its label and its tier-2 lock
        // material.
        Load("Shop", "Coins=149");
        var tile = Tile(15);
        Tap(tile);
        Engine.Step();
        Assert.Equal((149, 0, 0), (P("Coins"), P("Store15"), P("Material")));
        Assert.False(Saved);
        Assert.True(tile.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Locked2", tile.GetComponent<RawImage>().material.name);
    }

    [Fact]
    public void TilesShowPricesAndLockTiersByMaterialNumberAndBoughtSpecialTiersGlowAndMove()
    {
        Load("Shop", "Store3=1 Store20=1");
        var content = GameObject.Find("Content").transform;
        // Content holds 61 distinct tiles. The first eight show that 30 and 31 follow 5, so the
        // order is not numeric.
        Assert.Equal(61, content.childCount);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 30, 31 }, Enumerable.Range(0, 8).Select(i => content.GetChild(i).GetComponent<ShopObject>().num));
        Assert.Equal(61, Object.FindObjectsOfType<ShopObject>().Select(t => t.num).Distinct().Count());

        // Each entry is a material number, the price its label shows, and the lock material tier
        // it uses while unowned.
        var cases = new (int num, int price, int tier)[] {
            (4, 50, 0), (10, 80, 0), (15, 150, 2), (17, 90, 0), (25, 75, 0), (29, 350, 2), (33, 60, 1),
            (36, 250, 2), (37, 100, 0), (40, 100, 3), (45, 80, 1), (49, 300, 2), (51, 70, 0), (55, 150, 3), (58, 200, 2) };
        foreach (var c in cases)
        {
            Assert.Equal(c.price + "", Price(Tile(c.num)));
            Assert.Equal("Locked" + c.tier, Tile(c.num).GetComponent<RawImage>().material.name);
        }

        var plain = Tile(3);
        var special = Tile(20);
        Assert.Equal("Material20", special.GetComponent<RawImage>().material.name);
        Assert.Equal(1, plain.transform.childCount);
        // Half a second lets the glow child and the uvRect scroll of the bought special tile
        // animate. Plain tile 3 has neither.
        Game.Run(0.5f);
        var glow = special.transform.GetChild(1).GetComponent<Image>().color;
        var tier3 = GameObject.Find("Shop Manager").GetComponent<ShopManager>().lockColours[2];
        // Only the colour channels are compared, so the glow's alpha is free to differ from
        // lockColours[2].
        Assert.Equal((tier3.r, tier3.g, tier3.b), (glow.r, glow.g, glow.b));
        Assert.NotEqual(Vector2.zero, special.GetComponent<RawImage>().uvRect.position);
        Assert.Equal(Vector2.zero, plain.GetComponent<RawImage>().uvRect.position);
    }

    [Fact]
    public void TappingAnOwnedMaterialSelectsItWithoutPaying()
    {
        // Tile 33 is owned and tile 0 needs no purchase, so both selections leave 100 coins.
        Load("Shop", "Coins=100 Store33=1 Material=5");
        Tap(Tile(33));
        Assert.Equal((33, 100), (P("Material"), P("Coins")));
        Tap(Tile(0));
        Assert.Equal((0, 100), (P("Material"), P("Coins")));
        Reload();
        Assert.Equal((0, 1), (P("Material"), P("Store33")));
    }

    [Fact]
    public void TapsAreIgnoredWhileTheGridIsDragged()
    {
        Load("Shop", "Coins=150 Store33=1");
        // Holding the button and moving the scroll view counts as a drag. Both the purchase and
        // the owned selection are ignored until release plus a step.
        Input.mouseHeld[0] = true;
        Engine.Step();
        GameObject.Find("Panel").GetComponent<ScrollRect>().onValueChanged.Invoke(new Vector2(0, 0.4f));
        Tap(Tile(15));
        Tap(Tile(33));
        Assert.Equal((150, 0, 0), (P("Coins"), P("Store15"), P("Material")));
        Assert.False(Saved);

        Input.mouseHeld[0] = false;
        Engine.Step();
        Tap(Tile(15));
        Assert.Equal((0, 1, 15), (P("Coins"), P("Store15"), P("Material")));
    }

    [Fact]
    public void ShuffleInARunPicksOnlyOwnedMaterials()
    {
        var seen = new System.Collections.Generic.HashSet<int>();
        // Eight seeds must land only on the owned materials 7 and 12, never on the preset 3, and
        // between them must pick both.
        for (int i = 0; i < 8; i++)
        {
            Load("Endless", "shuffle=1 Store7=1 Store12=1 Material=3", seed: i);
            int m = P("Material");
            Assert.Contains(m, new[] { 7, 12 });
            // The trailing space stops, for example, "Material1" from matching a name that starts
            // "Material12".
            Assert.StartsWith("Material" + m + " ", Player.GetComponent<Renderer>().sharedMaterial.name);
            seen.Add(m);
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void TheShapeShopRepairsTheSelectionAndShowsPricesOnlyOnLockedShapes()
    {
        // With save true the file holds the given shape prefs. The scene is expected to rewrite
        // them to 1,2,0,0,0,2, and Reload shows the rewrite was saved.
        Load("Shapes", "Shape0=2 Shape2=0 Shape3=1 Shape4=1", save: true);
        Assert.Equal(new[] { 1, 2, 0, 0, 0, 2 }, Enumerable.Range(0, 6).Select(i => P("Shape" + i)));
        Assert.Equal("x100", GameObject.Find("Price1").GetComponent<Text>().text);
        // These price objects lose their Text component instead of showing an empty price.
        Assert.All(new[] { "Price2", "Price3", "Price4" }, n => Assert.Null(GameObject.Find(n).GetComponent<Text>()));
        Assert.Equal("ShapeSelected", GameObject.Find("Shape0").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("ShapeOwned", GameObject.Find("Shape3").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("ShapeLocked", GameObject.Find("Shape1").GetComponent<Renderer>().sharedMaterial.name);
        Reload();
        Assert.Equal((1, 0), (P("Shape0"), P("Shape4")));
    }

    [Fact]
    public void AShapeTapBuysWithEnoughCoinsOrSelectsAnOwnedOne()
    {
        // Shape4 costs 250, so 260 leaves 10. That is too few for Shape1's x100 price, so that
        // press changes nothing.
        Load("Shapes", "Coins=260", save: true);
        Press("Shape4");
        Assert.Equal((10, 1, 0), (P("Coins"), P("Shape4"), P("Shape0")));
        Press("Shape1");
        Assert.Null(GameObject.Find("Price4").GetComponent<Text>());
        Assert.Equal((10, 2, 1), (P("Coins"), P("Shape1"), P("Shape4")));
        // Reselecting the free default shape sets Shape0 back to 1 and Shape4 to 0, with coins
        // unchanged.
        Press("Shape0");
        Assert.Equal((1, 0), (P("Shape0"), P("Shape4")));
        Reload();
        Assert.Equal((10, 1, 0), (P("Coins"), P("Shape0"), P("Shape4")));
    }

    [Fact]
    public void TheDiceShapeShowsOnlyAfterItsReward()
    {
        Load("Shapes");
        Assert.Null(GameObject.Find("Shape7"));
        Assert.NotNull(GameObject.Find("Shape6"));
        // The Dice pref alone makes Shape7 appear.
        Load("Shapes", "Dice=1");
        Assert.NotNull(GameObject.Find("Shape7"));
    }

    [Fact]
    public void AThemeIsBoughtIntoItsSlotOrSelectedAndItsButtonIsNarrower()
    {
        // With 120 coins, Theme2 costs 100 and leaves 20, marking "0100" and selecting theme 2.
        // Theme3 at 150 is then refused.
        Load("Themes", "Coins=120");
        Game.Find<ThemeButton>("Theme2").Clicked();
        Assert.Equal(("0100", 2, 20), (PlayerPrefs.GetString("Themes"), P("Theme"), P("Coins")));
        Game.Find<ThemeButton>("Theme3").Clicked();
        Assert.Equal(("0100", 2, 20), (PlayerPrefs.GetString("Themes"), P("Theme"), P("Coins")));
        Engine.Step();
        // The selected theme's button shrinks to 600 wide while the others stay 830. Owned labels
        // show only the name, and unowned ones append the price.
        Assert.Equal(600, Game.Find<RectTransform>("Theme2").sizeDelta.x);
        Assert.Equal(830, Game.Find<RectTransform>("Theme0").sizeDelta.x);
        Assert.Equal("Orange", GameObject.Find("Theme2").GetComponentInChildren<Text>().text);
        Assert.Equal("Pink | x150", GameObject.Find("Theme3").GetComponentInChildren<Text>().text);
        // Theme0 is selected at no cost, and after a step its button takes the 600 width.
        Game.Find<ThemeButton>("Theme0").Clicked();
        Engine.Step();
        Assert.Equal((0, 20), (P("Theme"), P("Coins")));
        Assert.Equal(600, Game.Find<RectTransform>("Theme0").sizeDelta.x);
        Reload();
        Assert.Equal(20, P("Coins"));
    }

    [Fact]
    public void TheThemeColoursObstaclesRedStacksAndTheCameraInARun()
    {
        Load("Endless", "Theme=3");
        var pink = Game.Find<followPlayer>("Main Camera").Colours[3];
        Assert.Equal(pink, Camera.main.backgroundColor);
        Assert.Equal(pink, RenderSettings.fogColor);
        // Waits, with a limit of 20, until a red obstacle and a Block clone both exist. One more
        // step lets their colours apply.
        Game.Until(() => Object.FindObjectsOfType<SetTheme>().Any(s => s.isRed) && Object.FindObjectsOfType<SetTheme>().Any(s => s.name == "Block(Clone)"), 20);
        Engine.Step();
        var themed = Object.FindObjectsOfType<SetTheme>().Where(s => s.GetComponent<Renderer>() != null).ToList();
        // Red pieces keep pink's red channel with green and blue at 82/255. Every other themed
        // renderer takes pink exactly.
        Assert.All(themed, s => Assert.Equal(s.isRed ? new Color(pink.r, 82f / 255, 82f / 255) : pink, s.GetComponent<Renderer>().sharedMaterial.color));
    }

    [Fact]
    public void ABoughtSpecialMaterialShowsItsSpecialCubeOnThePlayer()
    {
        // A bought special material hides the player's own renderer and adds a SpecialCube whose
        // six faces are Earth0 to Earth5.
        Load("Endless", "Material=48 Store48=1");
        Assert.False(Player.GetComponent<Renderer>().enabled);
        var cube = Worn("SpecialCube(Clone)");
        Assert.NotNull(cube.GetComponent<DifferentSidedMat>());
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "Earth" + i), cube.transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>().sharedMaterial.name));

        // Seed 10 draws the last of the 15 pool entries.
        Load("Endless", "Material=58 Store58=1", seed: 10);
        cube = Worn("SpecialCube(Clone)");
        Assert.False(Player.GetComponent<Renderer>().enabled);
        Assert.StartsWith("Pool0", cube.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial.name);
        Assert.StartsWith("Pool14", cube.transform.GetChild(1).GetComponent<Renderer>().sharedMaterial.name);
        // The player's stack object becomes brokenShapes[7] for a special cube.
        Game.NoErrors();
        Assert.Same(Player.GetComponent<PlayerMaterial>().brokenShapes[7], Player.GetComponent<playerCollision>().stackObject);
    }

    [Fact]
    public void ShopShapesAreWornByThePlayerWithItsMaterialAndBreakAsThatShape()
    {
        // Shape3 is worn as a child. All of its parts share the player's Material12, and broken
        // pieces come from brokenShapes[2].
        Load("Endless", "Shape3=1 Material=12 Store12=1");
        var pm = Player.GetComponent<PlayerMaterial>();
        var shape = Worn("Shape3(Clone)");
        Assert.False(Player.GetComponent<Renderer>().enabled);
        Assert.Same(pm.brokenShapes[2], Player.GetComponent<playerCollision>().stackObject);
        Assert.All(shape.transform.Cast<Transform>(), t => Assert.Same(Player.GetComponent<Renderer>().sharedMaterial, t.GetComponent<Renderer>().sharedMaterial));
        Assert.StartsWith("Material12", Player.GetComponent<Renderer>().sharedMaterial.name);

        // Shape2 instead wears a FrameCube and breaks as PlayerShape.FrameCubeBroken.
        Load("Endless", "Shape2=1");
        Assert.NotNull(Worn("FrameCube(Clone)"));
        Assert.Same(Player.GetComponent<PlayerShape>().FrameCubeBroken, Player.GetComponent<playerCollision>().stackObject);
    }

    [Fact]
    public void Material36WithShape5UnlocksTheDiceShape()
    {
        // Material36 worn with Shape5 sets Dice to 1, moves the selection from Shape5 to Shape7
        // and reports full progress on an achievement.
        Load("Endless", "Material=36 Store36=1 Shape5=1");
        Assert.Equal((1, 1, 0), (P("Dice"), P("Shape7"), P("Shape5")));
        Assert.NotNull(Worn("Shape7(Clone)"));
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_PLACEHOLDER_1"]);
    }

    [Fact]
    public void TheBrokenPiecesTakeThePlayersSkin()
    {
        Load("Endless", "Material=12 Store12=1");
        // Waits, with a limit of 30, for the player to break. The extra step lets the pieces take
        // their material.
        Game.Until(() => Object.FindObjectOfType<PlayerBroken>() != null, 30);
        Engine.Step();
        var broken = Object.FindObjectOfType<PlayerBroken>();
        var pieces = broken.GetComponentsInChildren<deathExplosion>();
        Assert.Equal(4, pieces.Length);
        Assert.All(pieces, p =>
        {
            var m = p.GetComponent<Renderer>().sharedMaterial;
            Assert.StartsWith("Material12", m.name);
            // A 0.5 by 0.5 texture scale shows one quarter of the texture on each of the four
            // pieces, and the offset from positions[id] picks which quarter.
            Assert.Equal(new Vector2(0.5f, 0.5f), m.mainTextureScale);
            Assert.Equal(broken.positions[p.id], m.mainTextureOffset);
        });
    }
}
