// The host's part: what Unity does when it loads the first scene, whose object carries MainEntry, and drives
// its frames. Between frames it takes typed lines: click <path>, key <KeyCode>, wait <seconds>, show, quit.
using System;
using EvtaLio.RageRoad;
using FairyGUI;
using UnityEngine;

public static class Program
{
    const float Step = 1f / 30f;

    public static void Main()
    {
        new GameObject("Main").AddComponent<MainEntry>();
        Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "quit":
                    return;
                case "show":
                    Console.WriteLine(GRoot.inst.Print());
                    break;
                case "wait":
                    Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    Run(Step);
                    break;
                case "click":
                    GObject obj = Find(arg);
                    if (obj == null)
                    {
                        Console.WriteLine("no visible object at " + arg);
                        break;
                    }
                    try
                    {
                        obj.onTouchBegin.Call();
                        obj.onTouchEnd.Call();
                        obj.onClick.Call();
                    }
                    catch (Exception e)
                    {
                        // As the engine does with an exception in an input callback: log it and go on.
                        Debug.LogException(e);
                    }
                    Run(Step);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click <path>, key <KeyCode>, wait <seconds>, show, quit");
                    break;
            }
        }
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Step)
        {
            EngineLoop.Frame(Step);
        }
    }

    // A path names objects from GRoot down, by name (or, for a view's root, by its class name).
    static GObject Find(string path)
    {
        GComponent com = GRoot.inst;
        GObject found = null;
        foreach (string name in path.Split('/'))
        {
            found = null;
            for (int i = com == null ? 0 : com.numChildren - 1; i >= 0; i--)
            {
                GObject child = com.GetChildAt(i);
                if (child.visible && (child.name == name || child.GetType().Name == name))
                {
                    found = child;
                    break;
                }
            }
            if (found == null)
            {
                return null;
            }
            com = found as GComponent;
        }
        return found;
    }
}
