/*
 * Checks the game's own rules in this process, each test building objects or reading the game's
 * singletons directly. The covered rules are growth and scoring on RoleData, parsing of arena,
 * shop and pack fields, User skins and gems, saving through PlayerPrefsExtend, task levels, table
 * loading, culture-independent decimals, rewarded video answers and event listeners. The module
 * initializer runs before any test and points PlayerPrefs at one temporary file, which every test
 * then shares. Tests run one at a time, so saves, table loads and listeners on the shared
 * singletons never interleave between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules the jobs rest on, run in this process against the game's own classes.
/// </summary>
public class RuleTests
{
    /// <summary>Every test in this process keeps its PlayerPrefs in a file of its own.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseTemporaryPrefs()
    {
        // The GUID makes a new file for each test process, so saved users and task levels start
        // empty on every run.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    [Fact]
    public void RoleDataGrowsThroughTheAttributeTable()
    {
        RoleData data = new RoleData();
        // The test expects 10 eaten to land on attribute row 11, so a count of n reads row n + 1.
        AttributeData row = DataManage.Manage.getTable<AttributeData>().getData(11);
        data.changeEatNum(true, 10);
        Assert.Equal(10, data.eatNumReal);
        Assert.Equal(row.mass, data.mass);
        Assert.Equal(row.getCubage, data.cubage);
        Assert.Equal(row.getSpeed, data.speed);
        Assert.True(data.speed < 5.4f);
    }

    [Fact]
    public void FoodStopsGrowingAtCubageFourWhileOtherGainsGoOnToTen()
    {
        RoleData data = new RoleData();
        // Walks up from row 1 to the first row whose cubage reaches 4; non-food gains of row - 1
        // then put the ball on that row.
        int row = 1;
        while (DataManage.Manage.getTable<AttributeData>().getData(row).getCubage < 4)
        {
            row++;
        }
        data.changeEatNum(false, row - 1);
        float real = data.eatNumReal;
        // Past cubage 4 food only raises the unreal count, while a non-food gain of 5 still raises
        // the real one.
        data.changeEatNum(true, 1);
        Assert.Equal(real, data.eatNumReal);
        Assert.Equal(real + 1, data.eatNumUnreal);
        data.changeEatNum(false, 5);
        Assert.Equal(real + 5, data.eatNumReal);
        // A food loss never reaches the real amount; any other loss does.
        data.changeEatNum(true, -3);
        Assert.Equal(real + 5, data.eatNumReal);
        data.changeEatNum(false, -3);
        Assert.Equal(real + 2, data.eatNumReal);
    }

    [Fact]
    public void BelowZeroTheSizeStaysAsItWas()
    {
        RoleData data = new RoleData();
        data.changeEatNum(false, 30);
        float mass = data.mass;
        // 30 - 40 leaves -10 eaten, and mass keeps the value it had at 30.
        data.changeEatNum(false, -40);
        Assert.True(data.eatNumReal < 0);
        Assert.Equal(mass, data.mass);
    }

    [Fact]
    public void CollisionScoreRisesByTiersAndKillsScoreByCamp()
    {
        RoleData data = new RoleData();
        // Bumps 1 to 5 give 2 each and 6 to 10 give 3, so 11 bumps total 2·5 + 3·5 + 4 = 29.
        int[] expected = { 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 4 };
        int total = 0;
        foreach (int gain in expected)
        {
            data.changeScore(false);
            total += gain;
            Assert.Equal(total, data.score);
        }
        Assert.Equal(expected.Length, data.Hit);
        // The loop brings the count to 20 bumps, so the next one, the 21st, gives 5; after 30
        // bumps the 31st gives 6.
        for (int i = expected.Length; i < 20; i++)
        {
            data.changeScore(false);
        }
        int before = data.score;
        data.changeScore(false);
        Assert.Equal(before + 5, data.score);
        for (int i = 21; i < 30; i++)
        {
            data.changeScore(false);
        }
        before = data.score;
        data.changeScore(false);
        Assert.Equal(before + 6, data.score);

        RoleData killer = new RoleData();
        // A kill scores 2 or 5 depending on the second flag: 2 + 5 = 7, and each kill raises Kill
        // by one.
        killer.changeScore(true, true);
        Assert.Equal(2, killer.score);
        killer.changeScore(true, false);
        Assert.Equal(7, killer.score);
        Assert.Equal(2, killer.Kill);
    }

    [Fact]
    public void ASplitTakesItsShareButAtLeastOne()
    {
        RoleData data = new RoleData();
        data.changeEatNum(false, 10);
        // A share of 0.3 of 10 moves 3 to the clone and leaves 7, and the real and unreal counters
        // split alike.
        RoleData clone = data.shadowClone(0.3f);
        Assert.Equal(3, clone.eatNumReal);
        Assert.Equal(7, data.eatNumReal);
        Assert.Equal(3, clone.eatNumUnreal);
        Assert.Equal(7, data.eatNumUnreal);

        RoleData small = new RoleData();
        small.changeEatNum(false, 2);
        // 0.1 of 2 is 0.2, yet the clone still takes 1 and the original keeps 1.
        Assert.Equal(1, small.shadowClone(0.1f).eatNumReal);
        Assert.Equal(1, small.eatNumReal);
    }

    [Fact]
    public void BiggerStartAndRecoveryRewriteTheCounters()
    {
        RoleData data = new RoleData();
        data.biggerStart();
        Assert.Equal(50, data.eatNumReal);
        Assert.Equal(50, data.eatNumUnreal);
        // A loss of 20 is undone by recoveryData, which puts both counters back to 50.
        data.changeEatNum(false, -20);
        data.recoveryData();
        Assert.Equal(50, data.eatNumReal);
        Assert.Equal(50, data.eatNumUnreal);
    }

    [Fact]
    public void RankAwardTakesTheFirstPlaceThatFitsAndTheLastForTheRest()
    {
        // Each pair is place:award, and a place takes the first pair whose place is at least its
        // own: 2 takes 3:50 and 4 takes 10:10. Place 20 fits no pair and falls to the last award,
        // and an empty arena gives 0.
        ArenaData arena = new ArenaData { rankAward = "1:100,3:50,10:10" };
        Assert.Equal(100, arena.getRankAward(1));
        Assert.Equal(50, arena.getRankAward(2));
        Assert.Equal(10, arena.getRankAward(4));
        Assert.Equal(10, arena.getRankAward(20));
        Assert.Equal(0, new ArenaData().getRankAward(1));
        Assert.Equal(new[] { 3, 4, 5 }, new ArenaData { robot = "3,4,5" }.robotArray);
    }

    [Fact]
    public void ShopPricesAndAwardsParse()
    {
        // A price string of -1 or -2 reads back as that negative number, while "1:500" gives 500
        // and "7:3" gives award id 7 with count 3.
        Assert.Equal(-1, new ShopData { price = "-1" }.Price);
        Assert.Equal(-2, new ShopData { price = "-2" }.Price);
        ShopData data = new ShopData { price = "1:500", award = "7:3" };
        Assert.Equal(500, data.Price);
        Assert.Equal(7, data.awardId);
        Assert.Equal(3, data.awardNum);
        Assert.Equal(2.99f, new ShopData { price = "0:2.99" }.GemPrice);
        Assert.Equal(new[] { 1, 50, 80 }, new PackAgeData { award = "1:50:80" }.awardData);
    }

    [Fact]
    public void UserSkinsGemsAndUsedSkins()
    {
        // A key never saved yields a new user who owns skin 2 and uses it.
        User user = PlayerPrefsExtend.GetValue<User>("fresh-user");
        Assert.Equal(new[] { 2 }, user.UserSkinArray);
        Assert.Equal(2, user.UseSkin);
        // Adding an owned skin again leaves the list as it was.
        user.addSkin(5);
        user.addSkin(5);
        user.addSkin(2);
        Assert.Equal(new[] { 2, 5 }, user.UserSkinArray);

        // Only gains add to AccumulativeGem: 100 + 10 = 110, while Gem is 100 - 30 + 10 = 80.
        user.Gem += 100;
        user.Gem -= 30;
        user.Gem += 10;
        Assert.Equal(80, user.Gem);
        Assert.Equal(110, user.AccumulativeGem);

        // Repeats and skin 0 are not recorded, and kept ids are joined with '#', so two different
        // skins count.
        user.addUsedSkin(3);
        user.addUsedSkin(3);
        user.addUsedSkin(0);
        user.addUsedSkin(24);
        Assert.Equal("3#24", user.UsedSkins);
        Assert.Equal(2, user.UseDifSkinNum);
    }

    [Fact]
    public void PlayerPrefsExtendSavesThroughThePrefsFile()
    {
        User user = PlayerPrefsExtend.GetValue<User>("saved-user");
        user.name = "Ann";
        user._gem = 42;
        user.KillNum = -5;
        PlayerPrefsExtend.Save("saved-user", user);

        // The path is assigned again before reading, so the asserts below check what comes back
        // after the save.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        User loaded = PlayerPrefsExtend.GetValue<User>("saved-user");
        Assert.Equal("Ann", loaded.name);
        Assert.Equal(42, loaded.Gem);
        // A KillNum of -5 saved reads back as 0.
        Assert.Equal(0, loaded.KillNum);
        Assert.Contains("Ann", File.ReadAllText(PlayerPrefs.FilePath));
    }

    [Fact]
    public void TaskLevelsAreKeptPerType()
    {
        // Levels are stored per task type, and an unset type reads 0; type 3 appears as
        // TaskThreeLV in the saved "task" value.
        Task.Manage.setTaskLV(3, 2);
        Task.Manage.setTaskLV(10, 1);
        Assert.Equal(2, Task.Manage.getTaskLv(3));
        Assert.Equal(1, Task.Manage.getTaskLv(10));
        Assert.Equal(0, Task.Manage.getTaskLv(4));
        Assert.Equal(2, PlayerPrefsExtend.GetValue<Task>("task").TaskThreeLV);
    }

    [Fact]
    public void EveryTableLoadsWithIdsWithoutHoles()
    {
        DataManage.Manage.initForeverTable();
        // The attribute table holds 300 rows, one per growth step used by RoleData.
        Assert.Equal(300, DataManage.Manage.getTable<AttributeData>().table.Count);
        AssertNoHoles(DataManage.Manage.getTable<ItemData>());
        AssertNoHoles(DataManage.Manage.getTable<ShopData>());
        AssertNoHoles(DataManage.Manage.getTable<PackAgeData>());
        AssertNoHoles(DataManage.Manage.getTable<TaskData>());
        AssertNoHoles(DataManage.Manage.getTable<ArenaData>());
        AssertNoHoles(DataManage.Manage.getTable<RobotAttributeData>());
        AssertNoHoles(DataManage.Manage.getTable<RobotActionData>());
        AssertNoHoles(DataManage.Manage.getTable<RobotNameData>());
        AssertNoHoles(DataManage.Manage.getTable<AttributeData>());
        // Asking for an id that is not in a table gives null rather than throwing.
        Assert.Null(DataManage.Manage.getTable<ItemData>().getData(999));
    }

    static void AssertNoHoles<T>(DataTable<T> data) where T : Data
    {
        Assert.NotEmpty(data.table);
        // Id n must return a row whose id is n for every n up to Count, so a gap or a duplicate id
        // fails.
        for (int id = 1; id <= data.table.Count; id++)
        {
            Assert.Equal(id, data.getData(id).id);
        }
    }

    [Fact]
    public void TableDecimalsReadTheSameOnADeviceThatWritesCommas()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        // German formatting uses a comma as the decimal mark, so these values only come out right
        // if the table parsing ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // In a condition the commas separate the values, so index 1 is 0.8.
            Assert.Equal(0.8f, new RobotActionData { condition = "0,0.8,12" }.getCondition[1]);
            Assert.Equal(1.03f, new AttributeData { cubage = "1.03" }.getCubage);
            Assert.Equal(0.99f, new ShopData { price = "2:0.99" }.GemPrice);
        }
        finally
        {
            // The device culture is put back even when an assert fails, so later tests parse under
            // it again.
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void ARewardedVideoAskedForWithNoneReadyAnswersNoAtOnce()
    {
        // Two shows in one frame: the second finds no video ready, whatever the first found.
        IS_RewardedVideo video = new IS_RewardedVideo();
        List<string> heard = new List<string>();
        // No listener is attached yet, so whatever the first show reports goes unheard.
        video.ShowRewardedVideo();
        video.AdPlayResult += r => heard.Add("second " + r);
        video.ShowRewardedVideo();
        Assert.Equal(new[] { "second False" }, heard);
    }

    [Fact]
    public void EventsReachTheirListenersInOrderAndCanBeCleared()
    {
        // A key no part of the game uses, so clearing it touches no one else's listeners.
        EventKey unheard = (EventKey)9999;
        List<string> heard = new List<string>();
        EventManage.Manage.AddEventListener(unheard, o => heard.Add("a" + o));
        EventManage.Manage.AddEventListener(unheard, o => heard.Add("b" + o));
        EventManage.Manage.InvokeEvent(unheard, 1);
        // Invoking a key that has no listeners adds nothing and does not stop the test.
        EventManage.Manage.InvokeEvent((EventKey)9998);
        // Once both listeners are cleared, the invoke with 2 reaches no one, so only a1 and b1 are
        // heard, in the order they were added.
        EventManage.Manage.clearEventListener(unheard);
        EventManage.Manage.InvokeEvent(unheard, 2);
        Assert.Equal(new[] { "a1", "b1" }, heard);
    }
}
