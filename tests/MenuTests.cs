/*
 * Drives the game through scripted command lists and checks the text it prints, for the menu, ads,
 * sharing, the leaderboard, pause and resume, the back key, the debug menu and the BGM toggle.
 * Each test makes a save directory with Game.NewSave and runs Game.Run against it with an options
 * string and commands. It then matches the returned text, or sections cut from it by Game.LastShow
 * or Game.Shows. Running again on the same directory checks what the earlier run persisted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Game;
using Xunit;

namespace CatGame.Tests
{
    public class MenuTests
    {
        /// <summary>A first launch (the tutorial) and quit; then the second launch runs the commands.</summary>
        static string SecondLaunch(string save, string options, params string[] commands)
        {
            // The first run gets an empty options string and no commands; what the second run
            // depends on is what this one leaves in the save directory.
            Game.Run(save, "");
            // The prepended click closes the notice the second launch opens, so the caller's
            // commands act on the room; the options apply only to this second run.
            return Game.Run(save, options, new[] { "click OkButton" }.Concat(commands).ToArray());
        }

        [Fact]
        public void J13_AfterAMinuteWithNoDialogTheInterstitialShowsAndItsCloseAdds10Hearts()
        {
            // Under --realtime the 62-second wait lets a little more than a minute pass with no
            // dialog open before the `show`.
            string screen = Game.LastShow(SecondLaunch(Game.NewSave(), "--realtime", "wait 62", "show"));
            // The alternation accepts either recorded interstitial, whichever ad source the run
            // picked.
            Assert.Matches("record ad: (i-mobile full-screen YOUR_IMOBILE_ANDROID_SPOT_ID|AdMob interstitial)", screen);
            // A second launch starts with 0 hearts (J7 sees this), so exactly 10 here is the ad's
            // reward alone.
            Assert.Contains("hearts: 10", screen);
            Assert.Contains("OkDialog/Message: 获得了10颗心！", screen);
        }

        [Fact]
        public void J14_MenuRenamesStepsVolumesAndCameraSpeedAndResetsAfterTwoConfirmations()
        {
            // The same directory is reused by the second Game.Run below, which starts from what
            // this run saved.
            string save = Game.NewSave();
            // MenuButton0 opens a text dialog that renames the cat; the menu is reopened and
            // buttons 1 to 3 are pressed once each.
            string screen = Game.LastShow(SecondLaunch(save, "", "click MenuButton", "click MenuButton0", "type InputField 小白",
                "click InputTextDialog/YesButton", "click MenuButton", "click MenuButton1", "click MenuButton2", "click MenuButton3", "show"));
            Assert.Contains("cat 0 \"小白\"", screen);
            // One press moves both volumes from the first launch's 0.50 (checked in J1) to 0.75.
            Assert.Contains("volume bgm 0.75 se 0.75", screen);
            Assert.Contains("MenuButton3: 镜头转动速度 x1.20", screen);
            // Saved 12 sits beside applied x1.20: the stored integer is ten times the multiplier.
            Assert.Contains("camera speed: saved 12  applied x1.20", screen);

            // A development build's reset clears the whole save; the first cat's lottery must still draw.
            string output = Game.Run(save, "--dev", "click OkButton", "show", "click MenuButton", "click MenuButton4",
                "click YesNoDialog/YesButton", "click YesNoDialog/YesButton", "wait 3", "show");
            // Cutting at the last `level: ` keeps the output before the final `show`, including
            // the `show` taken before the reset; its name and volumes prove this --dev run loaded
            // what the previous run saved.
            string restarted = output.Substring(0, output.LastIndexOf("level: ", StringComparison.Ordinal));
            Assert.Contains("cat 0 \"小白\"", restarted);
            Assert.Contains("volume bgm 0.75 se 0.75", restarted);
            // After two confirmations and 3 seconds the final screen is back in the tutorial, with
            // the default cat name a fresh first launch gives (J2).
            screen = Game.LastShow(output);
            Assert.Contains("scene state: Tutorial", screen);
            Assert.Contains("cat 0 \"名無しのねこ\"", screen);
            Assert.Contains("dialogs: OkDialog", screen);
            // Checked on the whole output, so an exception logged anywhere during the reset fails
            // the test.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void J16_ShareHidesTheBannerCapturesShowsItAndHandsTheChooserThePatMessageAndTheFile()
        {
            string save = Game.NewSave();
            string screen = Game.LastShow(SecondLaunch(save, "", "click TwitterButton", "wait 1", "show"));
            // The pattern pins the order: banner hidden, screenshot recorded, banner shown, then
            // the share with the pat message (0 pats, as nothing is stroked), the regex-escaped
            // short URL and a tag. Group 1 is the captured path and group 2 the file handed over
            // after the `|`.
            var share = Regex.Match(screen, "record ad: AdMob banner hidden .*\nrecord screenshot: (.*)\nrecord ad: AdMob banner shown .*\n"
                + "record share: 抚摸了小猫0次！ " + Regex.Escape(GameConfig.ShortURL) + " #小猫养成 \\| (.*)");
            Assert.True(share.Success, screen);
            // The shared file must be screenshot.png in this save directory, the same path the
            // capture recorded, and still exist after the run.
            Assert.Equal(Path.Combine(save, "screenshot.png"), share.Groups[2].Value);
            Assert.Equal(share.Groups[1].Value, share.Groups[2].Value);
            Assert.True(File.Exists(share.Groups[2].Value));
        }

        [Fact]
        public void J17_BootSignsInAndTheRankingButtonShowsTheLeaderboard()
        {
            string screen = Game.LastShow(Game.Run(Game.NewSave(), "", "click RankingButton", "show"));
            // The trailing newline makes the sign-in line match exactly.
            Assert.Contains("record leaderboard: signed in\n", screen);
            Assert.Contains("record leaderboard: shown", screen);
        }

        /// <summary>Also the notification time rule: booked for when the most stressed cat reaches the mark.</summary>
        [Fact]
        public void J18_PauseSavesAndBooksTheNotificationResumeClearsItAndThe10thResumeAsksForAReview()
        {
            string save = Game.NewSave();
            var commands = new[] { "wait 2", "pause", "show", "resume", "show" }.ToList();
            // One pause and resume already came before, so nine more pairs make the next `show`
            // follow the 10th resume.
            for (int i = 0; i < 9; i++)
            {
                commands.AddRange(new[] { "pause", "resume" });
            }
            commands.AddRange(new[] { "show", "answer yes", "show" });
            string output = SecondLaunch(save, "--realtime --dev", commands.ToArray());
            // Index 0 holds what came before the first `show`, so shows[1] is paused, shows[2]
            // after the first resume, shows[3] after the 10th resume and shows[4] after answering
            // yes.
            string[] shows = output.Split("\nlevel: ");

            // The first Save line in the second run's output: group 2 is the stored stress, group
            // 3 the time in Unix seconds.
            var saved = Regex.Match(output, "Save weight:(\\d+) / stress:(\\d+) / time:(\\d+)");
            int stress = int.Parse(saved.Groups[2].Value);
            // Stress still to gain before the mark (gauge maximum less ten units), divided by the
            // gain per step, times the step interval. The integer division truncates before the
            // multiply, so a partial step is dropped.
            int seconds = (GameConfig.STRESS_MAX_GAUGE - 10 * GameConfig.STRESS_UNIT - stress) / GameConfig.STRESS_ADD_PARAM * GameConfig.STRESS_ADD_INTREVAL;
            // Converted to local time, to compare with the booked time the screen prints.
            var expected = DateTimeOffset.FromUnixTimeSeconds(long.Parse(saved.Groups[3].Value)).LocalDateTime.AddSeconds(seconds);
            var booked = Regex.Match(shows[1], "notifications booked: 小猫很寂寞。有空的话就去摸一摸它吧！ @ (.*)");
            Assert.True(booked.Success, shows[1]);
            Assert.InRange((DateTime.Parse(booked.Groups[1].Value) - expected).TotalSeconds, -2, 2);
            Assert.Contains("notifications booked: none", shows[2]);
            Assert.DoesNotContain("record dialog", shows[2]);
            Assert.Contains("record dialog: 请帮忙评价", shows[3]);
            Assert.Contains("record OpenURL: " + GameConfig.StoreURL, shows[4]);

            // The last Save line holds the weight and stress the final pause wrote; real-time play
            // has grown the weight past the start.
            var last = Regex.Matches(output, "Save weight:(\\d+) / stress:(\\d+)").Last();
            Assert.True(int.Parse(last.Groups[1].Value) > GameConfig.START_WEIGHT);
            // A fresh --dev run on the same save must log loading exactly those values; the
            // trailing newline stops a longer stress number from matching.
            string restart = Game.Run(save, "--dev");
            Assert.Contains("Load model id:0/weight:" + last.Groups[1].Value + "/stress:" + last.Groups[2].Value + "\n", restart);
        }

        [Fact]
        public void J19_TheBackKeySavesAndQuits()
        {
            // The assertions read the whole output rather than a `show` screen, since the game
            // quits on Escape.
            string output = SecondLaunch(Game.NewSave(), "--dev", "key Escape", "show");
            Assert.Contains("the game quit", output);
            Assert.Contains("[notification] 小猫很寂寞。", output);
            Assert.Matches("Save weight:\\d+ / stress:\\d+ / time:\\d+", output);
        }

        [Fact]
        public void J20_DebugMenuAddsHeartsTogglesTheLogWindowAndClearsTheSave()
        {
            string save = Game.NewSave();
            // `gui` opens the debug menu and the next command presses its hearts button; DebugLog
            // is toggled twice with a `show` after each, and SaveClear runs last.
            string[] shows = Game.Shows(SecondLaunch(save, "--dev", "gui", "gui 心+1000", "gui DebugLog", "show", "gui DebugLog", "show", "gui SaveClear"));
            Assert.Contains("hearts: 1000", shows[0]);
            Assert.Contains("gui: X | 共通菜单", shows[0]);
            Assert.Contains("gui: 共通菜单", shows[1]);
            // A later plain run on the same save starts in the tutorial again, showing SaveClear
            // wiped it.
            Assert.Contains("scene state: Tutorial", Game.LastShow(Game.Run(save, "", "show")));
        }

        [Fact]
        public void J21_TheBGMToggleMutesTheSceneAudioAndSavesIt()
        {
            // Runs on a first launch; the saved BGMMute flag reads 1 after one click and 0 after
            // the second.
            string[] shows = Game.Shows(Game.Run(Game.NewSave(), "", "click BGMToggle", "show", "click BGMToggle", "show"));
            Assert.Contains("scene audio: muted  saved BGMMute 1", shows[0]);
            Assert.Contains("scene audio: on  saved BGMMute 0", shows[1]);
        }
    }
}
