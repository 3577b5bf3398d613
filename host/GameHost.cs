// The start: does the Unity player's part. It sets the save folder and build type, registers the scene and
// prefab builders, loads BootScene, runs frames at the engine's fixed step and takes typed commands.
// Program.cs and the tests drive the game through this class.
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Client.Framework.Dao;
using UnityEngine;

namespace CatGameHost
{
    public partial class GameHost
    {
        /// <summary>Frames run after an input command, so its effect (a dialog's 0.25 s animation, ...) is done.</summary>
        public const int SettleFrames = 10;

        /// <summary>Seconds run by Start: the boot, the fade to MainScene and the room's first frames.</summary>
        public const float StartSeconds = 3f;

        MasterServerStandIn masterServer;
        bool quit;

        /// <summary>True after `quit` or once the game called Application.Quit (the back key).</summary>
        public bool Finished { get { return quit || EngineHost.QuitRequested; } }

        /// <summary>
        /// Starts the game with saves under saveDir; dev makes a development build (debug menu);
        /// master chooses MasterManager's loader (server/auto read the master data from a stand-in
        /// server on this machine, reached through WWW's proxy setting).
        /// </summary>
        public void Start(string saveDir, bool dev = false, MasterManager.LoaderType master = MasterManager.LoaderType.Local)
        {
            Directory.CreateDirectory(saveDir);
            EngineHost.PersistentDataPath = saveDir;
            EngineHost.IsDebugBuild = dev;
            if (master != MasterManager.LoaderType.Local)
            {
                masterServer = new MasterServerStandIn(Path.Combine(EngineHost.ResourcesRoot, "Texts", "Master"));
                EngineHost.HttpProxy = "http://127.0.0.1:" + masterServer.Start(0);
            }
            Scenes.Register(master);
            Prefabs.Register();
            EngineHost.LoadLevel("BootScene");
            Frames((int)Math.Ceiling(StartSeconds / EngineHost.FrameTime));
        }

        public void Stop()
        {
            if (masterServer != null)
            {
                masterServer.Stop();
            }
        }

        /// <summary>
        /// Frames keep the wall clock's pace instead of running as fast as they can; the game reads
        /// the wall clock for its interstitial timer, the video hour and the growth while away.
        /// </summary>
        public bool RealTime { get; set; }

        public void Frames(int n)
        {
            var clock = Stopwatch.StartNew();
            for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
            {
                EngineHost.Step();
                if (RealTime)
                {
                    Thread.Sleep((int)Math.Max(0, (i + 1) * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds));
                }
            }
        }

        /// <summary>Runs one command line and gives what it printed, plus what the stand-ins recorded meanwhile.</summary>
        public string Run(string line)
        {
            int records = EngineHost.Records.Count;
            string output;
            try
            {
                output = Execute(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                output = "bad command: " + line + " (" + e.Message + ")";
            }
            catch (Exception e)
            {
                output = "error: " + e;
            }
            var sb = new StringBuilder(output);
            foreach (var r in EngineHost.Records.Skip(records))
            {
                sb.Append(sb.Length > 0 ? "\n" : "").Append("[" + r.Key + "] " + r.Value);
            }
            return sb.ToString();
        }

        string Execute(string line)
        {
            if (line == "" || line.StartsWith("#"))
            {
                return "";
            }
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(a[0].Length).Trim();
            switch (a[0])
            {
                case "wait":
                    Frames((int)Math.Round(F(a[1]) / EngineHost.FrameTime));
                    return "";
                case "frames":
                    Frames(int.Parse(a[1]));
                    return "";
                case "touch":
                    return Touch(new Vector2(F(a[1]), F(a[2])));
                case "drag":
                    return Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), a.Length > 5 && a[5] == "hold");
                case "pinch":
                    return Pinch(F(a[1]));
                case "click":
                    return Click(rest);
                case "type":
                    return Type(a[1], rest.Substring(a[1].Length).Trim());
                case "gui":
                    return Gui(rest);
                case "key":
                    return Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                case "pause":
                    EngineHost.SetPause(true);
                    return "";
                case "resume":
                    EngineHost.SetPause(false);
                    Frames(SettleFrames);
                    return "";
                case "answer":
                    return Answer(a[1] == "yes" ? true : a[1] == "no" ? false : throw new FormatException("yes or no"));
                case "show":
                    return Show();
                case "quit":
                    quit = true;
                    return "";
                case "help":
                    return Help;
            }
            return "unknown command: " + a[0] + " (try help)";
        }

        static float F(string s)
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        public const string Help =
            "wait <seconds> | frames <n> | touch <x> <y> | drag <x1> <y1> <x2> <y2> [hold] | pinch <delta px>\n" +
            "click <object name or path> | type <object> <text> | gui [label] (no label: the hidden debug button)\n" +
            "key <KeyCode> | pause | resume | answer yes|no | show | quit\n" +
            "Screen is 640x1136, origin bottom left; `show` gives each cat's screen point.\n" +
            "drag ... hold: the finger stays down on the end point until the next touch command.";
    }
}
