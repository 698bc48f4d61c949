/*
 * Game-flow singleton that connects the map, role, food, AI and combo managers to a state machine
 * and to global events. init is called once after loading. It registers the event handlers, loads
 * the data tables, checks the login day and sets StartGame, which runs initGame and ends in
 * InHall. Entering an arena builds the map, the AI, a fresh player role and the food, then sets
 * InGame. Player death pauses the game; a revive picks a spawn away from the AI and resumes.
 * GameOver pauses, awards gems and saves statistics. The CurrentGameState setter carries each
 * state's side effects on GameStop, the AI switch and background music.
 */
using UnityEngine;
using System;

public class GameManage : SingleClass<GameManage>
{
    #region 属性
    [SerializeField, Tooltip("角色管理器")] public RoleManage roleManage;
    [SerializeField, Tooltip("地图管理器")] MapManage mapManage;
    [SerializeField, Tooltip("食物管理器")] FoodManage foodManage;
    [SerializeField, Tooltip("AI管理器")] AIManage aiManage;
    [SerializeField, Tooltip("连击管理器")] Combo combo;

    /// <summary>
    /// Root of the arena objects: hidden when returning to the hall and shown when an arena is
    /// entered.
    /// </summary>
    [Space(20), SerializeField, Tooltip("游戏赛场最上层")] GameObject allObj;

    GameState _currentGameState;
    /// <summary>
    /// 当前游戏状态
    /// </summary>
    public GameState CurrentGameState
    {
        get { return _currentGameState; }
        set
        {
            // Set first, so a state that a branch sets in turn (StartGame's hall) is the one kept.
            _currentGameState = value;
            switch (value)
            {
                case GameState.InHall:
                    SoundManager.Manage.playBGMById((int)SoundClip.GameStart);
                    break;
                case GameState.StartGame:
                    initGame(null);
                    break;
                case GameState.InGame:
                    // Resuming clears the pause flag and lets the AI run again; PausesGame
                    // reverses both.
                    GameStop = false;
                    aiManage.RunAI = true;

                    SoundManager.Manage.playBGMById((int)SoundClip.GameScene);
                    break;
                case GameState.PausesGame:
                    GameStop = true;
                    aiManage.RunAI = false;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 游戏暂停标识位
    /// </summary>
    [HideInInspector]
    public bool GameStop;
    Role _mainRole;

    [HideInInspector]
    public int MainRoleRank;   //玩家排名
    [HideInInspector] public bool IsBigger;
    [HideInInspector] public float StartGameTime; //领取比赛开始的时间
    [HideInInspector] public int UnShowInter; //记录未显示插屏次数

    [HideInInspector] public int ArenaId = 1;
    [HideInInspector] public bool isGetAwardForGift;

    #endregion
    /// <summary>
    /// The getter re-reads the ad controller on every access and overwrites the backing field, so a
    /// value stored through the setter lasts only until the next read.
    /// </summary>
    public bool IsRewardVideoAdLoaded
    {
        get
        {
            _isRewardVideoAdLoaded = ZALNERIO.AdCtrl.Instance.IsRewardVideoAdLoaded;
            return _isRewardVideoAdLoaded;
        }
        set
        {
            _isRewardVideoAdLoaded = value;
        }
    }
    private bool _isRewardVideoAdLoaded;
    public void init()
    {
        // Turns off all output through Unity's default logger for the rest of the run.
        Debug.unityLogger.logEnabled = false;
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRoleRiseAgain, playRiseAgain);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRoleChange, setMainRole);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRoleDie, gameStop);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameReturnHall, initGame);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameOver, gameOver);
        ZALNERIO.AdCtrl.Instance.OnRewardVideoAdStatusChange += onRewardVideoAdStatusChange;
        DataManage.Manage.initForeverTable();
        combo.init();
        User.Manage.checkLoginDay();
        // StartGame runs initGame, which sets InHall, so the hall is the state left once init
        // returns.
        CurrentGameState = GameState.StartGame;
    }

    /// <summary>
    /// 返回大厅
    /// </summary>
    private void initGame(object obj)
    {
        // The arena stays hidden while the hall UI, re-shown by HallInit, is on screen.
        allObj.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.HallInit, null);
        CurrentGameState = GameState.InHall;
    }

    private void setMainRole(object obj)
    {
        // The PlayRoleChange payload must be a Role, or this cast throws.
        _mainRole = (Role)obj;
    }

    public Role MainRole
    {
        get
        {
            return _mainRole;
        }
    }

    public Vector3 MainRolePos
    {
        // Throws NullReferenceException before the first role has been set.
        get { return _mainRole.transform.position; }
    }

    private void ArenaInit(object obj)
    {
        // The payload is the arena id sent by HallUIManage.arenaBtnCallBack.
        ArenaId = (int)obj;
        ArenaData data = DataManage.Manage.getTable<ArenaData>().getData(ArenaId);

        isGetAwardForGift = false;

        // The resource string is parsed as a 1-based map id; MapManage.init subtracts 1 before
        // indexing its textures.
        mapManage.init(int.Parse(data.resource));

        allObj.SetActive(true);

        aiManage.initAI(data.robotArray);

        // The previous player role is handed to the AI, stripped of children and returned to the
        // pool before a new one is created.
        if (_mainRole != null)
        {
            _mainRole.IsAiControl = true;
            _mainRole.clearChildren();
            roleManage.doRoleDie(_mainRole);
        }

        //随机获得
        RoleType type = (RoleType)UnityEngine.Random.Range(1, 3);
        Role role = roleManage.createObjectOnRandomPosition((int)type);
        // Replaces the random map-wide position with one in the central 40% of the map.
        role.transform.position = mapManage.clampMainRolePosInMap();
        role.IsAiControl = false;
        RoleData roleData = new RoleData();
        roleData.name = string.IsNullOrEmpty(User.Manage.Name) ? "Balls VS Squares" : User.Manage.Name;

        // One-shot flag: it is consumed here, so only the next arena entry starts bigger.
        if (IsBigger)
        {
            IsBigger = false;
            roleData.biggerStart();
        }
        role.initRole(type, User.Manage.UseSkin, User.Manage.UseTailing, roleData);

        // setMainRole handles this event, so from here on _mainRole is the new role; the call on
        // it below depends on that.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleChange, role);

        foodManage.startCreateFood();

        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.BattleInit, data);

        _mainRole.eatNumUnrealCount();

        switch (data.id)
        {
            case 1:
                GA_Ctrl.click_Mode_Endless();
                break;
            case 2:
                GA_Ctrl.click_Mode_biochemistrylevel();
                break;
            case 3:
                GA_Ctrl.click_Mode_HighLevel();
                break;
        }

        // Real time is unaffected by Time.timeScale; gameOver subtracts this to get the match
        // length.
        StartGameTime = Time.realtimeSinceStartup;
        CurrentGameState = GameState.InGame;
    }

    private void playRiseAgain(object obj)
    {
        bool needPick = true;  //是否需要重新选取复活位置
        Vector3 targetPos = Vector3.zero;
        // Draws until no AI role is within 10 units; with an empty AI list the first draw is
        // accepted, since isSafe starts true.
        while (needPick)  //随机选取离AI角色足够远的位置
        {
            targetPos = MapManage.getRandomPositionInMap();
            bool isSafe = true;  //与AI角色的距离状态 true 距离够大
            for (int i = 0; i < aiManage.AiRoleList.Count; i++)
            {
                if (Vector3.Distance(targetPos, aiManage.AiRoleList[i].transform.position) < 10)
                {
                    isSafe = false;   //离AI角色太近
                    break;
                }
                else
                {
                    isSafe = true;
                }
            }
            if (isSafe)
            {
                needPick = false;  //位置安全，不再重新选取
            }
        }
        _mainRole.riseAgain(targetPos);
        // Reviving resumes play, which re-enables the AI and the game music.
        CurrentGameState = GameState.InGame;
    }

    private void gameStop(object obj)
    {
        CurrentGameState = GameState.PausesGame;
    }

    private void gameOver(object obj)
    {
        // Pauses first so the AI stops before scores are read and rewards are paid.
        gameStop(null);
        aiManage.endOfRebirth();
        ArenaData arena = DataManage.Manage.getTable<ArenaData>().getData(ArenaId);
        // Example: a score of 123.7 gives 123 gems, plus the rank award when the arena defines
        // one.
        int gem = (int)_mainRole.getScore();
        if (!string.IsNullOrEmpty(arena.rankAward))
        {
            gem += arena.getRankAward(MainRoleRank);
        }
        // The Gem setter saves the profile and raises GemChange.
        User.Manage.Gem += gem;
        User.Manage.GameNum++;
        //计算得分是否最高
        if (_mainRole.getScore() > User.Manage.GameMaxScore)
        {
            User.Manage.GameMaxScore = (int)_mainRole.getScore();
            BaseManage<OnlineLeaderboards>.Manage.reportScore(User.Manage.GameMaxScore);
            //提交该得分
        }

        //更新游戏记录
        User.Manage.KillNum += _mainRole.getKill();
        // These fields are plain fields without saving setters; the Save call below persists them.
        User.Manage.HitNum += _mainRole.getHit();
        User.Manage.HookNum += _mainRole.getHook();
        User.Manage.ComboNum += _mainRole.getCombo();
        User.Manage.StrikeNum += _mainRole.getStrike();

        //更新皮肤记录
        User.Manage.addUsedSkin(User.Manage.UseSkin);
        // addUsedSkin skips id 0 and ids already recorded.
        User.Manage.addUsedSkin(User.Manage.UseTailing);

        // Writes the whole profile once, after all the direct field updates above.
        PlayerPrefsExtend.Save("user", User.Manage);

        float time = Time.realtimeSinceStartup - StartGameTime;
        // Whole minutes plus one: 59 s gives 1, 60 s gives 2.
        int min = ((int)time / 60) + 1;
        switch (arena.id)
        {
            case 1:
                GA_Ctrl.EndlessLevelTime(min, _mainRole.getHit());
                break;
            case 2:
                GA_Ctrl.MidLevelTime(min, _mainRole.getHit());
                break;
            case 3:
                GA_Ctrl.HighLevelTime(min, _mainRole.getHit());
                break;
        }
    }
    /// <summary>
    /// 影片状态改变
    /// </summary>
    private void onRewardVideoAdStatusChange()
    {
        // Refreshes the cached flag and broadcasts it so UI can show or hide reward-video options.
        IsRewardVideoAdLoaded = ZALNERIO.AdCtrl.Instance.IsRewardVideoAdLoaded;
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RewardVideoAdStatusChange, IsRewardVideoAdLoaded);
    }
}
