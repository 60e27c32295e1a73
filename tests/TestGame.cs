/*
 * Runs the game in-process for tests and reads or taps its UI. Start picks a unique save folder
 * through an environment variable, then Restart clears engine state and static fields before
 * creating a new GameMain and running one frame. Find, IsShown, Tap, Label and LastPop all resolve
 * paths under the Camera of UIRoot_uipkg. Tests run one at a time because the statics and the
 * variable are shared by the whole process.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh save folder and fresh statics, and taps its buttons.
static class TestGame
{
    public const float Frame = 1f / 30;

    public static void Start()
    {
        // A new GUID per Start, so no test sees another test's save files.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // The variable is process-wide, so later Restart calls keep this folder.
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dir);
        Restart();
    }

    // The same save folder, a new process: statics and objects are gone, the files stay.
    public static void Restart()
    {
        EngineDriver.Reset();
        // Cleared before GameMain is created so that its singletons are built anew.
        ResetStatics(typeof(GameMain).Assembly);
        new GameObject("GameMain").AddComponent<GameMain>();
        EngineDriver.RunFrame(Frame);
    }

    public static void Run(float seconds)
    {
        // With Frame at 1/30, Run(0.1f) steps about three frames; rounding in the float sum can
        // add one.
        for (float t = 0; t < seconds; t += Frame)
            EngineDriver.RunFrame(Frame);
    }

    public static GameObject Find(string path)
    {
        Transform t = GameObject.Find("UIRoot_uipkg").transform.Find("Camera/" + path);
        Assert.True(t != null, path + " not found");
        return t.gameObject;
    }

    public static bool IsShown(string path)
    {
        Transform t = GameObject.Find("UIRoot_uipkg").transform.Find("Camera/" + path);
        return t != null && t.gameObject.activeInHierarchy;
    }

    public static void Tap(string path)
    {
        GameObject go = Find(path);
        Assert.True(go.activeInHierarchy, path + " is hidden");
        UIButton button = go.GetComponent<UIButton>();
        // An object with no UIButton counts as enabled.
        Assert.True(button == null || button.isEnabled, path + " is disabled");
        UIEventListener.Get(go).onClick(go);
    }

    public static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    // The newest line PopWordUI popped.
    public static string LastPop()
    {
        Transform words = Find("PopWordUI/words").transform;
        Assert.True(words.childCount > 0, "nothing popped");
        // The last child is taken as the newest pop.
        return words.GetChild(words.childCount - 1).GetComponent<UILabel>().text;
    }

    // Every singleton of the game (a static field holding its own class, or Singleton<T>.Instance).
    static void ResetStatics(Assembly game)
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (Type type in game.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
                continue;
            foreach (FieldInfo field in type.GetFields(all))
                if (field.FieldType == type && !field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
            Type singleton;
            // MakeGenericType throws ArgumentException for types that break Singleton's
            // constraints, and those types are skipped.
            try { singleton = typeof(Singleton<>).MakeGenericType(type); }
            catch (ArgumentException) { continue; }
            foreach (FieldInfo field in singleton.GetFields(all))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        }
    }
}
