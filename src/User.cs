/*
 * Persistent player profile stored through PlayerPrefsExtend under the key "user" and loaded
 * lazily once by Manage. Property setters save the whole profile each time. Public fields changed
 * directly are persisted only when something calls Save, as GameManage.gameOver does after a
 * match. Owned skins are kept as a "+"-joined id string and used skins as a "#"-joined string.
 */
using UnityEngine;
using System;

public class User
{
    /// <summary>
    /// Cached profile; later Manage reads return this instance without reloading.
    /// </summary>
    private static User _manage = null;
    public static User Manage
    {
        get
        {
            if (_manage == null)
            {
                // Loaded on first access and kept for the rest of the session.
                _manage = PlayerPrefsExtend.GetValue<User>("user");
            }
            return _manage;
        }
    }

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string name = string.Empty;
   
    /// <summary>
    /// 拥有钻石
    /// </summary>
    public int _gem = -1000;

    //战绩统计
    /// <summary>
    /// 击杀数
    /// </summary>
    public int KillNum = -1000;
    /// <summary>
    /// 吃食物数量
    /// </summary>
    public int HitNum = -1000;
    /// <summary>
    /// 勾引接数据
    /// </summary>
    public int HookNum = -1000;
    /// <summary>
    /// 突袭数量
    /// </summary>
    public int StrikeNum = -1000;
    /// <summary>
    /// 连击数
    /// </summary>
    public int ComboNum = -1000;
    /// <summary>
    /// 游戏次数
    /// </summary>
    public int GameNum = -1000;
    /// <summary>
    /// 最高分数
    /// </summary>
    public int GameMaxScore = -1000;
    /// <summary>
    /// 登录天数
    /// </summary>
    public int LoginDayNum = -1000;
    /// <summary>
    /// 一登录时间
    /// </summary>
    public string loginTime = string.Empty;


    /// <summary>
    /// 使用不同皮肤的次数
    /// </summary>
    public int UseDifSkinNum = -1000;
    /// <summary>
    /// 累计获得钻石
    /// </summary>
    public int AccumulativeGem = -1000;

    /// <summary>
    /// 现用皮肤
    /// </summary>
    public int _useSkin = -1000;
    /// <summary>
    /// 拥有皮肤
    /// </summary>
    public string skins = string.Empty;

    /// <summary>
    /// 现拖尾
    /// </summary>
    public int _useTailing = -1000;

    /// <summary>
    /// 使用过的皮肤
    /// </summary>
    public string UsedSkins = string.Empty;


    /// <summary>
    /// 显示礼包
    /// </summary>
    public int showGiftvideo = -1000;
    /// <summary>
    /// 当前领取礼ID
    /// </summary>
    public int getGiftId = -1000;
    /// <summary>
    /// 下一次领取时间
    /// </summary>
    public string nextGetGiftTime = string.Empty;


    /// <summary>
    /// 玩家名字
    /// </summary>
    public string Name
    {
        get { return name; }
        set
        {
            name = value;
            // Saves the cached Manage instance, which is the profile the rest of the game reads.
            PlayerPrefsExtend.Save("user", User.Manage);
        }
    }

    /// <summary>
    /// 每次携带钻石
    /// </summary>
    public int Gem
    {
        get
        {
            return _gem;
        }
        set
        {
            int oldGem = _gem;
            _gem = value;
            // Only gains count toward AccumulativeGem: 100 to 150 adds 50, while 150 to 120 adds
            // nothing.
            if ((_gem - oldGem) > 0)
            {
                AccumulativeGem += _gem - oldGem;
            }
            PlayerPrefsExtend.Save("user", User.Manage);
            // GemChange makes the hall refresh its gem text.
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GemChange, null);
        }
    }
    
    /// <summary>
    /// 检查登录天数
    /// </summary>
    public void checkLoginDay()
    {
        // Empty loginTime means the first recorded login, which counts as one day.
        if (string.IsNullOrEmpty(loginTime))
        {
            loginTime = DateTime.Now.ToString();
            LoginDayNum++;
            PlayerPrefsExtend.Save("user", User.Manage);
        }
        else
        {
            DateTime lastLoginTime = Convert.ToDateTime(loginTime);
            DateTime now = DateTime.Now;
            TimeSpan ts1 = new TimeSpan(lastLoginTime.Ticks);
            TimeSpan ts2 = new TimeSpan(now.Ticks);
            // Duration makes the gap positive. A day counts after a full 24 hours since the last
            // recorded login, so 23 hours later adds nothing and 25 hours later adds one.
            TimeSpan tsSub = ts1.Subtract(ts2).Duration();
            if (tsSub.Days >= 1)
            {
                loginTime = DateTime.Now.ToString();
                LoginDayNum++;
                PlayerPrefsExtend.Save("user", User.Manage);
            }
        }
    }
    /// <summary>
    /// 使用皮肤
    /// </summary>
    public int UseSkin
    {
        get
        {
            // Maps 0 to the default skin 2; this fallback is not saved here.
            if (_useSkin == 0)
            {
                _useSkin = 2;
            }
            return _useSkin;
        }
        set
        {
            _useSkin = value;
            PlayerPrefsExtend.Save("user", User.Manage);
        }
    }

    string _Skins
    {
        get
        {
            if (string.IsNullOrEmpty(skins))
            {
                // A missing owned list defaults to skin 2 and is saved immediately.
                skins = "2";
                PlayerPrefsExtend.Save("user", User.Manage);
            }
            return skins;
        }
    }

    public int[] UserSkinArray
    {
        get
        {
            // "2+5+7" parses to [2, 5, 7].
            string[] skinStr = _Skins.Split('+');
            int[] skinInt = new int[skinStr.Length];
            for (int i = 0; i < skinInt.Length; i++)
            {
                skinInt[i] = int.Parse(skinStr[i]);
            }
            return skinInt;
        }
    }

    /// <summary>
    /// 添加皮肤
    /// </summary>
    /// <param name="skinId"></param>
    public void addSkin(int skinId)
    {
        bool isNew = true;
        // Each access to UserSkinArray re-parses the string.
        for (int i = 0; i < UserSkinArray.Length; i++)
        {
            if (UserSkinArray[i].Equals(skinId))
            {
                isNew = false;
                break;
            }
        }
        if (isNew)
        {
            // Appends a new id: "2+5" with 7 becomes "2+5+7"; an id already present leaves the
            // string unchanged.
            skins = _Skins + "+" + skinId;
            PlayerPrefsExtend.Save("user", User.Manage);
        }
    }

    /// <summary>
    /// 拖尾类型
    /// </summary>
    public int UseTailing
    {
        get
        {
            return _useTailing;
        }
        set
        {
            _useTailing = value;
            PlayerPrefsExtend.Save("user", User.Manage);
        }
    }

    public void addUsedSkin(int skinId)
    {
        // Id 0 is not recorded.
        if (skinId.Equals(0)) return;
        // An empty UsedSkins splits into one empty element, which matches no id.
        string[] skinIds = UsedSkins.Split('#');
        for (int i = 0; i < skinIds.Length; i++)
        {
            if (skinIds[i].Equals(skinId.ToString()))
            {
                return;
            }
        }
        if (string.IsNullOrEmpty(UsedSkins))
        {
            UsedSkins = skinId.ToString();    
        }
        else
        {
            // Example: "3#5" with skin 7 becomes "3#5#7".
            UsedSkins = string.Format("{0:s}#{1:D}", UsedSkins, skinId);
        }
        // Counts distinct skins used. This method does not save; GameManage.gameOver saves
        // afterwards.
        UseDifSkinNum++;
    }

    /// <summary>
    /// 设置显示礼包
    /// </summary>
    public int ShowGiftvideo
    {
        get { return showGiftvideo; }
        set
        {
            showGiftvideo = value;
            PlayerPrefsExtend.Save("user", User.Manage);
        }
    }

    public void setNextGetGiftTime(float cdTime)
    {
        // Stored in the current culture's DateTime text form; HallUIManage.upGiftTime reads it
        // back with Convert.ToDateTime.
        nextGetGiftTime = DateTime.Now.AddSeconds(cdTime).ToString();
        PlayerPrefsExtend.Save("user", User.Manage);
    }
}
