using UnityEngine;
/// <summary>
/// 声音播放枚举
/// </summary>
public enum SoundClip {
    //点击按钮音效
    Button = 1001,
    //宝石花费音效
    By_gem,
    //死亡音效
    Death,
    //吃食物等
    Eat,
    //碰撞播放声音
    hit,
    /// <summary>
    /// 以下是背景音乐
    /// </summary>
    GameStart=2001,
    GameScene,
}
