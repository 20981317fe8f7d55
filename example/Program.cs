// The host's part: what Unity does when it loads the first scene, whose object carries MainEntry, and drives
// its frames. Between frames it takes typed lines: click <path>, type <path> <text>, key <KeyCode>,
// wait <seconds>, show, quit. The run ends on quit, at the end of input or after a frame that called
// Application.Quit; PlayerPrefs are saved then, as the engine saves them when the player quits.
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
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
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
                case "type":
                    string[] input = arg.Split(' ', 2);
                    GObject field = Reach(input[0]);
                    if (field is GTextInput)
                    {
                        field.text = input.Length > 1 ? input[1] : "";
                        Run(Step);
                    }
                    else if (field != null)
                    {
                        Console.WriteLine("not a text input: " + input[0]);
                    }
                    break;
                case "click":
                    GObject obj = Reach(arg);
                    if (obj == null)
                    {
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
                    Console.WriteLine("commands: click <path>, type <path> <text>, key <KeyCode>, wait <seconds>, show, quit");
                    break;
            }
        }
        PlayerPrefs.Save();
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds && !EngineLoop.quitRequested; t += Step)
        {
            EngineLoop.Frame(Step);
        }
    }

    // What a touch reaches: a visible object whose parents, and itself, are all touchable.
    static GObject Reach(string path)
    {
        GObject obj = Find(path);
        if (obj == null)
        {
            Console.WriteLine("no visible object at " + path);
            return null;
        }
        for (GObject o = obj; o != null; o = o.parent)
        {
            if (!o.touchable)
            {
                Console.WriteLine("not touchable: " + path);
                return null;
            }
        }
        return obj;
    }

    // A path names objects from GRoot down, by name (or, for a view's root, by its class name); a number picks
    // the child at that index, as among a list's items.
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
                if (child.visible && (child.name == name || child.GetType().Name == name || name == i.ToString()))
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
