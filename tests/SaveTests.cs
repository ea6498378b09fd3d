/*
 * Round-trips PlayerPrefs through the save file player.cube in Application.persistentDataPath:
 * prefs are set, SaveSystem.SavePlayer writes them, DeleteAll clears them and
 * SaveSystem.LoadPlayer reads them back. When the file is missing, holds another serialized type
 * or is cut short, LoadPlayer is expected to write the default prefs instead.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavePlayerWritesPlayerCubeAndLoadPlayerRestoresThePrefs()
    {
        Game.Fresh();
        PlayerPrefs.SetInt("Coins", 321);
        PlayerPrefs.SetInt("Material", 15);
        PlayerPrefs.SetInt("Store15", 1);
        PlayerPrefs.SetInt("Scene6", 44);
        PlayerPrefs.SetInt("Shape3", 1);
        SaveSystem.SavePlayer();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "player.cube")));

        // Clearing first means each value asserted below can only have come from the file.
        PlayerPrefs.DeleteAll();
        SaveSystem.LoadPlayer();
        Assert.Equal(321, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(15, PlayerPrefs.GetInt("Material"));
        Assert.Equal(1, PlayerPrefs.GetInt("Store15"));
        // Store16 was never set. The default of 9 shows LoadPlayer writes 0 for it instead of
        // leaving the key absent.
        Assert.Equal(0, PlayerPrefs.GetInt("Store16", 9));
        Assert.Equal(44, PlayerPrefs.GetInt("Scene6"));
        Assert.Equal(1, PlayerPrefs.GetInt("Shape3"));
    }

    [Fact]
    public void WithoutASaveFileLoadPlayerSetsTheDefaults()
    {
        Game.Fresh();
        // These prefs are set so the asserts can tell written defaults apart from leftovers.
        PlayerPrefs.SetInt("Coins", 50);
        PlayerPrefs.SetInt("Store4", 1);
        SaveSystem.LoadPlayer();
        Assert.Equal(0, PlayerPrefs.GetInt("Coins", 9));
        Assert.Equal(1, PlayerPrefs.GetInt("Store0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Store4", 9));
        Assert.Equal(2, PlayerPrefs.GetInt("Shape0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Scene3", 9));
    }

    // A refused type, a plain array and a truncated save each leave the defaults, as no file does.
    [Theory]
    [InlineData("refused")]
    [InlineData("array")]
    [InlineData("truncated")]
    public void ASaveFileHoldingAnotherTypeOrCutShortIsRefusedAndTheDefaultsSet(string content)
    {
        Game.Fresh();
        PlayerPrefs.SetInt("Coins", 50);
        SaveSystem.SavePlayer();
        string path = Path.Combine(Application.persistentDataPath, "player.cube");
        // The real save is read first so the truncated case can write its first half, and
        // File.Create empties the file in every case.
        byte[] saved = File.ReadAllBytes(path);
        using (var stream = File.Create(path))
        {
            if (content == "refused") new BinaryFormatter().Serialize(stream, new System.Collections.Generic.Dictionary<string, int> { ["Coins"] = 9999 });
            if (content == "array") new BinaryFormatter().Serialize(stream, new[] { 9999 });
            if (content == "truncated") stream.Write(saved, 0, saved.Length / 2);
        }
        SaveSystem.LoadPlayer();
        // Neither the 9999 in the replacing content nor the 50 saved just before may survive.
        Assert.Equal(0, PlayerPrefs.GetInt("Coins", 9));
        Assert.Equal(1, PlayerPrefs.GetInt("Store0"));
    }
}
