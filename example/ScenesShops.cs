using UnityEngine;
using UnityEngine.UI;

// The material shop, the shape shop and the theme shop.
public static partial class Scenes
{
    // Shop: Shop Manager with its tile and glow prefabs, the tile container, Quad, Panel and the covers.
    static void ShopScene()
    {
        Cam(new Vector3(0, 0, -10));
        var ui = Canvas();
        var smObj = Obj("Shop Manager");
        Sound(smObj);
        var sm = smObj.AddComponent<ShopManager>();
        var item = Ui("ShopItem", null);
        item.AddComponent<RawImage>();
        item.AddComponent<BoxCollider>();
        item.AddComponent<ShopObject>();
        Txt("Price", item, "0");
        sm.item = Engine.Prefab(item);
        var glow = Ui("Glow", null);
        glow.AddComponent<Image>();
        glow.AddComponent<GlowEffect>();
        sm.glow = Engine.Prefab(glow);
        sm.mat = Mats("Material", 61);
        sm.locked = Mats("Locked", 4);
        sm.lockColours = Colours(4);

        var panel = Ui("Panel", ui);
        panel.AddComponent<GridDrag>().scrollRect = panel.AddComponent<ScrollRect>();
        var content = Ui("Content", panel);
        content.tag = "CheckpointManager";
        sm.container = content;
        Place(Obj("Quad"), new Vector3(0, 0, 100), Vector3.one * 1.2f).AddComponent<Renderer>().sharedMaterial = new Material("Highlight");
        sm.shuffBut = Btn("ShuffleButton", ui, "Shuffle").GetComponent<Image>();
        var back = Box("BackCover", new Vector3(-4, -4, 0), new Vector3(2, 1, 0.1f)).AddComponent<storeCoverTouch>();
        back.manger = smObj;
        var shuffle = Box("ShuffleCover", new Vector3(4, -4, 0), new Vector3(2, 1, 0.1f)).AddComponent<storeCoverTouch>();
        shuffle.manger = smObj;
        shuffle.id = 1;
        CoinIcon(ui);
    }

    // Shapes: ShapeManager (prices of shapes 1..8, three state materials) and the nine ShapeObjects.
    static void ShapesScene()
    {
        Cam(new Vector3(0, 0, -10));
        var ui = Canvas();
        var mObj = Obj("ShapeManager");
        var sm = mObj.AddComponent<ShapeManager>();
        sm.sound = Sound(mObj);
        sm.numberOfShapes = 9;
        sm.materials = new[] { new Material("ShapeOwned"), new Material("ShapeSelected"), new Material("ShapeLocked") };
        sm.priceValues = new[] { 100, 150, 200, 250, 300, 400, 500, 750 };
        sm.prices = new Text[8];
        for (int i = 0; i < 8; i++) sm.prices[i] = Txt("Price" + (i + 1), ui);
        for (int i = 0; i < 9; i++)
            Box("Shape" + i, new Vector3((i % 3 - 1) * 2.5f, 2.5f - i / 3 * 2.5f, 0), Vector3.one).AddComponent<ShapeObject>().id = i;
        Btn("Back", ui, "Back");
        CoinIcon(ui);
    }

    // Themes: one ThemeButton per theme 0..4, each with a Text child.
    static void ThemesScene()
    {
        Cam(new Vector3(0, 0, -10));
        var ui = Canvas();
        string[] names = { "Red", "Blue", "Orange", "Pink", "Space" };
        int[] prices = { 0, 100, 100, 150, 300 };
        for (int i = 0; i < names.Length; i++)
        {
            var tb = Btn("Theme" + i, ui, names[i]).AddComponent<ThemeButton>();
            tb.ID = i;
            tb.themeName = names[i];
            tb.price = prices[i];
        }
        Btn("Back", ui, "Back");
        CoinIcon(ui);
    }
}
