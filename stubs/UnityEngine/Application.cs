// Part of the plain stand-in for the Unity engine: Application (levels, platform, URLs, screenshots, quit) and Screen.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        // a 1x1 transparent PNG
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string loadedLevelName { get { return Engine.loadedLevel; } }

        /// <summary>The level is changed at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void OpenURL(string url) { EngineHost.Record("OpenURL", url); }

        /// <summary>Writes a blank image, relative to persistentDataPath as on Android.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, BlankPng);
            EngineHost.Record("screenshot", path);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            foreach (var mb in Engine.behaviours.ToArray())
            {
                if (mb.m_On)
                {
                    Engine.Send(mb, "OnApplicationQuit", null);
                }
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static bool fullScreen { get; set; } = true;
    }
}
