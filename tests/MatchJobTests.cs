using System;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs 5 to 12: steering, eating, speed-up, splitting, the robots, bumps, eating a team-mate and
/// the board, through the player with fixed seeds. Seed 58's world is steered along a recorded path
/// (joystick drag point and seconds per step) from food to food, onto the team-mate Snappy (step 32)
/// and then into the rivals Wobble and Nova (bumps shown on screens 38 and 46); a change in the
/// random draws needs the path recorded again.
/// </summary>
public class MatchJobTests
{
    // The name each run types in a run before (so its own timeline is the same); no robot has it.
    const string Me = "Ann";

    static PlayerRun Named(string commands, int seed = 1) => PlayerRun.Start(commands, seed, PlayerRun.Start("type Hall/Name " + Me).Folder);

    const string Hunt = "193,240,1.5 192,241,1.4 226,246,1.5 140,294,1.2 176,245,0.9 140,304,1.1 172,247,1 238,253,1.1 "
        + "148,270,0.6 195,240,0.5 259,287,1.2 214,358,1.4 259,288,1.4 196,240,0.7 260,297,0.6 170,248,0.5 258,317,1.5 "
        + "256,321,0.1 201,360,0.4 172,353,0.9 144,277,0.6 205,360,1.5 215,358,1.1 143,280,1.5 146,326,1.5 151,335,1.5 "
        + "151,334,1.5 260,296,0.4 259,290,0.4 259,287,0.4 258,285,0.4 259,289,0.4 200,240,0.5";

    const string Ram = "256,280,0.5 250,267,0.5 245,261,0.5 243,258,0.5 238,254,0.5 192,241,0.5 146,327,0.5 149,332,0.5 "
        + "149,332,0.5 150,332,0.5 188,359,0.5 245,340,0.5 236,348,0.5";

    /// <summary>Arena 1, seed 58: a screen after every step of Hunt then Ram, then one more.</summary>
    static readonly Lazy<PlayerRun> Run58 = new Lazy<PlayerRun>(() =>
        Named("tap Hall/Arena1; wait 3; down Battle/JoyStick 200 300; " + Steer(Hunt + " " + Ram, "; show")
            + "; wait 0.2; show", 58));

    static string Steer(string path, string after = "")
    {
        return string.Join("; ", path.Split(' ').Select(s => s.Split(','))
            .Select(p => "drag Battle/JoyStick " + p[0] + " " + p[1] + "; wait " + p[2] + after));
    }

    static (string text, float x, float y, float scale)[] Balls(string screen, string name = Me)
    {
        return PlayerRun.Labels(screen).Where(l => l.text == name).ToArray();
    }

    static int Weight(string screen)
    {
        return int.Parse(PlayerRun.Text(screen, "Battle/Weight").Replace("WEIGHT: ", "").Replace("kg", ""));
    }

    static string[] Robots(string screen)
    {
        return PlayerRun.Labels(screen).Select(l => l.text)
            .Where(t => t != Me && !t.StartsWith("+") && !t.StartsWith("COMBO")).ToArray();
    }

    static int Score(string screen, string row)
    {
        return int.Parse(PlayerRun.Text(screen, "Battle/Board/" + row + "/score"));
    }

    [Fact]
    public void TheJoystickSteersTheBallAndASecondTouchStopsIt()
    {
        PlayerRun run = Named("tap Hall/Arena1; down Battle/JoyStick 200 300; drag Battle/JoyStick 260 300; "
            + "wait 1; show; wait 1; show; down Battle/JoyStick 200 300; wait 1; show; wait 1; show");
        var b = run.Screens.Skip(1).Select(s => Balls(s).Single()).ToArray();
        Assert.InRange(b[1].x - b[0].x, 4f, 6f);
        Assert.Equal(b[0].y, b[1].y);
        Assert.Equal(b[2].x, b[3].x);
    }

    [Fact]
    public void EatingFoodRaisesTheWeightAndTheSize()
    {
        string[] s = Run58.Value.Screens;
        Assert.Equal(10, Weight(s[1]));
        Assert.True(Weight(s[3]) > Weight(s[1]));
        Assert.True(Balls(s[3])[0].scale > Balls(s[1])[0].scale);
    }

    [Fact]
    public void SpeedUpDoublesTheSpeedUntilTheBarDrainsAndRefillsAfterRelease()
    {
        PlayerRun run = Named("tap Hall/Arena1; down Battle/JoyStick 200 300; drag Battle/JoyStick 140 300; "
            + "wait 2; show; wait 1; show; down Battle/SpeedUp 1100 200; wait 1; show; wait 1; show; wait 1; show; "
            + "up Battle/SpeedUp 1100 200; down Battle/JoyStick 200 300; wait 10; down Battle/JoyStick 200 300; "
            + "drag Battle/JoyStick 140 300; show; down Battle/SpeedUp 1100 200; wait 1; show");
        float[] x = run.Screens.Skip(1).Select(s => Balls(s).Single().x).ToArray();
        float normal = x[0] - x[1];
        Assert.InRange(normal, 5f, 5.8f);
        Assert.InRange((x[1] - x[2]) / normal, 1.9f, 2.2f);
        Assert.InRange((x[3] - x[4]) / normal, 0.9f, 1.1f);
        // Ten seconds of refill (0.3 a second, of 10) give 0.6 s of double speed.
        Assert.InRange((x[5] - x[6]) / normal, 1.3f, 1.9f);
    }

    [Fact]
    public void ASplitLaunchesASecondBallAlongTheArrowThatMergesBack()
    {
        PlayerRun run = Named("tap Hall/Arena1; wait 3; down Battle/JoyStick 200 300; " + Steer(Hunt)
            + "; show; down Battle/Split 1000 200; wait 0.3; up Battle/Split 1000 200; show; wait 0.5; show; "
            + "down Battle/JoyStick 200 300; wait 13; show", 58);
        string[] s = run.Screens;
        Assert.Single(Balls(s[1]));
        Assert.Equal(2, Balls(s[2]).Length);
        Assert.Equal(Weight(s[1]), Weight(s[2]));
        // The last steer pointed down: the new ball lands about 6 units below the other.
        var two = Balls(s[3]).OrderBy(b => b.y).ToArray();
        Assert.InRange(two[1].y - two[0].y, 4.5f, 7.5f);
        Assert.InRange(Math.Abs(two[1].x - two[0].x), 0f, 0.5f);
        var one = Balls(s[4]);
        Assert.Single(one);
        Assert.Equal(Weight(s[3]), Weight(s[4]));
        Assert.True(one[0].scale > Balls(s[1])[0].scale);
    }

    [Fact]
    public void AtTwentyEatenTheSplitDoesNothing()
    {
        string path = string.Join(" ", Hunt.Split(' ').Take(22));
        PlayerRun run = Named("tap Hall/Arena1; wait 3; down Battle/JoyStick 200 300; " + Steer(path)
            + "; down Battle/Split 1000 200; wait 0.3; up Battle/Split 1000 200; wait 0.5; show", 58);
        // 66kg is the weight of 20 eaten.
        Assert.Equal(66, Weight(run.LastScreen));
        Assert.Single(Balls(run.LastScreen));
    }

    [Fact]
    public void RobotsMoveEatSplitBumpDieAndComeBack()
    {
        PlayerRun run = Named("tap Hall/Arena3" + string.Concat(Enumerable.Repeat("; wait 1; show", 24)), 33);
        string[] s = run.Screens.Skip(1).ToArray();
        var first = PlayerRun.Labels(s[0]).Where(l => l.text != Me).ToArray();
        Assert.Equal(10, first.Length);
        Assert.NotEqual(first.Select(l => (l.x, l.y)), PlayerRun.Labels(s[1]).Where(l => l.text != Me).Select(l => (l.x, l.y)));
        // The biggest (a brute that hunts the player) closes in on the idle player.
        var me = Balls(s[0])[0];
        var brute = first.OrderBy(l => l.scale).Last();
        float Dist(int i) => PlayerRun.Labels(s[i]).Where(l => l.text == brute.text).Min(l => MathF.Abs(l.x - me.x) + MathF.Abs(l.y - me.y));
        Assert.True(Dist(12) < Dist(0) - 10);
        // Food makes most of them grow.
        var later = PlayerRun.Labels(s[9]);
        Assert.True(first.Count(l => later.Any(m => m.text == l.text && m.scale > l.scale + 0.05f)) >= 6);
        // Bumps between robots score while the idle player has none.
        Assert.Equal("SCORE: 0", PlayerRun.Text(s[9], "Battle/Score"));
        Assert.True(Score(s[9], "Row1") > 0);
        string[] names = Robots(s[0]).Distinct().ToArray();
        int Count(int i, string n) => Robots(s[i]).Count(r => r == n);
        float Size(int i, string n) => PlayerRun.Labels(s[i]).Where(l => l.text == n).Select(l => l.scale).DefaultIfEmpty().Max();
        // A split: a robot shows more balls than it started with.
        Assert.Contains(Enumerable.Range(0, s.Length), i => names.Any(n => Count(i, n) > Count(0, n)));
        // Eaten: one vanishes while another grows at once.
        Assert.Contains(Enumerable.Range(1, s.Length - 1), i => names.Any(n => Count(i, n) < Count(i - 1, n)
            && names.Any(m => m != n && Size(i, m) > Size(i - 1, m) + 0.15f)));
        // A dead robot comes back after at least the shortest reborn delay (3 s).
        Assert.Contains(names, n =>
        {
            int gone = Enumerable.Range(1, s.Length - 1).FirstOrDefault(i => Count(i, n) < Count(0, n));
            int back = gone == 0 ? 0 : Enumerable.Range(gone, s.Length - gone).FirstOrDefault(i => Count(i, n) == Count(0, n));
            return back - gone >= 3;
        });
    }

    [Fact]
    public void BumpingARivalCostsBothWeightScoresAndShowsTheCombo()
    {
        string[] s = Run58.Value.Screens;
        string before = s[37], after = s[38];
        Assert.True(Weight(after) < Weight(before));
        Assert.True(Balls(after, "Wobble")[0].scale < Balls(before, "Wobble")[0].scale);
        Assert.Equal("SCORE: 2", PlayerRun.Text(before, "Battle/Score"));
        Assert.Equal("SCORE: 4", PlayerRun.Text(after, "Battle/Score"));
        Assert.Equal("Wobble", PlayerRun.Text(after, "Battle/Board/Row1/name"));
        Assert.Equal(Score(before, "Row1") + 2, Score(after, "Row1"));
        Assert.Contains(PlayerRun.Labels(after), l => l.text == "+2");
        Assert.DoesNotContain(PlayerRun.Labels(after), l => l.text.StartsWith("COMBO"));
        // A second bump four seconds later: another +2 and the combo.
        Assert.Equal("SCORE: 6", PlayerRun.Text(s[46], "Battle/Score"));
        Assert.Contains(PlayerRun.Labels(s[46]), l => l.text == "COMBO x1");
        float y0 = PlayerRun.Labels(s[46]).Single(l => l.text == "+2").y;
        Assert.True(PlayerRun.Labels(s[47]).Single(l => l.text == "+2").y > y0);
    }

    [Fact]
    public void EatingASmallerTeamMateKillsItAndShowsTheBanner()
    {
        string[] s = Run58.Value.Screens;
        Assert.Contains("Snappy", Robots(s[31]));
        Assert.DoesNotContain("Snappy", Robots(s[32]));
        Assert.True(Weight(s[32]) > Weight(s[31]));
        Assert.Equal("KILL: 0", PlayerRun.Text(s[31], "Battle/Kill"));
        Assert.Equal("KILL: 1", PlayerRun.Text(s[32], "Battle/Kill"));
        Assert.Equal("Snappy", PlayerRun.Text(s[32], "Battle/KillRadio/PlayerKill/Name"));
        // Killed: an idle ball is bumped to death by a rival.
        string killed = Named("tap Hall/Arena1; wait 14; show", 17).LastScreen;
        Assert.Equal("Wobble", PlayerRun.Text(killed, "Battle/KillRadio/AiKill/Killer"));
        Assert.Equal(Me, PlayerRun.Text(killed, "Battle/KillRadio/AiKill/Dead"));
    }

    [Fact]
    public void TheBoardIsSortedByScoreAndShowsThePlayersPlace()
    {
        string[] s = Run58.Value.Screens;
        foreach (string screen in s.Skip(5))
        {
            int[] scores = Enumerable.Range(1, 5).Select(i => Score(screen, "Row" + i)).ToArray();
            Assert.Equal(scores.OrderByDescending(x => x), scores);
        }
        // Seventh after the kill: five rows at least as high, the player's row below them.
        Assert.Equal(Me, PlayerRun.Text(s[32], "Battle/Board/Player/name"));
        Assert.Equal(2, Score(s[32], "Player"));
        Assert.Equal("7", PlayerRun.Text(s[32], "Battle/Board/Player/rankingText"));
        Assert.True(Score(s[32], "Row5") >= 2);
        // Second after the bump: its own row, and a medal instead of the number.
        Assert.Equal(Me, PlayerRun.Text(s[38], "Battle/Board/Row2/name"));
        Assert.Null(PlayerRun.Text(s[38], "Battle/Board/Player/rankingText"));
    }
}
