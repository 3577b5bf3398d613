// Test helper: starts the game the way README says (the start, host/, as its own process, so every run is a
// fresh launch as on a phone), types commands into it and gives back what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace CatGame.Tests
{
    public static class Game
    {
        static readonly string HostDll = Path.Combine(AppContext.BaseDirectory, "CatGameHost.dll");

        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "catgame-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A save past the first launch (its tutorial left unplayed): the next launch starts in the room.</summary>
        public static string SecondLaunchSave()
        {
            string save = NewSave();
            Run(save, "");
            return save;
        }

        /// <summary>Launches the game on the save folder with the given options, runs the commands, quits.</summary>
        public static string Run(string save, string options, params string[] commands)
        {
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
            };
            psi.ArgumentList.Add(HostDll);
            psi.ArgumentList.Add("--save");
            psi.ArgumentList.Add(save);
            foreach (string option in options.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                psi.ArgumentList.Add(option);
            }
            using (var process = Process.Start(psi))
            {
                var log = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (string command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                process.WaitForExit();
                return output.Result + "\n--- log ---\n" + log.Result;
            }
        }

        /// <summary>Every `show` screen in the output, in order.</summary>
        public static string[] Shows(string output)
        {
            string screen = output.Substring(0, output.IndexOf("\n--- log ---\n", StringComparison.Ordinal));
            return screen.Split("level: ").Skip(1).ToArray();
        }

        /// <summary>The part of the output that the last `show` printed.</summary>
        public static string LastShow(string output)
        {
            int log = output.IndexOf("\n--- log ---\n", StringComparison.Ordinal);
            string screen = output.Substring(0, log);
            int at = screen.LastIndexOf("level: ", StringComparison.Ordinal);
            return at < 0 ? "" : screen.Substring(at);
        }
    }
}
