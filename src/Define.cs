/// <summary>
/// 游戏状态枚举
/// </summary>
public enum GameState {
    //游戏主大厅
    InHall = 1,
    //准备开始游戏
    StartGame = 2,
    //进入游戏
    InGame = 3,
    //暂停游戏
    PausesGame = 4,
}
/// <summary>
/// 游戏事件名字
/// </summary>
public enum EventKey {
    //玩家死亡
    RoleDie = 1001,
    //玩家切换
    RoleChange = 1002,
    //玩家数据改变
    RoleDataChange = 1003,
    //角色被杀死（击败）时，触发事件
    RoleBySlain,
    //玩家切换
    PlayRoleChange = 2001,
    //玩家大小比例改变
    PlayRoleScaleChange,
    //玩家被召唤
    PlayRoleCombo,
    //玩家重量改变
    PlayRoleWeight,
    //玩家数据改变
    PlayRoleDataChange,
    //改变玩家技能状态
    PlayRoleUpSkillState,
    //玩家死亡
    PlayRoleDie,
    PlayRoleRiseAgain,
    //游戏结束
    GameOver = 3001,
    //游戏返回大厅
    GameReturnHall,
    //进入竞技场
    GameEnterArena,
    //大厅内容初始化
    HallInit,
    //战斗内容初始化
    BattleInit,
    //获得奖励
    GetAward = 4001,
    //切换皮肤
    ChangeSkin,
    //宝石改变
    GemChange,
    //广告准备状态改变
    RewardVideoAdStatusChange=5001,
}
/// <summary>
/// 物品类型
/// </summary>
public enum ItemDataType {
    //拖尾
    Tailing = 2,
    //皮肤
    Skin = 3,
}
/// <summary>
/// 商店界面类型
/// </summary>
public enum ShopUIType {
    //背包（变身）
    Disguise = 0,
}
