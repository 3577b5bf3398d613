/*
 * Checks the skills menu end to end: learning tricks with hearts, performing an owned trick,
 * buying a helper or a second cat, changing music, fur and hats, and the rewarded video. Most
 * tests start from Game.SecondLaunchSave and prefix the Hearts commands under --dev. Each then
 * clicks through the menu and reads the numbered `show` screens from Game.Shows. Prices come from
 * heart counts: 1000 before a purchase, less the price after.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CatGame.Tests
{
    public class SkillsTests
    {
        /// <summary>Closes the launch notice and takes 1000 hearts from the debug menu.</summary>
        static readonly string[] Hearts = { "click OkButton", "gui", "gui 心+1000" };

        /// <summary>
        /// Opens the skills menu, picks the trick on `button`, confirms, waits 3 seconds for the
        /// result and closes its one message; no `show` is included.
        /// </summary>
        static string[] Learn(int button)
        {
            return new[] { "click PlayButton", "click ActionButton" + button, "click YesButton", "wait 3", "click OkButton" };
        }

        [Fact]
        public void J7_SkillsMenuPerformsLearnsAndBuysAHelper()
        {
            string save = Game.SecondLaunchSave();
            // The first tap on ActionButton2 comes with 0 hearts, so the first screen is the
            // shortage message. Only then are 1000 hearts added and the same trick tried again,
            // giving the confirmation, the paid screen, the learned message and the cat after
            // closing it.
            var commands = new[] { "click OkButton", "click PlayButton", "click ActionButton2", "show", "click OkButton", "gui", "gui 心+1000",
                "click ActionButton2", "show", "click YesButton", "show", "wait 3", "show", "click OkButton", "show",
                // a cat busy in a motion can drop a request, so the player taps the owned trick twice
                "click PlayButton", "click ActionButton1", "wait 1", "click PlayButton", "click ActionButton1", "wait 1", "show" }.ToList();
            // Tricks 3 to 7 are learned without a `show`; their prices and the helper's all come
            // out of the final count of 380.
            foreach (int button in new[] { 3, 4, 5, 6, 7 })
            {
                commands.AddRange(Learn(button));
            }
            // Button 8 buys a helper: its message differs, and the butterfly is looked for only
            // after closing it and waiting 2 seconds.
            commands.AddRange(new[] { "click PlayButton", "click ActionButton8", "click YesButton", "wait 3", "show", "click OkButton", "wait 2", "show" });
            // Run with --dev, like every test here that uses `gui`.
            string[] shows = Game.Shows(Game.Run(save, "--dev", commands.ToArray()));

            Assert.Contains("OkDialog/Message: 心的数量不足...", shows[0]);
            Assert.Contains("hearts: 0", shows[0]);
            Assert.Contains("YesNoDialog/Message: 要使用10个心学会「坐下」吗?", shows[1]);
            // 1000 less a price of 10 gives 990; the flying hearts are the effect still playing.
            Assert.Contains("hearts: 990", shows[2]);
            Assert.Contains("heart effect: 2 hearts flying", shows[2]);
            Assert.Contains("OkDialog/Message:   学会了新的技能！", shows[3]);
            Assert.Contains("state CatIdleB", shows[4]);
            // shows[5] follows the double tap on the trick at button 1, so the cat must be in the
            // sleep state.
            Assert.Contains("state CatSleep", shows[5]);
            Assert.Contains("OkDialog/Message: 增加了新的伙伴！", shows[6]);
            Assert.Contains("hearts: 380", shows[6]);
            // Right after the purchase the butterfly is not in the room yet; it appears in the
            // screen taken after closing and waiting.
            Assert.DoesNotContain("butterfly", shows[6]);
            Assert.Contains("butterfly  state", shows[7]);
        }

        [Fact]
        public void J8_MusicChangePreviewsAsksAndStays()
        {
            string save = Game.SecondLaunchSave();
            // Closing the music dialog at once leaves 1000 hearts. Reopened, BGMButton3 plays as a
            // preview with a question; NoButton goes back to the earlier track. BGMButton2 with
            // YesButton keeps its track for 100 hearts (1000 to 900).
            string[] shows = Game.Shows(Game.Run(save, "--dev", Hearts.Concat(new[] { "click PlayButton", "click ActionButton14", "click BGMSelectDialog/CloseButton", "show",
                "click ActionButton14", "click BGMButton3", "show", "click NoButton", "show", "click BGMButton2", "click YesButton", "show" }).ToArray()));
            Assert.Contains("hearts: 1000", shows[0]);
            Assert.Contains("bgm: shokanoshasouyori playing", shows[1]);
            Assert.Contains("YesNoDialog/Message: 要将BGM换为「车窗外已是初夏」吗？", shows[1]);
            Assert.Contains("bgm: gogonoosanpo playing", shows[2]);
            Assert.Contains("bgm: omoidenochristmas playing", shows[3]);
            Assert.Contains("hearts: 900", shows[3]);
            Assert.Contains("dialogs: none", shows[3]);
            // A plain run on the same save still plays the chosen track, so the choice was saved.
            Assert.Contains("bgm: omoidenochristmas playing", Game.LastShow(Game.Run(save, "", "show")));
        }

        [Fact]
        public void J9_FurColourIsSavedAndShownAfterTheReload()
        {
            // The fur change costs 300 hearts (1000 to 700); after closing the message and
            // waiting, cat shows texture 4, the number of the button clicked.
            string[] shows = Game.Shows(Game.Run(Game.SecondLaunchSave(), "--dev", Hearts.Concat(new[] { "click PlayButton", "click ActionButton15", "click CatChangeButton4",
                "click YesButton", "show", "wait 3", "click OkButton", "wait 2", "show" }).ToArray()));
            Assert.Contains("OkDialog/Message: 更换了毛色！", shows[0]);
            Assert.Contains("hearts: 700", shows[0]);
            Assert.Contains("texture 4", shows[1]);
            // the reloaded room shows the next launch's notice
            Assert.Contains("《更换帽子》", shows[1]);
        }

        [Fact]
        public void J10_SecondCatJoinsAfterTheReloadAndTheEntryIsCapped()
        {
            // All 1000 hearts go on the second cat, leaving 0. The second OkButton closes the next
            // notice; the `show` then finds the entry capped, and one more click is tried on it.
            string output = Game.Run(Game.SecondLaunchSave(), "--dev", Hearts.Concat(new[] { "click PlayButton", "click ActionButton16", "click CatBuyButton2",
                "click YesButton", "show", "wait 3", "click OkButton", "wait 2", "click OkButton", "click PlayButton", "show", "click ActionButton16" }).ToArray());
            string[] shows = Game.Shows(output);
            Assert.Contains("OkDialog/Message: 增加了新的伙伴！", shows[0]);
            Assert.Contains("hearts: 0", shows[0]);
            Assert.Contains("cat 0 ", shows[1]);
            // The new cat has index 1 and texture 2, the number of the CatBuyButton clicked.
            Assert.Matches("cat 1 .*texture 2", shows[1]);
            Assert.Contains("ActionButton16/Name: 上限为2只", shows[1]);
            // The refused click comes after the last `show`, so it is read from the whole output.
            Assert.Contains("ActionButton16 is not interactable", output);
        }

        [Fact]
        public void J11_HatIsBoughtRemovedWornAndKeptAfterARestart()
        {
            string save = Game.SecondLaunchSave();
            // Buys the first hat for 500 hearts, removes it with DeleteHatButton, then picks it
            // again to put it back on.
            string[] shows = Game.Shows(Game.Run(save, "--dev", Hearts.Concat(new[] { "click PlayButton", "click ActionButton17", "click HatDialog/Scroll/Content/ActionButton0",
                "click YesButton", "show", "wait 1", "click PlayButton", "click ActionButton17", "click DeleteHatButton", "show",
                "wait 1", "click PlayButton", "click ActionButton17", "click HatDialog/Scroll/Content/ActionButton0", "show" }).ToArray()));
            Assert.Contains("hearts: 500", shows[0]);
            Assert.Contains("hat Hat0", shows[0]);
            Assert.Contains("hat none", shows[1]);
            Assert.Contains("hat Hat0", shows[2]);
            Assert.Contains("hat Hat0", Game.LastShow(Game.Run(save, "", "show")));
        }

        [Fact]
        public void J12_VideoGivesHeartsOnceAnHour()
        {
            // Run without --dev or `gui`, so hearts come only from the video; the second try
            // follows at once, well inside the hour.
            string[] shows = Game.Shows(Game.Run(Game.SecondLaunchSave(), "", "click OkButton", "click PlayButton", "click MovieButton", "show",
                "click OkButton", "click PlayButton", "click MovieButton", "show"));
            Assert.Contains("record ad: AppLovin rewarded video", shows[0]);
            var reward = Regex.Match(shows[0], "OkDialog/Message: 获得了(\\d+)颗心！");
            int hearts = int.Parse(reward.Groups[1].Value);
            // The amount varies, so only the range 25 to 150 is pinned, and the heart count must
            // equal whatever was given.
            Assert.InRange(hearts, 25, 150);
            Assert.Contains("hearts: " + hearts, shows[0]);
            // The countdown reads from 60:00 down to 59:50, allowing up to ten seconds between the
            // video and this screen.
            Assert.Matches("MovieButton/Text: (60:00|59:5\\d)", shows[1]);
            // A single video record on the second screen: the tap inside the hour started no
            // other.
            Assert.Single(Regex.Matches(shows[1], "AppLovin rewarded video"));
        }
    }
}
