// Test helper: boots the real MainEntry through the stand-in frame loop, with a fresh temp data folder.
using System;
using System.IO;
using System.Reflection;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.MainMenu;
using FairyGUI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RageRoad.Tests
{
    /// <summary>
    /// Send, OpenGm and Click each end with one Step frame, so the caller sees what its input
    /// caused.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Run takes about seconds × 30 frames; float sums can add one more, so 0.5 s gives 15 or
        /// 16.
        /// </summary>
        public const float Step = 1f / 30f;

        public static void Boot(bool freshData = true)
        {
            // With freshData, RAGEROAD_DATA points at a new empty temp folder for each boot.
            if (freshData)
            {
                string dir = Path.Combine(Path.GetTempPath(), "rageroad-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("RAGEROAD_DATA", dir);
            }
            // The loop is reset before MainEntry is added, so frames run only for this boot's
            // objects.
            EngineLoop.Reset();
            // One process boots many times; the SDK stand-in's static events would pile up subscriptions.
            foreach (FieldInfo f in typeof(WJUtils).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    // Every static delegate field of WJUtils is cleared to null, whatever its
                    // visibility.
                    f.SetValue(null, null);
                }
            }
            new GameObject("Main").AddComponent<MainEntry>();
            // Half a second of frames is run so boot-time work finishes before a test begins.
            Run(0.5f);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Step)
            {
                EngineLoop.Frame(Step);
            }
        }

        public static void Send(Enum e, object p1 = null, object p2 = null)
        {
            EventSys.Instance.SendEvent(e, p1, p2);
            Run(Step);
        }

        public static T View<T>() where T : GComponent
        {
            // Returns the first visible child of type T; a hidden frame counts as absent and gives
            // null.
            for (int i = 0; i < GRoot.inst.numChildren; i++)
            {
                if (GRoot.inst.GetChildAt(i) is T view && view.visible)
                {
                    return view;
                }
            }
            return null;
        }

        public static GmFrame OpenGm()
        {
            // The Tab key opens the GM frame on the next frame.
            UnityEngine.Input.PressKey(KeyCode.Tab);
            Run(Step);
            return View<GmFrame>();
        }

        public static string Logged(Action a)
        {
            TextWriter old = Console.Out;
            var log = new StringWriter();
            // Console output is captured only while a runs; the old writer is restored in finally
            // even if a throws.
            Console.SetOut(log);
            try
            {
                a();
            }
            finally
            {
                Console.SetOut(old);
            }
            return log.ToString();
        }

        public static void Click(GObject obj)
        {
            // Touch begin, touch end and click are fired in that order, as a real tap would send
            // them, then one frame runs.
            obj.onTouchBegin.Call();
            obj.onTouchEnd.Call();
            obj.onClick.Call();
            Run(Step);
        }
    }
}
