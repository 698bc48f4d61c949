using UnityEngine;

public enum RoleType {
    No = -1,
    roundRole = 1,
    squareRole,
}
/// <summary>
/// 角色状态枚举
/// </summary>
public enum RoleState {
    //普通
    Normalcy = 1,
    //自己繁殖
    CloneInitState,
    //包含
    ContainState,
    //停止
    StopState,
    //无敌（无视死亡）
    InvincibleState,
    //死亡
    Die
}
