/*
 * Keeps player progress in PlayerPrefs, mirrors it to a binary file named player.cube under the
 * persistent data path, and reports scores to the platform's social leaderboards. SavePlayer
 * writes a new PlayerData to the file. LoadPlayer reads the file back through a restricting binder
 * and copies its fields into PlayerPrefs keys such as Coins, Material, StoreN, SceneN and ShapeN;
 * if the file gives no data, it writes defaults instead. returnFrame maps the active scene name to
 * the index used in the SceneN keys and in the board arrays, and returnOverall combines five of
 * those high scores into the overall leaderboard value. The other scripts read and write the same
 * keys directly, so key names and index ranges here must match theirs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Advertisements;

public static class SaveSystem
{
    /// <summary>
    /// Overwrites player.cube with a newly constructed PlayerData, since FileMode.Create truncates
    /// any existing file. LoadPlayer is the matching reader, so the two must agree on PlayerData's
    /// shape.
    /// </summary>
    public static void SavePlayer(){
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/player.cube";
        FileStream stream = new FileStream(path, FileMode.Create);

        PlayerData data = new PlayerData();

        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Pushes the stored high score of each of the six boarded modes, Scene0 to Scene5 in the same
    /// order as the board array, plus the overall value. Scene6 is not reported, and the callbacks
    /// ignore whether each report succeeded.
    /// </summary>
    public static void ReportAll(){
        string[] board = new string[] {"LEADERBOARD_ID_ENDLESS","LEADERBOARD_ID_CHAOS","LEADERBOARD_ID_CHECKPOINT","LEADERBOARD_ID_SLALOM","LEADERBOARD_ID_TINY","LEADERBOARD_ID_DOUBLE"};
        for(int i = 0; i < board.Length; i++){
            Social.ReportScore(PlayerPrefs.GetInt("Scene" + i), board[i], success => {return;});
        }
        Social.ReportScore(Mathf.RoundToInt(returnOverall()), "LEADERBOARD_ID_OVERALL", success => {return;});
    }


    /// <summary>
    /// The overall value is rebuilt from the stored SceneN keys, so it reflects this score only if
    /// the score was written to PlayerPrefs before the call.
    /// </summary>
    public static void Report(int score){
        string[] board = new string[] {"LEADERBOARD_ID_ENDLESS","LEADERBOARD_ID_CHAOS","LEADERBOARD_ID_CHECKPOINT","LEADERBOARD_ID_SLALOM","LEADERBOARD_ID_TINY","LEADERBOARD_ID_DOUBLE"};
        // returnFrame gives 6 for Daily and 50 for an unknown scene: they have no board, so nothing
        // is reported.
        if(returnFrame() >= board.Length){
            return;
        }
        Social.ReportScore(score, board[returnFrame()], success => {return;});
        Social.ReportScore(Mathf.RoundToInt(returnOverall()), "LEADERBOARD_ID_OVERALL", success => {return;});
    }

    public static void LoadPlayer(){
        string path = Application.persistentDataPath + "/player.cube";
        // A missing or unreadable file resets progress to defaults below: only material 0 owned,
        // no high scores, every shape locked (2).
        PlayerData data = null;
        if(File.Exists(path)){
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder limits which types the stream may name. Any other type throws
            // SerializationException, which is caught below, so the load falls back to defaults,
            // as it also does when the result is not a PlayerData.
            formatter.Binder = new PlayerDataBinder();
            FileStream stream = new FileStream(path, FileMode.Open);

            try{
                data = formatter.Deserialize(stream) as PlayerData;
            }
            catch(SerializationException){
            }
            finally{
                stream.Close();
            }
        }

        // The arrays are read at fixed counts, so mats needs at least 75 entries, highscore 7 and
        // shapes 9.
        if(data != null){
            PlayerPrefs.SetInt("shuffle", data.shuffle);
            PlayerPrefs.SetInt("Coins", data.coins);
            PlayerPrefs.SetInt("Material", data.currentMat);
            for(int i = 0; i < 75; i++){
                PlayerPrefs.SetInt("Store" + i, data.mats[i]);
            }
            for(int i = 0; i < 7; i++){
                PlayerPrefs.SetInt("Scene" + i, data.highscore[i]);
            }
            for(int i = 0; i < 9; i++){
                PlayerPrefs.SetInt("Shape" + i, data.shapes[i]);
            }
            PlayerPrefs.SetInt("Beta", data.beta);
        }

        else{
            PlayerPrefs.SetInt("Coins", 0);
            PlayerPrefs.SetInt("Material", 0);
            PlayerPrefs.SetInt("Store0", 1);
            for(int i = 1; i < 75; i++){
                    PlayerPrefs.SetInt("Store" + i, 0);
            }
            for(int i = 0; i < 7; i++){
                    PlayerPrefs.SetInt("Scene" + i, 0);
            }
            for(int i = 0; i < 9; i++){
                    PlayerPrefs.SetInt("Shape" + i, 2);
            }
            PlayerPrefs.SetInt("Beta", 0);
        }
    }

    /// <summary>
    /// The index order must match the board arrays in Report and ReportAll and the Scene0 to Scene4
    /// keys summed in returnOverall. In an unregistered scene, the value 50 makes callers such as
    /// Score read the key Scene50.
    /// </summary>
    public static int returnFrame(){
        string name = SceneManager.GetActiveScene().name;
        if(name == "Endless"){
            return 0;
        }
        else if(name == "Chaos"){
            return 1;
        }
        else if(name == "Checkpoint"){
            return 2;
        }
        else if(name == "Slalom"){
            return 3;
        }
        else if(name == "Tiny"){
            return 4;
        }
        else if(name == "Double"){
            return 5;
        }
        else if(name == "Daily"){
            return 6;
        }
        else{
            Debug.LogError("Scene name '" + name + "' is not registered");
            return 50;
        }

    }

    /// <summary>
    /// Shape states are 2 for locked, 0 for owned and 1 for selected. This returns the highest
    /// index holding 1, or 0 when none does, so shape 0 is the fallback.
    /// </summary>
    public static int returnSelectedShape(){
        int shape = 0;
        for(int i = 0; i < 9; i++){
            if(PlayerPrefs.GetInt("Shape" + i, 2) == 1){
                shape = i;
            }
        }

        return shape;
    }

    public static List<int> returnShapes(){
        List<int> shapes = new List<int>();
        for(int i = 0; i < 9; i++){
            shapes.Add(PlayerPrefs.GetInt("Shape" + i, 2));
        }

        return shapes;
    }

    /// <summary>
    /// Divides each of the first five modes' high scores by its own divisor, sums the results and
    /// scales by 2000 (20 × 100); Double and Daily are left out. Example: Scene0 = 97 with the rest
    /// 0 gives 20 × 1 × 100 = 2000, and reaching every divisor gives 10000.
    /// </summary>
    public static float returnOverall(){
        int endless = PlayerPrefs.GetInt("Scene0", 0);
        int chaos = PlayerPrefs.GetInt("Scene1", 0);
        int checkpoint = PlayerPrefs.GetInt("Scene2", 0);
        int slalom = PlayerPrefs.GetInt("Scene3", 0);
        int tiny = PlayerPrefs.GetInt("Scene4", 0);

        return 20f * ((endless/97f) + (chaos/95f) + (checkpoint/55f) + (slalom/152f) + (tiny/96f)) * 100;
    }

    /// <summary>
    /// Resolves PlayerData by its full name, and otherwise only primitives, strings, and arrays or
    /// List&lt;T&gt; of those, checked recursively: int[] and List&lt;string&gt; pass, but
    /// List&lt;object&gt; does not. Anything else, including a name that fails to resolve, throws
    /// SerializationException.
    /// </summary>
    private sealed class PlayerDataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName){
            if(typeName == typeof(PlayerData).FullName){
                return typeof(PlayerData);
            }
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if(type != null && IsAllowed(type)){
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        private static bool IsAllowed(System.Type type){
            if(type.IsPrimitive || type == typeof(string)){
                return true;
            }
            if(type.IsArray){
                return IsAllowed(type.GetElementType());
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsAllowed(type.GetGenericArguments()[0]);
        }
    }

}
