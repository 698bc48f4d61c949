/*
 * Drives the game through PlayerRun scripts, where semicolon-separated commands such as tap, type,
 * wait and show act on named screen paths, then checks the captured screens, console output, saved
 * prefs and analytics lines. Saved prepares a prefs folder so a run starts from chosen progress,
 * and a run's folder can be passed to a later run to test a restart. The leaderboard lines in the
 * output come from the Social stub, which keeps its boards in a file beside the prefs. One test
 * skips the player: it builds a shop item in this process and pays it through the IAP purchaser,
 * read by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 18 to 25: the hall's gift, the shop, gems for money, ad removal, tasks, the leaderboard,
/// saved progress and analytics, through the player (and one purchase in this process).
/// </summary>
public class HallJobTests
{
    /// <summary>A run folder whose prefs file holds `key type value` lines, as the game saves them.</summary>
    static string Saved(params string[] lines)
    {
        // Each call gets a new temporary folder, so no two runs share prefs unless a test passes
        // one folder on.
        string folder = Directory.CreateTempSubdirectory("player-").FullName;
        // Splitting on at most three parts keeps spaces in the value, so "user.nextGetGiftTime
        // string <date time>" becomes key TAB type TAB value with the date text whole, and
        // "user._gem int 10" becomes "user._gem\tint\t10".
        File.WriteAllLines(Path.Combine(folder, "prefs.txt"), lines.Select(l => string.Join('\t', l.Split(' ', 3))));
        return folder;
    }

    /// <summary>
    /// Gives the text shown at a path on a captured screen; the asserts below expect null when the
    /// path isn't on that screen.
    /// </summary>
    static string Text(string screen, string path) => PlayerRun.Text(screen, path);

    [Fact]
    public void HallGiftCountsDownThenGivesPackageTwoGemsAndTheGemsFlyIn()
    {
        // The gift falls due 60 s after the run starts, so the first tap comes too early and is
        // refused.
        string folder = Saved("user._gem int 10", "user.showGiftvideo int 1", "user.getGiftId int 1",
            "user.nextGetGiftTime string " + DateTime.Now.AddSeconds(60));
        PlayerRun run = PlayerRun.Start("tap Hall/Gift; show; wait 60; show; tap Hall/Gift; show; wait 1; show", folder: folder);
        string[] s = run.Screens;
        Assert.Contains("refused: tap Hall/Gift (raycast target off)", run.Output);
        // s[1] follows the refused tap: the timer reads "0:0:" and some seconds, and the gems are
        // still 10.
        Assert.Matches(@"^0:0:\d+$", Text(s[1], "Hall/Gift/Time"));
        Assert.Equal("10", Text(s[1], "Hall/Gem"));
        // s[2] follows the 60 s wait, when the gift has come due and the timer reads "free".
        Assert.Equal("free", Text(s[2], "Hall/Gift/Time"));
        // After the tap, package two adds between 50 and 100 gems to the 10, and the next gift
        // lies about eight hours away, so the timer starts at 7:59.
        Assert.InRange(int.Parse(Text(s[3], "Hall/Gem")), 10 + 50, 10 + 100);
        Assert.StartsWith("7:59:", Text(s[3], "Hall/Gift/Time"));
        // The gems' fly-in label is missing right after the tap and shows in s[4], one second
        // later.
        Assert.Null(Text(s[3], "Hall/GemsFly/Text"));
        Assert.Equal("gems", Text(s[4], "Hall/GemsFly/Text"));
        // Taking the gift moves the saved gift id on from 1 to 2.
        Assert.Contains("user.getGiftId\tint\t2", run.Prefs);
        Assert.Contains("HomeScreenButton/click/giftvideoclick", run.Analytics);
        // A new user's hall offers no gift before the first match's.
        Assert.Contains("refused: tap Hall/Gift (raycast target off)", PlayerRun.Start("tap Hall/Gift").Output);
    }

    [Fact]
    public void HallGiftThatFellDueWhileClosedIsFreeAtOnce()
    {
        // Due two hours before the run, so the gift is free on the first screen and the tap is
        // taken.
        string folder = Saved("user._gem int 10", "user.showGiftvideo int 1", "user.getGiftId int 1",
            "user.nextGetGiftTime string " + DateTime.Now.AddHours(-2));
        PlayerRun run = PlayerRun.Start("tap Hall/Gift; show", folder: folder);
        Assert.Equal("free", Text(run.Screens[0], "Hall/Gift/Time"));
        Assert.InRange(int.Parse(Text(run.LastScreen, "Hall/Gem")), 10 + 50, 10 + 100);

        // A first-match gift that was never taken: free in the hall, and the tap gives package 1's skin.
        run = PlayerRun.Start("tap Hall/Gift; wait 3; show", folder: Saved("user.showGiftvideo int 1", "user.getGiftId int 0"));
        Assert.Equal("free", Text(run.Screens[0], "Hall/Gift/Time"));
        Assert.DoesNotContain("refused", run.Output);
        Assert.Equal("Rainbow Skin", Text(run.LastScreen, "GetAward/Name"));
        Assert.StartsWith("7:59:", Text(run.LastScreen, "Hall/Gift/Time"));
        Assert.Contains("user.getGiftId\tint\t1", run.Prefs);
    }

    [Fact]
    public void ShopTabsFilterAndBuyingTakesThePriceOnlyWhenThereAreEnoughGems()
    {
        // Shop rows are named Item#n under this path; the trailing comments give the item, and for
        // paid items the gem price, of each buy.
        const string shop = "Hall/ShopUI/Content/";
        PlayerRun run = PlayerRun.Start("tap Hall/Shop; show; tap Hall/ShopUI/Tab2; show; "
            + "tap Hall/ShopUI/Tab3; tap " + shop + "Item#1/buyBtn; show; "             // Red Skin, 200
            + "tap Hall/ShopUI/Tab3; tap " + shop + "Item#16/buyBtn; show; "            // Bronze Skin, 1800
            + "tap " + shop + "Item#4/buyBtn; tap " + shop + "Item#1/skinTg; "          // Lime Skin, a video
            + "tap Hall/ShopUI/Tab2; tap " + shop + "Item#20/buyBtn; tap " + shop + "Item#20/tailingTg; show",
            folder: Saved("user._gem int 500"));
        string[] s = run.Screens;
        // s[1] is the shop as it opens: Red Skin is on sale, Classic Skin and the Spark Trail are
        // not.
        Assert.Contains("Red Skin", s[1]);
        Assert.DoesNotContain("Classic Skin", s[1]);
        Assert.DoesNotContain("Spark Trail", s[1]);
        // Tab2 lists trails, so Spark Trail shows and Red Skin doesn't.
        Assert.Contains("Spark Trail", s[2]);
        Assert.DoesNotContain("Red Skin", s[2]);
        // 500 − 200 for Red Skin leaves 300; a bought skin isn't worn yet, so its toggle is off.
        Assert.Equal("300", Text(s[3], "Hall/ShopUI/Gem"));
        Assert.Contains(shop + "Item#1/skinTg [toggle off]", s[3]);
        // Bronze Skin costs 1800 against 300 gems, so the buy changes nothing.
        Assert.Equal("300", Text(s[4], "Hall/Gem"));
        // The gems fall from 300 to 0 across the video skin and the Item#20 trail; the toggles
        // then wear Red Skin and the trail.
        Assert.Equal("0", Text(s[5], "Hall/Gem"));
        Assert.Equal("Lime Skin", Text(s[5], shop + "Item#4/name"));
        Assert.Contains(shop + "Item#1/skinTg [toggle on]", s[5]);
        Assert.Contains(shop + "Item#20/tailingTg [toggle on]", s[5]);
        // The owned ids: 2, held before the run, and the three gained here.
        Assert.Contains("user.skins\tstring\t2+3+6+22", run.Prefs);
        // What the next ball is built with (GameManage hands these to initRole).
        Assert.Contains("user._useSkin\tint\t3", run.Prefs);
        Assert.Contains("user._useTailing\tint\t22", run.Prefs);
    }

    [Fact]
    public void GemOffersShowTheirPricesAndADeclinedPurchaseKeepsTheGems()
    {
        // Six gem offers; Item1 and Item6 are tapped, but no store completes a purchase, so the
        // gems must stay.
        PlayerRun run = PlayerRun.Start("tap Hall/AddGem; tap Hall/CurrencyUI/Item1/buyBtn; tap Hall/CurrencyUI/Item6/buyBtn; show",
            folder: Saved("user._gem int 500"));
        string s = run.LastScreen;
        // Each of the six price buttons shows a number with two decimals.
        Assert.Equal(6, Regex.Matches(s, @"Hall/CurrencyUI/Item\d/buyBtn/Text: \d+\.\d\d").Count);
        Assert.Equal("2000 Gems", Text(s, "Hall/CurrencyUI/Item1/name"));
        Assert.Equal("19.99", Text(s, "Hall/CurrencyUI/Item6/buyBtn/Text"));
        Assert.Equal("500", Text(s, "Hall/CurrencyUI/Gem"));
        Assert.Equal("500", Text(s, "Hall/Gem"));
        Assert.Contains("user._gem\tint\t500", run.Prefs);
    }

    [Fact]
    public void AProcessedPurchasePaysTheOfferedGemsThroughTheItemsCallback()
    {
        // The data tables must be loaded before the shop row below is filled from them.
        DataManage.Manage.initForeverTable();
        new GameObject("IAP").AddComponent<ZALNERIO.IAPCtrl>();
        // Builds the item hierarchy the shop row reads: a name label, and a buy button with its
        // own Text child.
        GameObject item = new GameObject("Item");
        new GameObject("name").AddComponent<Text>().transform.SetParent(item.transform, false);
        Button buy = new GameObject("buyBtn").AddComponent<Button>();
        buy.transform.SetParent(item.transform, false);
        new GameObject("Text").AddComponent<Text>().transform.SetParent(buy.transform, false);
        // Row 31 of the shop table is the offer shown and bought.
        item.AddComponent<CurrencyItem>().show(DataManage.Manage.getTable<ShopData>().getData(31));
        int gem = User.Manage.Gem;

        // A click alone pays nothing; gems come only when the purchaser processes the product.
        buy.onClick.Invoke();
        Assert.Equal(gem, User.Manage.Gem);

        // The purchaser is kept in a private static field of IAPCtrl, so reflection reads it.
        Purchaser purchaser = (Purchaser)typeof(ZALNERIO.IAPCtrl).GetField("_Purchaser", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("commodity3", "commodity3", ProductType.Consumable))));
        // Processing "commodity3" pays row 31's offer, 7000 gems, through the item's callback.
        Assert.Equal(gem + 7000, User.Manage.Gem);
    }

    [Fact]
    public void RemoveAdsIsDeclinedAndTheButtonStaysUnlessItWasBoughtBefore()
    {
        // The purchase is declined, so the AdvertisingStats pref is never written and the button
        // stays.
        PlayerRun run = PlayerRun.Start("tap Hall/AdFree; show");
        Assert.Contains("Hall/AdFree [button]", run.LastScreen);
        Assert.DoesNotContain("AdvertisingStats", run.Prefs);
        // With AdvertisingStats 1 saved, the hall opens without the button.
        PlayerRun bought = PlayerRun.Start("show", folder: Saved("AdvertisingStats int 1"));
        Assert.DoesNotContain("Hall/AdFree", bought.LastScreen);
    }

    [Fact]
    public void TasksShowProgressAndStarsAndGetGivesTheAwardAndTheNextRank()
    {
        const string row = "Hall/TaskUI/Content/Item#";
        PlayerRun run = PlayerRun.Start("tap Hall/Tasks; show; tap " + row + "5/center/GetBtn/btn; tap " + row + "0/center/GetBtn/btn; show",
            folder: Saved("user._gem int 10", "user.GameNum int 1", "user.KillNum int 50", "task.TaskOneLV int 2"));
        string[] s = run.Screens;
        // s[1] is the task list before either Get is tapped.
        Assert.Equal(10, Regex.Matches(s[1], @"Hall/TaskUI/Content/Item#\d/center/bar/Text: \d+ / \d+").Count);
        Assert.Equal("Play a game", Text(s[1], row + "5/center/name"));
        Assert.Equal("1 / 1", Text(s[1], row + "5/center/bar/Text"));
        Assert.Contains(row + "5/center/star/Star1/On/Text: *", s[1]);
        // One star per rank reached: row 5 has only Star1, while row 0 is on its third.
        Assert.DoesNotContain(row + "5/center/star/Star2", s[1]);
        Assert.Equal("Kill 50 enemies", Text(s[1], row + "0/center/name"));
        Assert.Contains(row + "0/center/star/Star3/On/Text: *", s[1]);

        // 10 + 20: row 0's award is a skin, so the 20 gems are row 5's.
        Assert.Equal("30", Text(s[2], "Hall/Gem"));
        Assert.Equal("Play 5 games", Text(s[2], row + "5/center/name"));
        // Row 5 moves on to its next rank, Play 5 games, unfinished at 1 / 5, so it has no Get
        // button.
        Assert.Equal("1 / 5", Text(s[2], row + "5/center/bar/Text"));
        Assert.Equal("× 50", Text(s[2], row + "5/center/award/Text"));
        Assert.Contains(row + "5/center/star/Star2/On/Text: *", s[2]);
        Assert.DoesNotContain(row + "5/center/GetBtn", s[2]);
        // The last rank's award is a skin, and the finished chain leaves the list.
        Assert.DoesNotContain(row + "0/", s[2]);
        Assert.Contains("user.skins\tstring\t2+19", run.Prefs);
        // Row 5's Get saves TaskSixLV as 1.
        Assert.Contains("task.TaskSixLV\tint\t1", run.Prefs);
    }

    [Fact]
    public void LeaderboardShowsTheBestScoreReportedAfterARestartToo()
    {
        // The first Rank tap, before any match, prints "Leaderboard: no scores"; the Arena2 match
        // and the Home tap then put a best score on the board.
        PlayerRun run = PlayerRun.Start("tap Hall/Rank; tap Hall/Arena2; wait 182; tap Battle/RankingUI/Home; tap Hall/Rank", seed: 2);
        // The best score saved in the prefs is the one the board must show.
        string best = Regex.Match(run.Prefs, @"user\.GameMaxScore\tint\t(\d+)").Groups[1].Value;
        Assert.NotEqual("0", best);
        Assert.Contains("Leaderboard: no scores", run.Output);
        Assert.Contains("Leaderboard leaderboard_best_score: " + best, run.Output);
        // The restarted run reuses the folder, so the board file beside the prefs is read back.
        PlayerRun restarted = PlayerRun.Start("tap Hall/Rank", folder: run.Folder);
        Assert.Contains("Leaderboard leaderboard_best_score: " + best, restarted.Output);
    }

    [Fact]
    public void ProgressSurvivesARestartAndTheLoginDayCountRisesOnceADay()
    {
        const string shop = "Hall/ShopUI/Content/";
        // The last login was two days back, so this run counts a new day: 3 becomes 4.
        string folder = Saved("user._gem int 500", "user.GameNum int 1", "user.LoginDayNum int 3",
            "user.loginTime string " + DateTime.Now.AddDays(-2));
        // Types a name, turns the sound off, buys and wears Red Skin and the Item#20 trail, and
        // takes the Play a game award.
        PlayerRun.Start("type Hall/Name Ann; tap Hall/SoundOn; tap Hall/Shop; tap " + shop + "Item#1/buyBtn; tap " + shop + "Item#1/skinTg; "
            + "tap Hall/ShopUI/Tab2; tap " + shop + "Item#20/buyBtn; tap " + shop + "Item#20/tailingTg; tap Hall/ShopUI/Close; "
            + "tap Hall/Tasks; tap Hall/TaskUI/Content/Item#5/center/GetBtn/btn", folder: folder);
        Assert.Contains("user.LoginDayNum\tint\t4", File.ReadAllText(Path.Combine(folder, "prefs.txt")));

        // The second run uses the same folder the same day, so the progress must load and the day
        // count stay at 4.
        PlayerRun run = PlayerRun.Start("tap Hall/Shop; tap Hall/ShopUI/Tab0; show; tap Hall/ShopUI/Close; tap Hall/Tasks; show", folder: folder);
        string[] s = run.Screens;
        // 20 = 500 − 200 (Red Skin) − 300 (the trail, as in the shop test) + 20 (the task award,
        // as in the task test).
        Assert.Equal("20", Text(s[0], "Hall/Gem"));
        Assert.Equal("Ann", Text(s[0], "Hall/Name"));
        // The SoundOn tap of the first run left the SoundOff button showing.
        Assert.Contains("Hall/SoundOff [button]", s[0]);
        Assert.DoesNotContain("Hall/SoundOn", s[0]);
        Assert.Contains(shop + "Item#0/skinTg [toggle off]", s[1]);
        Assert.Contains(shop + "Item#1/skinTg [toggle on]", s[1]);
        Assert.Contains(shop + "Item#20/tailingTg [toggle on]", s[1]);
        Assert.Equal("Play 5 games", Text(s[2], "Hall/TaskUI/Content/Item#5/center/name"));
        Assert.Equal("1 / 5", Text(s[2], "Hall/TaskUI/Content/Item#5/center/bar/Text"));
        // Row 7 counts login days: 4 against a goal of 1.
        Assert.Equal("4 / 1", Text(s[2], "Hall/TaskUI/Content/Item#7/center/bar/Text"));
        Assert.Contains("user.LoginDayNum\tint\t4", run.Prefs);
    }

    [Fact]
    public void EachReportedClickAndResultAddsAnAnalyticsLine()
    {
        PlayerRun run = PlayerRun.Start("type Hall/Name Bo; tap Hall/SoundOn; tap Hall/Shop; tap Hall/ShopUI/Tab2; "
            + "tap Hall/ShopUI/Content/Item#20/buyBtn; tap Hall/ShopUI/Tab0; tap Hall/ShopUI/Close; tap Hall/AddGem; "
            + "tap Hall/CurrencyUI/Close; tap Hall/Tasks; tap Hall/TaskUI/Close; tap Hall/Arena1");
        string[] expected =
        {
            "HomeScreenButton/click/editName", "HomeScreenButton/click/Set", "HomeScreenButton/click/shop",
            "ShopScreen/click/SkinTab", "ShopScreen/click/TailTab", "TailBuy/ID21/False", "ShopScreen/click/MybagTab",
            "HomeScreenButton/click/addDia", "HomeScreenButton/click/Achievement", "HomeScreenButton/click/Mode_Endless",
        };
        // Only lines in the expected list are kept, in the order logged, so others may come
        // between; a line logged twice would fail the match.
        Assert.Equal(expected, run.Analytics.Split('\n').Where(expected.Contains).ToArray());
    }
}
