/*
 * Base for every test: the constructor resets the engine host, clears the Google services flag,
 * points the save folder at a new temporary directory and registers the scenes, so no test sees
 * another's save files. The helpers then drive the game: Load opens a scene, Do sends a host
 * command, Frame steps time, and Find, Game and Kill reach into the live objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Each test starts as a new run with a fresh save folder and the example's scenes.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        GameManager.IsConnectedToGoogleServices = false;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // The scene is stepped twice before returning, so tests see it after two frames of updates
        // rather than at the moment of loading.
        Frame();
        Frame();
    }

    protected static void Frame(float seconds = 0.1f) => EngineHost.Step(seconds);

    protected static void Do(string command)
    {
        Host.Command(command);
        Frame();
    }

    protected static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(component => component.gameObject.name == name);

    protected static GameManager Game => Object.FindObjectOfType<GameManager>();

    protected static void Kill()
    {
        Game.CurrentDungeon.CurrentEnemy.HitPoints = 0;
        Frame();
    }

    /// <summary>Writes an item file as SaveLoad does.</summary>
    protected static void SaveItems(string file, params ItemStats[] items)
    {
        using (FileStream stream = File.Create(Application.persistentDataPath + "/" + file))
            new BinaryFormatter().Serialize(stream, new List<ItemStats>(items));
    }
}
