using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine on the example's login scene, with its own PlayerPrefs file.
public abstract class GameTest : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        PlayerPrefs.FilePath = _prefs;
        UnityEngine.Random.InitState(7);
        MySceneManager._开启颤动 = true;
        MySceneManager._是红色表情 = true;
        MySceneManager._是暂停时间 = false;
        Host.Start("Login");
    }

    // Runs host commands in order, as typed in the example, and returns what they printed.
    protected static string Do(params string[] commands)
    {
        string output = "";
        foreach (var c in commands)
            output += Host.Execute(c) + "\n";
        return output;
    }

    // Loads a level the way a level button does once the intro is shown: through MySceneManager.
    protected static void EnterLevel(int level)
    {
        Do("wait 1.2");
        MySceneManager.Instance._当前关卡 = level;
        MySceneManager.Instance.F_加载关卡();
        Host.Step(2);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public void Dispose()
    {
        EngineHost.Reset();
        File.Delete(_prefs);
    }
}
