using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Game.Model;
using Xunit;

namespace CatGame.Tests
{
    /// <summary>The room on its own: cats' states, the camera and the labels over the cats (J5, J6, J15).</summary>
    public class RoomTests
    {
        /// <summary>A save past the first launch (its tutorial left unplayed): one cat, sleeping and resting learned.</summary>
        static readonly Lazy<string> OneCat = new Lazy<string>(Game.SecondLaunchSave);

        /// <summary>Then tricks 2-5 (up to 磨爪子) learned and a second cat bought, with hearts from the debug menu.</summary>
        static readonly Lazy<string> TwoCats = new Lazy<string>(() => Played(OneCat.Value,
            new[] { "click OkButton", "gui", "gui 心+1000", "gui 心+1000", "gui 心+1000", "gui 心+1000" }
                .Concat(Enumerable.Range(2, 4).SelectMany(Learn))
                .Concat(new[] { "click PlayButton", "click ActionButton16", "click CatBuyButton3", "click YesButton", "wait 3", "click OkButton", "wait 3" })));

        /// <summary>Then every later trick, the butterfly and the robot.</summary>
        static readonly Lazy<string> AllTricks = new Lazy<string>(() => Played(TwoCats.Value, new[] { "click OkButton" }.Concat(Enumerable.Range(6, 8).SelectMany(Learn))));

        /// <summary>Learns the trick behind the button; a helper's reload brings a launch notice, closed too.</summary>
        static string[] Learn(int button)
        {
            return new[] { "click PlayButton", "click ActionButton" + button, "click YesButton", "wait 3", "click OkButton", "wait 3", "click OkButton" };
        }

        /// <summary>A copy of the save, played on with the debug menu.</summary>
        static string Played(string save, System.Collections.Generic.IEnumerable<string> commands)
        {
            string copy = Copy(save);
            Game.Run(copy, "--dev", commands.ToArray());
            return copy;
        }

        static string Copy(string save)
        {
            string copy = Game.NewSave();
            foreach (string file in Directory.GetFiles(save, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(copy, Path.GetRelativePath(save, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            return copy;
        }

        /// <summary>Closes the launch notice, then shows the room every `step` seconds for `seconds`.</summary>
        static string[] Watch(string save, double seconds, double step = 1, params string[] first)
        {
            var commands = new[] { "click OkButton" }.Concat(first);
            for (double t = 0; t < seconds; t += step)
            {
                commands = commands.Concat(new[] { "wait " + step, "show" });
            }
            return Game.Shows(Game.Run(save, "", commands.ToArray()));
        }

        static string[] CatStates(string show)
        {
            return Regex.Matches(show, @"^cat \d .*?  state (\w+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        static string Target(string show, string what)
        {
            return Regex.Match(show, @"^cat (\d) .*?\(target\)  state (\w+)", RegexOptions.Multiline).Groups[what == "id" ? 1 : 2].Value;
        }

        /// <summary>The camera's x, y, z and field of view, then the target cat's x, y, z.</summary>
        static float[] CameraAndTarget(string show)
        {
            var c = Regex.Match(show, @"^camera: .*?  at \((.*?),(.*?),(.*?)\) fov ([\d.]+)", RegexOptions.Multiline).Groups;
            var t = Regex.Match(show, @"^cat \d .*?\(target\).*?pos \((.*?),(.*?),(.*?)\)", RegexOptions.Multiline).Groups;
            return new[] { c[1], c[2], c[3], c[4], t[1], t[2], t[3] }.Select(g => float.Parse(g.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Degrees the camera looks down on the target cat.</summary>
        static double Pitch(string show)
        {
            float[] v = CameraAndTarget(show);
            return Math.Atan2(v[1] - v[5], Math.Sqrt((v[0] - v[4]) * (v[0] - v[4]) + (v[2] - v[6]) * (v[2] - v[6]))) * 180 / Math.PI;
        }

        [Fact]
        public void J5_CatsGoThroughTheLearnedActionsAndTheFooterFollowsTheTarget()
        {
            string[] shows = Watch(Copy(AllTricks.Value), 600);
            var states = shows.SelectMany(CatStates).Distinct().ToList();

            Assert.Contains("CatMove", states);
            Assert.Contains("CatButterfly", states);
            Assert.Contains(states, s => s == "CatRideRobot" || s == "CatTailRobot");
            Assert.True(states.Intersect(new[] { "CatSleep", "CatIdleB", "CatIdleC", "CatIdleCMessage", "CatSofa", "CatDoor", "CatEat", "CatBucket" }).Count() >= 6, string.Join(" ", states));
            Assert.Contains("butterfly  state", shows[0]);
            Assert.Contains("robot  state", shows[0]);
            // the footer line is the target cat's state comment (one frame behind at most)
            int matching = shows.Count(s => s.Contains("Footer/ActionInformation: " + ActionData.Instance.GetComment(Target(s, "state")) + "\n"));
            Assert.True(matching >= shows.Length * 9 / 10, matching + " of " + shows.Length);
        }

        [Fact]
        public void J6_DragOrbitsPinchZoomsTargetChangesAndTheBucketEndsOnTheChosenView()
        {
            // two strokes at the top corners: a cat near the tracking camera may lie under one of them
            string[] shows = Watch(Copy(AllTricks.Value), 30, 0.5, "click CameraButton", "show", "drag 600 1100 600 1000", "drag 40 1100 40 1000", "show", "pinch -300", "show",
                "click TargetChangeButton", "wait 2", "show", "click CameraButton", "show",
                // a cat busy in a motion can drop a request, so the player asks twice
                "click PlayButton", "click ActionButton10", "wait 3", "click PlayButton", "click ActionButton10");

            Assert.Contains("camera: 相机\\n追踪", shows[0]);
            Assert.True(Pitch(shows[1]) > Pitch(shows[0]) + 15, Pitch(shows[0]) + " -> " + Pitch(shows[1]));
            Assert.True(CameraAndTarget(shows[2])[3] < 55f, shows[2]);
            Assert.NotEqual(Target(shows[2], "id"), Target(shows[3], "id"));
            int x = int.Parse(Regex.Match(shows[3], @"\(target\).*?screen \((\d+),").Groups[1].Value);
            Assert.InRange(x, 100, 540);
            Assert.Contains("camera: 相机\\n固定1  at (2.00,1.00,2.00)", shows[4]);
            // the target cat goes into the bucket: the bucket view, then back to 固定1
            int bucket = Array.FindIndex(shows, s => Target(s, "state") == "CatBucket" && s.Contains("at (2.00,0.70,2.00) fov 45.00"));
            Assert.True(bucket > 4, "no bucket view");
            Assert.Contains(shows.Skip(bucket), s => Target(s, "state") != "CatBucket" && s.Contains("camera: 相机\\n固定1  at (2.00,1.00,2.00)"));
        }

        [Fact]
        public void J15_NameButtonCyclesTheLabelsAndTheModeIsKeptAfterARestart()
        {
            string save = Copy(AllTricks.Value);
            string[] shows = Watch(save, 0, 1, "click NameButton", "show", "click NameButton", "wait 10", "show", "click NameButton", "show", "click NameButton");

            Assert.Contains("labels: 名字", shows[0]);
            Assert.Contains("CatParamView(Clone)/Name/NameText: 名無しのねこ", shows[0]);
            Assert.Matches(@"CatParamView\(Clone\)/Name/WeightText: 体重\d+\.\d{4}g", shows[0]);
            Assert.Matches(@"CatParamView\(Clone\)/Name/StressText: 压力\d+%", shows[0]);
            Assert.Contains("labels: 私语", shows[1]);
            Assert.Matches(@"CatParamView\(Clone\)/Comment/CommentText: \S", shows[1]);
            Assert.DoesNotContain("CatParamView(Clone)/Name/", shows[1]);
            Assert.Contains("labels: 隐藏", shows[2]);
            Assert.DoesNotContain("CatParamView", shows[2]);

            string restarted = Game.LastShow(Game.Run(save, "", "show"));
            Assert.Contains("labels: 名字", restarted);
            Assert.Contains("CatParamView(Clone)/Name/NameText: 名無しのねこ", restarted);
        }

        [Fact]
        public void LotteryDrawsOnlyTheLearnedActions()
        {
            var states = Watch(Copy(OneCat.Value), 600).SelectMany(CatStates).Distinct().OrderBy(s => s);
            Assert.Equal(new[] { "CatIdle", "CatMove", "CatSleep" }, states);
        }

        [Fact]
        public void TwoCatsThatMeetReact()
        {
            // both cats sent to scratch at the door (x 5-6) meet there, and the first to walk off bumps the other;
            // three rounds, as the two can pick spots too far apart. A cat reacts again only 5 s of wall clock
            // later (frames run faster), and they may have met at launch, before the first `show`: so the
            // development build's log, where CatHit says it started, tells.
            var round = new[] { "click PlayButton", "click ActionButton5", "click TargetChangeButton", "click PlayButton", "click ActionButton5" }
                .Concat(Enumerable.Repeat("wait 1", 40));
            string output = Game.Run(Copy(TwoCats.Value), "--dev", new[] { "click OkButton" }.Concat(round).Concat(round).Concat(round).ToArray());
            Assert.Contains("CatHit.Start", output.Substring(output.IndexOf("\n--- log ---\n")));
        }

        [Fact]
        public void ACatRefusedTheRobotLeavesTheOtherCatFollowingItAlone()
        {
            // the first cat follows the robot; the second, sent after it too, is refused and must not free the claim,
            // or its next request sends it after the robot as well (asked three times: a busy cat can drop a request)
            var ask = Enumerable.Repeat(new[] { "click PlayButton", "click ActionButton12", "wait 2", "show" }, 3).SelectMany(c => c);
            string[] shows = Watch(Copy(AllTricks.Value), 6, 1, ask.Concat(new[] { "click TargetChangeButton" }).Concat(ask).ToArray());
            Assert.True(shows.Any(s => CatStates(s).Contains("CatTailRobot")), string.Join("\n=====\n", shows));
            Assert.DoesNotContain(shows, s => CatStates(s).Count(c => c == "CatTailRobot") > 1);
        }

        [Fact]
        public void CameraButtonCyclesItsFourViews()
        {
            string[] shows = Watch(Copy(OneCat.Value), 0, 1, Enumerable.Repeat(new[] { "click CameraButton", "show" }, 4).SelectMany(c => c).ToArray());
            Assert.Contains("camera: 相机\\n追踪", shows[0]);
            Assert.Contains("camera: 相机\\n固定1  at (2.00,1.00,2.00)", shows[1]);
            Assert.Contains("camera: 相机\\n固定2  at (-2.00,1.00,-2.00)", shows[2]);
            Assert.Contains("camera: 相机\\nAUTO", shows[3]);
        }
    }
}
