using UnityEngine;

/// <summary>
/// Serializable so a PlayerData instance can be serialized as a whole.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int shuffle;
    public int coins;//how much coins the player have
    public int currentMat;//the action block material currently on
    public int[] mats;//a array which stores the mats unlocked in (1) or locked (0)
    public int[] highscore;//highscore for each level,array size represents how much levels there are
    public int[] shapes;//shapes
    public int beta;//beta version update purchase
    public PlayerData()
    { 
        
        // No default is passed, so a missing key reads as 0.
        shuffle = PlayerPrefs.GetInt("shuffle");
        coins = PlayerPrefs.GetInt("Coins", 0);

        currentMat = PlayerPrefs.GetInt("Material", 0);

        // These array sizes fix how many store, level and shape keys are read. Keys past them are
        // never loaded.
        mats = new int[75];
        // Index 0 is forced unlocked, and the loop starts at 1, so any stored Store0 value is
        // ignored.
        mats[0] = 1;//start with the first mat unlocked when the game starts
        for (int i = 1; i < mats.Length; i++)
        {
            mats[i] = PlayerPrefs.GetInt("Store" + i.ToString(),0);//read the PlayerPrefs that contains a 1 or 0 which corresponds to the enabled mats in the store 
        }
        highscore = new int[7];
        for (int i = 0; i < highscore.Length; i++)
        {
            highscore[i] = PlayerPrefs.GetInt("Scene" + i.ToString(),0);
        }
        shapes = new int[15];
        //start with the normal shape unlocked
        shapes[0] = PlayerPrefs.GetInt("Shape0", 1);
        for (int i = 1; i < shapes.Length; i++)
        {
            // Unset shape keys read as 2, which is neither 0 nor 1. PlayerMaterial reads Shape5
            // with the same default.
            shapes[i] = PlayerPrefs.GetInt("Shape" + i.ToString(),2);
        }
        beta = PlayerPrefs.GetInt("Beta", 0);
    }
}
