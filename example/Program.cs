using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// Host entry: dotnet run --project example -- [SCENE] [SECONDS]
public static class Program
{
    public static void Main(string[] args)
    {
        string dir = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
        dir = Path.GetFullPath(dir);
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;

        Scenes.Register();
        if (args.Length > 0) SceneManager.LoadScene(args[0]);
        else SceneManager.LoadScene(0);
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 30f;
        Engine.Run(seconds);
        PlayerPrefs.Save();

        string line = "scene=" + SceneManager.GetActiveScene().name + " Coins=" + PlayerPrefs.GetInt("Coins", 0);
        for (int i = 0; i < 7; i++) line += " Scene" + i + "=" + PlayerPrefs.GetInt("Scene" + i, 0);
        Console.WriteLine(line);
    }
}
