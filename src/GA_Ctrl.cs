using UnityEngine;

public class GA_Ctrl  {
    #region 主场景部分
    /// <summary>
    /// 编辑名称
    /// </summary>
    public static void click_EditName()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "editName");
    }
    /// <summary>
    /// 点击添加钻石数量 
    /// </summary>
    public static void click_addDiamond()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "addDia");
    }
    /// <summary>
    /// 点击礼包
    /// </summary>
    public static void click_giftvideoclick()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "giftvideoclick");
    }
    /// <summary>
    /// 点击商店
    /// </summary>
    public static void click_Shop()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "shop");
    }
    /// <summary>
    ///点击设置面板
    /// </summary>
    public static void click_Set()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "Set");
    }
    /// <summary>
    ///点击开始游戏-无尽模式
    /// </summary>
    public static void click_Mode_Endless()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "Mode_Endless");
    }
    /// <summary>
    /// 点击开始游戏-关精通模式
    /// </summary>
    public static void click_Mode_biochemistrylevel()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "Mode_biochemistrylevel");
    }
    /// <summary>
    /// 点击开始游戏-过关模式
    /// </summary>
    public static void click_Mode_HighLevel()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "Mode_HighLevel");
    }
    /// <summary>
    /// 点击成就
    /// </summary>
    public static void click_Achievement()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "click", "Achievement");
    }
    /// <summary>
    /// 礼包广告是否加载成功
    /// bool state	是否加载成功
    /// </summary>
    public static void giftvideoloaded(bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HomeScreenButton", "giftvideoloaded", state + string.Empty);
    }
    #endregion
    #region 商店部分
    /// <summary>
    /// 点击皮肤tab栏
    /// </summary>
    public static void click_SkinTab()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ShopScreen", "click", "SkinTab");
    }
    /// <summary>
    /// 点击皮尾巴栏
    /// </summary>
    public static void click_TailTab()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ShopScreen", "click", "TailTab");
    }
    /// <summary>
    /// 点击我的包
    /// </summary>
    public static void click_MybagTab()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ShopScreen", "click", "MybagTab");
    }
    /// <summary>
    /// 点击钻石的购买按钮
    /// </summary>
    /// <param name="ID">钻石的ID</param>
    /// <param name="state">购买是否成功</param>
    public static void click_BuyDiamond(string ID,bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ShopBuy", "ID" + ID, state + string.Empty);
    }
    /// <summary>
    /// 点击colour的购买按钮
    /// </summary>
    /// <param name="ID">colour的ID</param>
    /// <param name="state">购买是否成功</param>
    public static void click_BuySkin(string ID, bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SkinBuy", "ID" + ID, state + string.Empty);
    }
    /// <summary>
    /// 点击tail的购买按钮
    /// </summary>
    /// <param name="ID">tail的ID</param>
    /// <param name="state">购买是否成功</param>
    public static void click_BuyTail(string ID, bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("TailBuy", "ID" + ID, state + string.Empty);
    }
    #endregion
    #region 关卡界面
    /// <summary>
    /// 无尽模式，复活次数，生存时间关卡信息
    /// </summary>
    /// <param name="DieTime">角色生存时间 int 单位s</param>
    /// <param name="Count">角色复活次数</param>
    public static void EndlessLevelTime(int DieTime, int Count)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("EndlessLevelTime", string.Empty + DieTime, Count + string.Empty);
    }
    /// <summary>
    /// 进阶模式，复活次数，生存时间关卡信息
    /// </summary>
    /// <param name="DieTime">角色生存时间 int 单位s</param>
    /// <param name="Count">角色复活次数</param>
    public static void MidLevelTime(int DieTime, int Count)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("MidLevelTime", string.Empty + DieTime, Count + string.Empty);
    }
    /// <summary>
    /// 过关模式，复活次数，生存时间关卡信息
    /// </summary>
    /// <param name="DieTime">角色生存时间 int 单位s</param>
    /// <param name="Count">角色复活次数</param>
    public static void HighLevelTime(int DieTime, int Count)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("HighLevelTime", string.Empty + DieTime, Count + string.Empty);
    }
    #endregion
    #region 复活界面
    /// <summary>
    /// 继续按钮点击
    /// </summary>
    public static void click_Continue()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ReviveScreen", "click", "Continue");
    }
    /// <summary>
    /// 复活按钮点击
    /// </summary>
    public static void click_Revive()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ReviveScreen", "click", "ReviveClickvideowatch");
    }
    /// <summary>
    /// 当进入复活页面时，广告是否加载成功
    /// </summary>
    /// <param name="state">广告是否加载成功</param>
    public static void ScreenReviveloaded(bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ReviveScreen", "ScreenReviveloaded", state + string.Empty);
    }
    /// <summary>
    /// 当进入nosignScreen界面的时候 插屏广告是否加载成功
    /// </summary>
    /// <param name="state">广告是否加载成功</param>
    public static void InterludeAdLoaded(bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("ReviveScreen", "InterludeAdLoaded", string.Empty+ state);
    }
    #endregion
    #region 结算界面
    /// <summary>
    /// 结算界面进入时，广告是否加载成功
    /// </summary>
    /// <param name="state">广告是否加载成功</param>
    public static void SettlementScreenReviveloaded(bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "Screeneviveloaded", string.Empty + state);
    }
    /// <summary>
    /// 当进入nosignScreen界面的时候 插屏广告是否展示
    /// </summary>
    /// <param name="state">广告是否加载成功</param>
    public static void SettlementInterludeAdShow(bool state)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "SettlementInterludeAdShow", string.Empty + state);
    }
    /// <summary>
    /// 点击coingift
    /// </summary>
    public static void click_SettlementCoinGift()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "click", "coingiftvideowatch");
    }
    /// <summary>
    /// 点击ExperienceGift
    /// </summary>
    public static void click_SettlementExperienceGift()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "click", "BiggerRestartvideowatch");
    }
    /// <summary>
    /// 点击回家
    /// </summary>
    public static void click_SettlementGoHome()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "click", "GoHome");
    }
    /// <summary>
    /// 点击重新开始
    /// </summary>
    public static void click_SettlementRestart()
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("SettlementScreen", "click", "Restart");
    }
    #endregion
    #region 评价
    /// <summary>
    /// 点击评价page---YES
    /// </summary>
    /// <param name="GameTime">本次游戏时间</param>
    /// <param name="Rank">分数排名</param>
    public static void click_Evaluationpage_Yes(float GameTime, int Rank)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("Evaluationpage_yes", "GameTime" + GameTime, "Rank" + Rank);
    }
    /// <summary>
    /// 点击评价page---No
    /// </summary>
    /// <param name="GameTime">本次游戏时间</param>
    /// <param name="Rank">分数排名</param>
    public static void click_Evaluationpage_No(float GameTime, int Rank)
    {
        ZALNERIO.AnalyticsCtrl.PostEvent("Evaluationpage_No", "GameTime" + GameTime, "Rank" + Rank);
    }
    #endregion
}
