/*
 * Drives the game with PlayerRun command scripts and checks the screens, output, analytics and
 * stored prefs each run records. Passing an earlier run's Folder starts a second run on the same
 * saved data, which is how the tests check that settings survive a restart.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Jobs 1 to 4: the start, the name, the sound setting and entering an arena, through the player.
/// </summary>
public class StartJobTests
{
    [Fact]
    public void StartShowsTheHallWithNoGems()
    {
        PlayerRun run = PlayerRun.Start("show");
        // Screens[0] holds the hall as first shown, before any tap in the script.
        Assert.Equal("0", PlayerRun.Text(run.Screens[0], "Hall/Gem"));
        Assert.Contains("Hall/Arena1 [button]", run.Screens[0]);
        Assert.DoesNotContain("Loading", run.Output);
    }

    [Fact]
    public void NameIsKeptAfterARestartAndLabelsTheBall()
    {
        PlayerRun first = PlayerRun.Start("type Hall/Name Ann");
        // Reusing first.Folder means the name typed in the first run must come back from saved
        // data.
        PlayerRun second = PlayerRun.Start("tap Hall/Arena1; wait 1; show", folder: first.Folder);
        Assert.Equal("Ann", PlayerRun.Text(second.Screens[0], "Hall/Name"));
        Assert.Contains(PlayerRun.Labels(second.LastScreen), l => l.text == "Ann");
        Assert.Contains("HomeScreenButton/click/editName", second.Analytics);
        // With no name set, the ball takes the game's default name: the one label that differs.
        string[] named = PlayerRun.Labels(second.LastScreen).Select(l => l.text).ToArray();
        // A fresh run with no folder has no name set, so its labels are the default ones.
        string[] plain = PlayerRun.Labels(PlayerRun.Start("tap Hall/Arena1; wait 1; show").LastScreen).Select(l => l.text).ToArray();
        Assert.Equal(named.Length, plain.Length);
        // Except keeps labels only the default run has, and Single demands exactly one, which must
        // not be blank.
        Assert.NotEmpty(Assert.Single(plain.Except(named)).Trim());
    }

    [Fact]
    public void SoundOffIsKeptAfterARestartAndCanBeTurnedOn()
    {
        PlayerRun first = PlayerRun.Start("tap Hall/SoundOn; show");
        Assert.Contains("Hall/SoundOff [button]", first.LastScreen);
        Assert.DoesNotContain("Hall/SoundOn [button]", first.LastScreen);
        PlayerRun second = PlayerRun.Start("tap Hall/SoundOff; show", folder: first.Folder);
        Assert.Contains("Hall/SoundOff [button]", second.Screens[0]);
        Assert.Contains("Hall/SoundOn [button]", second.LastScreen);
        // Prefs lines are key, type and value split by tabs; turning sound back on stores 1.
        Assert.Contains("ppSoundPlayState\tint\t1", second.Prefs);
    }

    [Fact]
    public void EnteringAnArenaShowsTheHudTheBallsAndTheCountdown()
    {
        PlayerRun run = PlayerRun.Start("tap Hall/Arena1; wait 2; show");
        string screen = run.LastScreen;
        Assert.Null(PlayerRun.Text(screen, "Hall/Gem"));
        Assert.Equal("SCORE: 0", PlayerRun.Text(screen, "Battle/Score"));
        Assert.Equal("KILL: 0", PlayerRun.Text(screen, "Battle/Kill"));
        Assert.StartsWith("WEIGHT: ", PlayerRun.Text(screen, "Battle/Weight"));
        // Arena1 shows no timer, unlike Arena2 below.
        Assert.Null(PlayerRun.Text(screen, "Battle/Timer/Text"));
        // The player's ball and the arena's six robots.
        Assert.Equal(7, PlayerRun.Labels(screen).Count(l => !l.text.StartsWith("+") && !l.text.StartsWith("COMBO")));

        PlayerRun timed = PlayerRun.Start("tap Hall/Arena2; wait 3; show");
        Assert.Equal("2 : 56", PlayerRun.Text(timed.LastScreen, "Battle/Timer/Text"));
    }
}
