/*
 * Covers first and later launches: booting into the main scene, what the save holds afterwards,
 * growth while away, stroking versus tapping, tap effects, the tutorial and loading master data
 * from resources or over HTTP. Tests drive Game.Run and read `show` screens. Several also open the
 * save directly through Save, to read values after a run or write them before the next. Save sets
 * a static path, so it is called for a given directory before reading or seeding it, and seeded
 * values count only from the following Game.Run.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Game;
using Client.Game.Model;
using UnityEngine;
using Xunit;

namespace CatGame.Tests
{
    public class StartTests
    {
        /// <summary>The save the way the game reads and writes it (its UserData over the engine's PlayerPrefs file).</summary>
        static UserData Save(string save)
        {
            // The path is set before the shared instance is returned; callers switch saves by
            // calling Save again.
            EngineHost.PersistentDataPath = save;
            return UserData.Instance;
        }

        static double Number(string screen, string pattern)
        {
            // Parses group 1 with the invariant culture, so a '.' decimal point reads the same
            // under any system locale.
            return double.Parse(Regex.Match(screen, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void J1_FirstLaunchBootsThroughTheFadeIntoMainScene()
        {
            string save = Game.NewSave();
            string screen = Game.LastShow(Game.Run(save, "", "show"));
            Assert.Contains("level: MainScene (loaded at 0.70s, transitions used: ColorFadeTransition)", screen);
            Assert.Contains("saved: launches 1", screen);
            // First-launch default volumes; J14 sees them rise to 0.75.
            Assert.Contains("volume bgm 0.50 se 0.50 voice 0.50", screen);
            Assert.Contains("record ad: AdMob banner shown", screen);
            var data = Save(save);
            // The first launch enables actions 0 and 1 and stores 1 as the highest enabled index.
            Assert.Equal(1, data.GetInt("EnableAction0"));
            Assert.Equal(1, data.GetInt("EnableAction1"));
            Assert.Equal(1, data.GetInt("EnableMaxActionIndex"));
            Assert.Equal(0.5f, data.GetFloat("SoundBGMVolume"));
        }

        [Fact]
        public void J2_TheRoomIsBuiltAndALaterLaunchRestoresTheCatGrown()
        {
            string save = Game.NewSave();
            string first = Game.LastShow(Game.Run(save, "", "show"));
            // A first launch creates cat 0 with the default name as the camera target.
            Assert.Contains("cat 0 \"名無しのねこ\" (target)", first);
            // START_WEIGHT, plus what a wall-clock second crossed during the launch may add
            Assert.Matches(@"weight 100\.000[02]g  stress 50% \(5000\)", first);
            Assert.Contains("food  state FoodIdle", first);
            Assert.Contains("bgm: gogonoosanpo playing", first);
            Assert.Contains("DayText: 第1天", first);
            Assert.Contains("HeartCount: 0", first);
            // No fade line: the boot fade has ended by the time of the `show`.
            Assert.DoesNotContain("fade:", first);

            var data = Save(save);
            data.SetInt("CurrentHatIndex0", 3);
            data.SetInt("EnableAction8", 1);
            data.SetInt("EnableAction11", 1);
            data.SetInt("SoundBGMIndex", 2);
            // Two days back makes today day 3 (start day counts as day 1), checked below as 第3天.
            data.SetString("start_day", DateTime.Now.AddDays(-2).ToShortDateString());
            // At least two whole seconds pass between launches; at 2/10000 g a second that adds
            // 0.0004 g, hence the 100.0004 floor.
            Thread.Sleep(2500);
            string screen = Game.LastShow(Game.Run(save, "", "show"));
            Assert.True(Number(screen, @"cat 0 .*weight ([\d.]+)g") >= 100.0004, screen);
            // Hat index 3 in the save shows as Hat2 in the room.
            Assert.Contains("hat Hat2", screen);
            // Enabling actions 8 and 11 brings the butterfly and the robot into the room.
            Assert.Contains("butterfly  state", screen);
            Assert.Contains("robot  state", screen);
            // BGM index 2 plays the same track J8 picks with BGMButton2.
            Assert.Contains("bgm: omoidenochristmas playing", screen);
            Assert.Contains("DayText: 第3天", screen);
            Assert.Contains("scene state: Idle", screen);
            Assert.Contains("现在在画面左下角的按钮中可选“猫的私语”了！", screen);

            // the start day reads back the same after the phone's language changed
            string moved = Game.NewSave();
            // The old LC_ALL is kept and restored in finally, so the changed locale does not reach
            // later tests in this process.
            string language = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                // The first run stores the start day under a German locale and the second reads it
                // under US English; day 1 means the date parsed back to today across the two
                // formats.
                Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
                Game.Run(moved, "");
                Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
                Assert.Contains("DayText: 第1天", Game.LastShow(Game.Run(moved, "", "show")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", language);
            }
        }

        [Fact]
        public void J3_TheTutorialEndsOncePettingRemovedTenPoints()
        {
            // Two upward strokes over the cat at (320, 646), then 1.5 s; each OkButton with its
            // 0.5 s wait steps to the next tutorial screen.
            var shows = Game.Shows(Game.Run(Game.NewSave(), "", "show", "click OkButton", "drag 320 646 320 1000", "drag 320 646 320 1000",
                "wait 1.5", "show", "click OkButton", "wait 0.5", "show", "click OkButton", "wait 0.5", "show"));
            Assert.Contains("OkDialog/Message: 小猫好像累积了不少压力。", shows[0]);
            Assert.Contains("held idle", shows[0]);
            // Stress starts at 50% (J2), so at most 40% means the strokes removed at least 10
            // points.
            Assert.True(Number(shows[1], @"stress (\d+)%") <= 40, shows[1]);
            Assert.Contains("TutorialArrow0 shown", shows[1]);
            Assert.Contains("TutorialDialog/Message: 消除了10点压力！", shows[1]);
            // While the tutorial runs the room shows as locked and the cat held idle; both marks
            // are gone once it ends.
            Assert.Contains("locked", shows[1]);
            Assert.Contains("TutorialArrow1 shown", shows[2]);
            Assert.Contains("TutorialDialog/Message: 可以在《技能按钮》的《技能》中使用获得的心", shows[2]);
            Assert.Contains("scene state: Idle", shows[3]);
            Assert.Contains("dialogs: none", shows[3]);
            Assert.DoesNotContain("locked", shows[3]);
            Assert.DoesNotContain("held idle", shows[3]);
        }

        [Fact]
        public void J4_StrokingACatCalmsItAndEarnsHearts()
        {
            string save = Game.SecondLaunchSave();
            var shows = Game.Shows(Game.Run(save, "", "click OkButton", "show", "drag 320 646 320 1000 hold", "show"));
            // The cat reacts with one of two animations; only A_cry brings facing the camera and a
            // spoken line, so those are checked just in that branch.
            Assert.Matches("anim (A_cry|E_idle)  happy", shows[1]);
            if (shows[1].Contains("anim A_cry"))
            {
                Assert.Contains("facing camera", shows[1]);
                Assert.Matches("says \"(好舒服喵~|再摸摸我嘛~|咕噜咕噜……)\"", shows[1]);
            }
            // This stroke counts 7 pats: stress drops 7 percent, and hearts, pats and the saved
            // TotalPatCount all reach 7.
            Assert.Equal(Number(shows[0], @"stress (\d+)%") - 7, Number(shows[1], @"stress (\d+)%"));
            Assert.Contains("hearts: 7", shows[1]);
            Assert.Contains("pats 7", shows[1]);
            Assert.Equal(7, Save(save).GetInt("TotalPatCount"));
        }

        [Fact]
        public void J22_ATouchShowsATapEffectThere()
        {
            var shows = Game.Shows(Game.Run(Game.NewSave(), "", "touch 100 200", "show", "wait 2", "touch 500 900", "show"));
            Assert.Contains("TapEffectManager/TapEffect(Clone) at (100.00,200.00,0.00) playing Start", shows[0]);
            Assert.Contains("TapEffectManager/TapEffect(Clone) at (500.00,900.00,0.00) playing Start", shows[1]);
            // After the second touch only one effect object is left, at the new position.
            Assert.Single(Regex.Matches(shows[1], @"TapEffect\(Clone\)"));
        }

        [Fact]
        public void J23_MasterDataLoadsFromResources()
        {
            string save = Game.NewSave();
            string output = Game.Run(save, "--dev", "show");
            // With no master option both masters come from bundled resources and no server line is
            // logged; the recommend master's version is saved as 1.
            Assert.Contains("resouces Loaded:Texts/Master/RootMaster", output);
            Assert.Contains("resouces Loaded:Texts/Master/RecommendMaster", output);
            Assert.Contains("Loaded interval:10", output);
            Assert.DoesNotContain("master server:", output);
            Assert.Equal(1, Save(save).GetInt("RecommendMasterVersion"));
        }

        [Fact]
        public void J23_MasterDataLoadsFromTheMasterServerStandIn()
        {
            string save = Game.NewSave();
            // `--master server` fetches both masters over HTTP instead; the boot still reaches
            // MainScene and saves the same version.
            string output = Game.Run(save, "--master server --dev", "show");
            Assert.Contains("get_rootmaster.php?master=RootMaster HTTP/1.1 -> 200 OK", output);
            Assert.Contains("get_master.php?master=RecommendMaster HTTP/1.1 -> 200 OK", output);
            Assert.Contains("Loaded interval:10", output);
            Assert.DoesNotContain("resouces Loaded:Texts/Master", output);
            Assert.Contains("level: MainScene", Game.LastShow(output));
            Assert.Equal(1, Save(save).GetInt("RecommendMasterVersion"));
        }

        [Fact]
        public void CatsGrowWhileAwayAndAnOverstressedCatLoses100g()
        {
            string save = Game.NewSave();
            // Points the save at this directory so the models below are written there before any
            // run.
            Save(save);
            // Both cats' growth time is set one day (86400 s) back.
            int dayAgo = (int)Utility.GetUnixTime() - 86400;
            new CharactorParamModel(0, "calm", "", 0, GameConfig.START_WEIGHT, 0).Save();
            new GrowthTimeModel(0, dayAgo).Save();
            // Cat 1 starts at stress 9000 and three times the starting weight.
            new CharactorParamModel(1, "stressed", "", 9000, 3 * GameConfig.START_WEIGHT, 0).Save();
            new GrowthTimeModel(1, dayAgo).Save();
            new IdListModel("0,1").Save();
            UserData.Instance.SetInt("Infomation", 2);
            string screen = Game.LastShow(Game.Run(save, "", "show"));
            // a day is 86400 s: +2/10000 g a second, +1 stress unit in 17 s
            Assert.InRange(Number(screen, @"cat 0 .*weight ([\d.]+)g"), 117.28, 117.30);
            Assert.InRange(Number(screen, @"cat 0 .*stress \d+% \((\d+)\)"), 5082, 5084);
            // Cat 1: 300 g + 17.28 g = 317.28 g, less the 100 g penalty = 217.28 g, since 9000 +
            // 5082 is capped at 10000.
            Assert.InRange(Number(screen, @"cat 1 .*weight ([\d.]+)g"), 217.28, 217.30);
            Assert.Contains("stress 100% (10000)", screen);
            Assert.Contains("它积累了不少压力，体重减轻了100g", screen);
        }

        [Fact]
        public void OnlyAStrokePetsATapDoesNot()
        {
            // A touch on the cat changes nothing; a 54-pixel drag from the same point counts one
            // pat: stress 5000 to 4900 and one heart.
            var shows = Game.Shows(Game.Run(Game.NewSave(), "", "click OkButton", "touch 320 646", "show", "drag 320 646 320 700", "show"));
            Assert.Contains("stress 50% (5000)", shows[0]);
            Assert.Contains("hearts: 0", shows[0]);
            Assert.Contains("stress 49% (4900)", shows[1]);
            Assert.Contains("hearts: 1", shows[1]);
            Assert.Contains("pats 1", shows[1]);
        }

        [Fact]
        public void LaterLaunchesShowTheTwoFeatureNoticesThenTheWeightReport()
        {
            // Each later launch on the same save shows the next notice in turn: the whisper
            // feature, then the hats, then the weight gained since the previous launch.
            string save = Game.SecondLaunchSave();
            Assert.Contains("“猫的私语”", Game.LastShow(Game.Run(save, "", "show")));
            Assert.Contains("《更换帽子》", Game.LastShow(Game.Run(save, "", "show")));
            // The one-second sleep lets the cat gain weight before the launch that reports it.
            Thread.Sleep(1000);
            Assert.Matches(@"OkDialog/Message: 比上次重了0\.\d{4}g！", Game.LastShow(Game.Run(save, "", "show")));
        }
    }
}
