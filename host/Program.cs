// The engine's part of a run: makes the start object, runs frames of 1/30 s until the game quits
// (or ten seconds pass) and prints what the screen shows, panel by panel.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        EngineDriver.RunFrame(1f / 30);
        PrintScreen("after the first frame");
        for (int frame = 1; frame < 300 && !EngineDriver.QuitRequested; frame++)
            EngineDriver.RunFrame(1f / 30);
        PrintScreen(EngineDriver.QuitRequested ? "at the end (the game quit)" : "at the end");
    }

    static void PrintScreen(string when)
    {
        Console.WriteLine("=== screen " + when + " ===");
        Transform camera = GameObject.Find("UIRoot_uipkg/Camera").transform;
        for (int i = 0; i < camera.childCount; i++)
        {
            Transform panel = camera.GetChild(i);
            if (!panel.gameObject.activeSelf)
                continue;
            Console.WriteLine("[" + panel.name + "]");
            PrintLabels(panel);
        }
    }

    static void PrintLabels(Transform node)
    {
        UILabel label = node.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
            Console.WriteLine("  " + label.text.Replace("\n", " "));
        for (int i = 0; i < node.childCount; i++)
            if (node.GetChild(i).gameObject.activeSelf)
                PrintLabels(node.GetChild(i));
    }
}
