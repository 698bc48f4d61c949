/*
 * Checks what happens from a match's end on, in two ways. Player runs go through Named, which
 * first types the player's name in a run of its own and reuses that folder, so runs with one seed
 * keep one timeline; Timed caches one long Arena2 run per seed for several tests to share. The
 * in-process tests instead copy the round ball template, place each copy far from the others, tick
 * the player loop at 30 frames a second and read state no screen shows. Each in-process test turns
 * its objects off before its asserts, so a failure leaves nothing active for the next test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>
/// Jobs 13-17 and 26-30, from a match's end on. Seed 49 in Arena1 loses its ball at about 16 s;
/// the revive panel shows from 18 s to 28 s.
/// </summary>
public class MatchEndJobTests
{
    // The name each run types in a run before (so its own timeline is the same); no robot has it.
    const string Ball = "Ann";
    /// <summary>
    /// Ball lost at about 16 s, so after 19 s the revive panel, up from 18 s, is on screen.
    /// </summary>
    const string Die = "wait 19";
    /// <summary>
    /// Closing the revive panel at once ends the match and opens the results.
    /// </summary>
    const string Closed = Die + "; tap Battle/RiseAgainUI/Close";

    // Arena2, then "Big" steered round a square for 170 s, then still (seed 26 lives to zero,
    // seed 295 is eaten at 5 s), then Home and Arena2 again.
    static readonly Dictionary<int, PlayerRun> timed = new Dictionary<int, PlayerRun>();

    /// <summary>
    /// Cached per seed, so tests asking for one seed share one run.
    /// </summary>
    static PlayerRun Timed(int seed)
    {
        if (!timed.ContainsKey(seed))
        {
            // Four joystick points round the center 200 300, one 60 units to each side, taken in
            // turn to steer in a square.
            string[] dirs = { "260 300", "200 360", "140 300", "200 240" };
            // 34 steps of 5 s each make the 170 s of steering.
            string steer = string.Concat(Enumerable.Range(0, 34).Select(i => "drag Battle/JoyStick " + dirs[i % 4] + "; wait 5; "));
            // After the steering, 15 screens taken a second apart cover the countdown's end; a
            // last screen follows Home and a new Arena2.
            timed[seed] = Named("tap Hall/Arena2; wait 40; tap Battle/RankingUI/Big; down Battle/JoyStick 200 300; " + steer
                + "down Battle/JoyStick 200 300; " + string.Concat(Enumerable.Repeat("wait 1; show; ", 15))
                + "tap Battle/RankingUI/Home; tap Hall/Arena2; wait 1; show", seed);
        }
        return timed[seed];
    }

    /// <summary>
    /// The name-typing run is started afresh on each call, and its folder is passed on so the
    /// commands find the named player.
    /// </summary>
    static PlayerRun Named(string commands, int seed) => Start(commands, seed, Start("type Hall/Name " + Ball).Folder);

    static PlayerRun Arena1(string then) => Named("tap Hall/Arena1; " + then, 49);
    /// <summary>
    /// Drops labels starting with "+" or "COMBO", leaving the roles' names.
    /// </summary>
    static string[] Roles(string screen) => Labels(screen).Select(l => l.text).Where(t => !t.StartsWith("+") && !t.StartsWith("COMBO")).ToArray();

    /// <summary>
    /// Multiline lets ^ match at each prefs line; the sign is allowed, so "user._gem\tint\t35"
    /// gives 35.
    /// </summary>
    static int Pref(PlayerRun run, string key) => int.Parse(Regex.Match(run.Prefs, "^" + key + "\tint\t(-?\\d+)", RegexOptions.Multiline).Groups[1].Value);

    /// <summary>
    /// Substring(7) drops "SCORE: ", so "SCORE: 12" gives 12.
    /// </summary>
    static int Score(string screen) => int.Parse(Text(screen, "Battle/Score").Substring(7));

    [Fact]
    public void DeathOffersARevivePanelThatAVideoAnswersOrTenSecondsClose()
    {
        // Screens 1, 2 and 3 are at 19 s, 27 s and 29 s: the panel is still up at 27 s, and by 29
        // s it has closed and the results show the hit count.
        PlayerRun run = Arena1(Die + "; show; wait 8; show; wait 2; show");
        // The killer's name, in red markup, must be a role on that screen.
        Match killer = Regex.Match(Text(run.Screens[1], "Battle/RiseAgainUI/Text"), "^You are killed by <color=#FF0000FF>(.+)</color> !$");
        Assert.Contains(killer.Groups[1].Value, Roles(run.Screens[1]));
        Assert.NotNull(Text(run.Screens[2], "Battle/RiseAgainUI/Text"));
        Assert.DoesNotContain("RiseAgainUI", run.LastScreen);
        Assert.Contains("AccountUI/Hit", run.LastScreen);

        // Tapping Again revives: no panel, no results, and the player's ball is back.
        PlayerRun again = Arena1(Die + "; tap Battle/RiseAgainUI/Again; wait 1; show");
        Assert.DoesNotContain("RiseAgainUI/Text", again.LastScreen);
        Assert.DoesNotContain("AccountUI", again.LastScreen);
        Assert.Contains(Ball, Roles(again.LastScreen));
        Assert.Contains("ReviveScreen/click/ReviveClickvideowatch", again.Analytics);
    }

    [Fact]
    public void ATimedArenaEndsAtZeroAndOffersNoReviveInItsLastTenSeconds()
    {
        foreach ((int seed, string end) in new[] { (26, "0 : 0"), (295, "0 : 5") })
        {
            // The 15 screens taken a second apart at the countdown's end.
            string[] tail = Timed(seed).Screens.Skip(1).Take(15).ToArray();
            Assert.Contains(Ball, Roles(tail[0]));
            // On the first screen with the ranking panel the timer shows where the match stopped:
            // 0 : 0 for seed 26, which lives on, and 0 : 5 for seed 295, eaten then.
            Assert.Equal(end, Text(tail.First(s => s.Contains("Battle/RankingUI/Me/name")), "Battle/Timer/Text"));
            // No revive panel in these last seconds, even at seed 295's death.
            Assert.DoesNotContain(tail, s => s.Contains("Battle/RiseAgainUI/"));
        }
        // Seed 295's death found its revive unused (the other line is the first match's).
        Assert.Equal(2, Regex.Matches(Timed(295).Analytics, "ReviveScreen/ScreenReviveloaded/True").Count);

        // Seed 50's timed match ends through the revive panel; the endless match after it runs on.
        PlayerRun endless = Named("tap Hall/Arena2; wait 40; tap Battle/RiseAgainUI/Close; tap Battle/RankingUI/Home; tap Hall/Arena1; wait 166; show", 50);
        // 40 s into Arena2 the revive panel is closed, the timed match ends, and the endless match
        // that follows still shows SCORE: 0 with no results after 166 s.
        Assert.Equal("SCORE: 0", Text(endless.LastScreen, "Battle/Score"));
        Assert.DoesNotContain("Battle/AccountUI/", endless.LastScreen);
        Assert.DoesNotContain("EndlessLevelTime", endless.Analytics);
    }

    [Fact]
    public void MatchEndPaysGemsSavesRecordsAndOpensTheResultsOrRankingPanel()
    {
        // Closes the revive panel, takes the results screen, then goes Home and opens the
        // leaderboard.
        PlayerRun run = Arena1(Closed + "; show; tap Battle/AccountUI/Home; tap Hall/Rank");
        int score = Score(run.Screens[1]);
        // The award equals the score, and the hit count shown is the one saved.
        Assert.Equal("+" + score, Text(run.Screens[1], "Battle/AccountUI/Award"));
        Assert.Equal("+" + Pref(run, "user.HitNum"), Text(run.Screens[1], "Battle/AccountUI/Hit"));
        // The named player starts with no gems saved, so the gems after the match equal the score.
        Assert.Equal(score, Pref(run, "user._gem"));
        Assert.Equal(score, Pref(run, "user.GameMaxScore"));
        Assert.Contains("Leaderboard leaderboard_best_score: " + score, run.Output);
        // This match ends at about 19 s, short of the 30 s after which the interstitial shows.
        Assert.DoesNotContain("InterludeAdLoaded", run.Analytics);

        // Seed 27, Arena2: place 7 earns 10 of "1:100,3:50,10:10"; over 30 s, the interstitial shows.
        PlayerRun ranked = Named("tap Hall/Arena2; wait 45; show", 27);
        string screen = ranked.LastScreen;
        Assert.Equal(Ball, Text(screen, "Battle/RankingUI/Me/name"));
        Assert.Equal("7", Text(screen, "Battle/RankingUI/Me/rankText"));
        Assert.Equal("✖10", Text(screen, "Battle/RankingUI/Me/Award/Text"));
        // The gems are the score plus the 10 for place 7.
        Assert.Equal(Score(screen) + 10, Pref(ranked, "user._gem"));
        Assert.Contains("ReviveScreen/InterludeAdLoaded/True", ranked.Analytics);
    }

    [Fact]
    public void AfterTheMatchHomeRestartBiggerAndGiftDoWhatTheySay()
    {
        // Seed 49 with the revive left to time out offers the gift video.
        PlayerRun gift = Arena1("wait 30; show; tap Battle/AccountUI/Gift; tap Battle/AccountUI/Home; show");
        // The gift adds 50 to 80 gems on top of the score paid at the match's end.
        Assert.InRange(Pref(gift, "user._gem") - Score(gift.Screens[1]), 50, 80);
        Assert.Equal(Pref(gift, "user._gem").ToString(), Text(gift.LastScreen, "Hall/Gem"));

        PlayerRun restart = Arena1(Closed + "; tap Battle/AccountUI/Restart; wait 1; show");
        Assert.Equal("SCORE: 0", Text(restart.LastScreen, "Battle/Score"));
        Assert.DoesNotContain("AccountUI", restart.LastScreen);
        // Restart fills the arena again: the player's ball and six robots.
        Assert.Equal(7, Roles(restart.LastScreen).Length);

        PlayerRun bigger = Arena1(Closed + "; tap Battle/AccountUI/Bigger; wait 1; show");
        // Bigger starts the ball with the weight of attribute row 51.
        Assert.Equal("WEIGHT: " + DataManage.Manage.getTable<AttributeData>().getData(51).weight, Text(bigger.LastScreen, "Battle/Weight"));
        Assert.Contains("SettlementScreen/click/BiggerRestartvideowatch", bigger.Analytics);
    }

    [Fact]
    public void TheFirstMatchEndGivesPackageOnesSkinWhichCloseWearsIntoTheArena()
    {
        PlayerRun run = Arena1(Closed + "; tap Battle/GiftUI/Get; show; tap GetAward/Close; wait 1; show");
        // The first award of package 1 is the skin checked below.
        int skin = DataManage.Manage.getTable<PackAgeData>().getData(1).awardData[0];
        Assert.Equal(DataManage.Manage.getTable<ItemData>().getData(skin).name, Text(run.Screens[1], "GetAward/Name"));
        // The award panel offers "use"; closing it goes back into a new arena at score 0, wearing
        // the skin.
        Assert.Equal("use", Text(run.Screens[1], "GetAward/Text"));
        Assert.DoesNotContain("GetAward", run.LastScreen);
        Assert.Equal("SCORE: 0", Text(run.LastScreen, "Battle/Score"));
        Assert.Equal(skin, Pref(run, "user._useSkin"));
        Assert.Contains("user.skins\tstring\t2+" + skin, run.Prefs);
    }

    [Fact]
    public void TheResultsPanelShowsTheBundledAdSinceNoneIsServed()
    {
        // Start is used without Named, so no name is typed; after 1 s the results panel with its
        // ad area isn't shown yet.
        PlayerRun run = Start("tap Hall/Arena1; wait 1; show; wait 18; tap Battle/RiseAgainUI/Close; show", 49);
        Assert.DoesNotContain("Battle/AccountUI/Bg/Advertising", run.Screens[1]);
        Assert.NotEmpty(Text(run.LastScreen, "Battle/AccountUI/Bg/Advertising/Title"));
        Assert.Equal("Install Now", Text(run.LastScreen, "Battle/AccountUI/Bg/Advertising/Action/Text"));
        // Once when the panel first wakes at loading, once for the results.
        Assert.Equal(2, Regex.Matches(run.Analytics, "SettlementScreen/SettlementInterludeAdShow/False").Count);
    }

    [Fact]
    public void ANewMatchAfterTheHallHoldsNoneOfTheLastMatchsRobotsOrBall()
    {
        // A match after Home, Arena1 again: six robots and one ball named Ball, with nothing
        // carried over.
        PlayerRun run = Arena1(Closed + "; tap Battle/AccountUI/Home; tap Hall/Arena1; wait 1; show");
        Assert.Equal(6, Roles(run.LastScreen).Count(t => t != Ball));
        Assert.Single(Roles(run.LastScreen), Ball);
        // After a ball alive at the countdown's end, with Arena2's eight robots.
        string next = Timed(26).LastScreen;
        Assert.Equal("2 : 59", Text(next, "Battle/Timer/Text"));
        Assert.Equal(8, Roles(next).Count(t => t != Ball));
        Assert.Single(Roles(next), Ball);
        // After a "Big" ball that split 4 s before the countdown's end.
        PlayerRun split = Named("tap Hall/Arena2; wait 40; tap Battle/RankingUI/Big; wait 175; down Battle/Split 1000 200; wait 0.3; "
            + "up Battle/Split 1000 200; wait 1; show; wait 10; tap Battle/RankingUI/Home; tap Hall/Arena1; wait 1; show", 76);
        // The split leaves two balls with the player's name.
        Assert.Equal(2, Roles(split.Screens[1]).Count(t => t == Ball));
        Assert.Single(Roles(split.LastScreen), Ball);
    }

    // ---- in-process: what no screen shows ----

    // The player's round ball template, as the scene builder makes it.
    static readonly GameObject roundBall = SceneBuilder.BuildRole("RoundRole", RoleTypeTag.roundRole, true);

    // A copy of the template, as RoleManage makes one, placed and set going.
    static RoundRole PlaceBall(float x, float y)
    {
        // Made only if no test has made one, so later tests reuse it.
        if (GameManage.Instance == null)
        {
            new GameObject("GameManage").AddComponent<GameManage>();
        }
        GameManage.Instance.GameStop = false;
        // The copy is placed before initRole, then set to Normalcy.
        RoundRole role = Object.Instantiate(roundBall).GetComponent<RoundRole>();
        role.transform.position = new Vector3(x, y, 0f);
        role.initRole(RoleType.roundRole, 2, 0, new RoleData());
        role.CurrentRoleState = RoleState.Normalcy;
        return role;
    }

    // Model/Mesh's filter: the template's holds the shared mesh, a live ball's its own copy.
    static MeshFilter MeshOf(GameObject ball) => ball.transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>();

    /// <summary>
    /// Pairs each vertex of the live mesh with the template's and takes the largest distance; any
    /// over 0.001 counts as a dent.
    /// </summary>
    static bool Dented(Role role) => MeshOf(role.gameObject).mesh.vertices.Zip(MeshOf(roundBall).sharedMesh.vertices, Vector3.Distance).Max() > 0.001f;

    static void Tick(int frames)
    {
        while (frames-- > 0)
        {
            // A 30-frames-a-second step of the simulated clock; Time advances only through these
            // ticks.
            PlayerLoop.Tick(1f / 30f);
        }
    }

    [Fact]
    public void TeamMatesPressingTogetherAndAMousePokeDentTheMesh()
    {
        // a and b lie 0.6 apart, close enough to press; alone lies 1000 away.
        RoundRole a = PlaceBall(1000f, 1000f), b = PlaceBall(1000.6f, 1000f), alone = PlaceBall(2000f, 1000f);
        GameObject cameraGo = new GameObject("Main Camera");
        cameraGo.tag = "MainCamera";
        // The camera sits over alone, so the screen's center points at it.
        cameraGo.transform.position = new Vector3(2000f, 1000f, -10f);
        cameraGo.AddComponent<Camera>();
        Tick(3);
        // Read before the mouse input is added, so only the pressing can have dented a and b.
        bool[] pressed = { Dented(a), Dented(b), Dented(alone) };
        cameraGo.AddComponent<MeshDeformerInput>();
        // The center of the stub's 1280 x 720 screen, 640 x 360, which is over alone.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Input.SetMouseButton(0, true);
        Tick(3);
        Input.SetMouseButton(0, false);
        bool poked = Dented(alone);
        foreach (GameObject go in new[] { a.gameObject, b.gameObject, alone.gameObject, cameraGo })
        {
            go.SetActive(false);
        }
        Assert.Equal(new[] { true, true, false }, pressed);
        Assert.True(poked);
    }

    [Fact]
    public void ATeamMateEatenAddsItsDiscountedAmountAndARebornBallShowsOneTrail()
    {
        // An eater of mass 30 (below 40) gains all of the 3 that the team-mate had eaten.
        RoundRole eater = PlaceBall(4000f, 1000f), prey = PlaceBall(4000f, 1000f);
        // 20 + 3 eaten; the eater grows to 23 once it has eaten the prey.
        eater.roleData.changeEatNum(false, 20);
        prey.roleData.changeEatNum(false, 3);
        // Not under AI, so the prey doesn't move away.
        prey.IsAiControl = false;
        Tick(15);
        // Stops the prey's pending invokes before the asserts.
        prey.CancelInvoke();
        eater.gameObject.SetActive(false);
        Assert.False(prey.gameObject.activeSelf);
        Assert.Equal(23f, eater.roleData.eatNumReal, 3);

        // Born again with its trail, as a robot's revive does: the shown trail is kept.
        GameObject trail = new GameObject("tuowei_2001");
        trail.AddComponent<ParticleSystem>();
        // Registers the trail prefab at this path, where the Resources stub finds it on Load.
        Resources.Add("Role/TuoWei/tuowei_2001", trail);
        RoundRole ball = PlaceBall(5000f, 1000f);
        ball.initRole(RoleType.roundRole, 2, 22, new RoleData());
        // The second initRole passes the ball's own roleData, as a robot's revive does; only one
        // trail child may stay active.
        ball.initRole(RoleType.roundRole, 2, 22, ball.roleData);
        Transform trails = ball.transform.Find("TuoWei");
        ball.gameObject.SetActive(false);
        Assert.Single(Enumerable.Range(0, trails.childCount), i => trails.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void ColliderEventPassesTriggerEnterAndStayOn()
    {
        GameObject sensor = new GameObject("Sensor"), body = new GameObject("Body");
        sensor.transform.position = new Vector3(3000f, 1000f, 0f);
        sensor.AddComponent<SphereCollider>().isTrigger = true;
        ColliderEvent events = sensor.AddComponent<ColliderEvent>();
        // The two events are made here, then listeners record each message with the collider's
        // name.
        events.onColliderTriggerEnter = new OnColliderTriggerEnter();
        events.onColliderTriggerStay = new OnColliderTriggerStay();
        List<string> heard = new List<string>();
        events.onColliderTriggerEnter.AddListener(c => heard.Add("enter " + c.name));
        events.onColliderTriggerStay.AddListener(c => heard.Add("stay " + c.name));
        body.transform.position = new Vector3(3000.5f, 1000f, 0f);
        // The Rigidbody lets the body's collider raise the sensor's trigger messages.
        body.AddComponent<Rigidbody>();
        body.AddComponent<SphereCollider>();
        Tick(3);
        // Moved 100 away, so the two ticks after it can add at most one more stay.
        body.transform.position = new Vector3(3100f, 1000f, 0f);
        Tick(2);
        sensor.SetActive(false);
        body.SetActive(false);
        Assert.Equal("enter Body", heard[0]);
        Assert.Single(heard, "enter Body");
        // Enter comes first and only once; 2 or 3 stays, since moving out can fall on the first
        // later tick.
        Assert.InRange(heard.Count(h => h == "stay Body"), 2, 3);
    }

    [Fact]
    public void TheCameraJumpsToANewMainBallFollowsItAndZoomsOutAsItGrows()
    {
        // The map size is set for this test and put back before the asserts.
        Vector2 map = MapManage.MAP_SIZE;
        MapManage.MAP_SIZE = new Vector2(120f, 80f);
        GameObject cameraGo = new GameObject("Camera");
        // Inactive while CameraManage is added and its camera field is filled in, so the field is
        // set before the object goes active.
        cameraGo.SetActive(false);
        Camera camera = cameraGo.AddComponent<Camera>();
        camera.orthographicSize = 5.4f;
        SceneBuilder.Set(cameraGo.AddComponent<CameraManage>(), "gameMainCamera", camera);
        cameraGo.SetActive(true);
        RoundRole ball = PlaceBall(20f, 10f);
        ball.IsAiControl = false;
        // Announcing a new player ball makes the camera jump to it.
        EventManage.Manage.InvokeEvent(EventKey.PlayRoleChange, ball);
        Vector3 jump = cameraGo.transform.position;
        Tick(10);
        // 4 units to the right; after one tick the camera has moved only part of the way, between
        // 20.1 and 23.
        ball.transform.position = new Vector3(24f, 10f, 0f);
        Tick(1);
        float step = cameraGo.transform.position.x;
        // 90 ticks, 3 s, bring the camera within 0.1 of 24.
        Tick(90);
        float near = cameraGo.transform.position.x;
        // Eating 100 grows the ball; the view widens from 5.4, to no more than 5.4 + 100 × 0.02 =
        // 7.4.
        ball.roleData.changeEatNum(false, 100);
        Tick(30);
        MapManage.MAP_SIZE = map;
        cameraGo.SetActive(false);
        ball.gameObject.SetActive(false);
        Assert.Equal(new Vector3(20f, 10f, 0f), jump);
        Assert.InRange(step, 20.1f, 23f);
        Assert.InRange(near, 23.9f, 24f);
        Assert.InRange(camera.orthographicSize, 5.5f, 5.4f + 100 * 0.02f);
    }
}
