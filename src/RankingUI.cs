/*
 * Ranks every AI role with the main role by descending score, fills the fixed slots for the top
 * places plus a separate player row, and stores the player's rank in GameManage. RanItem finds its
 * widgets on first use, shows a medal sprite for ranks 1 to 3 and a number otherwise, and
 * highlights the main role's row with its arena rank award. Both restart choices re-enter the
 * current arena; the rewarded-video one sets IsBigger when the ad succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     End of round ranking screen.
/// </summary>
public class RankingUI : MonoBehaviour
{
    [SerializeField] [Tooltip("超级开始按钮")] private GameObject bigGo;
    [SerializeField] [Tooltip("排行集合")] private GameObject[] rankingGoArray;
    [SerializeField] [Tooltip("排行精灵")] private Sprite[] spriteArray;
    [SerializeField] [Tooltip("玩家排行")] private GameObject myself;
    private RanItem[] rankingArray;
    private RanItem myselfRan;

    private void Awake()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.RewardVideoAdStatusChange, onRewardVideoAdStatusChange);
        // Every slot, and the player's own row, gets a RanItem added once here.
        rankingArray = new RanItem[rankingGoArray.Length];
        for (var i = 0; i < rankingGoArray.Length; i++)
        {
            var item = rankingGoArray[i].AddComponent<RanItem>();
            rankingArray[i] = item;
        }
        myselfRan = myself.AddComponent<RanItem>();
    }

    public void showRanking()
    {
        gameObject.SetActive(true);
        var roles = AIManage.Manage.AiRoleList;
        // The main role joins the AI list only for sorting and is removed after the loop, leaving
        // the AI list in its new score order.
        roles.Add(SingleClass<GameManage>.Instance.MainRole);
        // Comparing y to x sorts descending: scores 5, 12, 8 become 12, 8, 5. Equal scores may
        // land in either order.
        roles.Sort((x, y) => y.getScore().CompareTo(x.getScore()));
        for (var i = 0; i < roles.Count; i++)
        {
            // Roles past the last slot get no row; spriteArray must be as long as the slots
            // filled.
            if (i < rankingArray.Length)
                rankingArray[i].showItem(roles[i], i + 1, spriteArray[i]);
            if (roles[i] == SingleClass<GameManage>.Instance.MainRole)
            {
                SingleClass<GameManage>.Instance.MainRoleRank = i + 1;
                // Rank is i + 1, so i < 3 matches ranks 1 to 3, the only ranks where RanItem uses
                // the sprite; lower ranks pass null.
                myselfRan.showItem(roles[i], i + 1, i < 3 ? spriteArray[i] : null);
            }
        }
        roles.Remove(SingleClass<GameManage>.Instance.MainRole);
        GA_Ctrl.SettlementScreenReviveloaded(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded);
        onRewardVideoAdStatusChange(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded);
    }

    public void returnHall()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameReturnHall, null);
    }

    public void restartGame()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
    }

    public void restartGame_Big()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Hidden at once so the ad can't be requested twice from this screen.
        bigGo.SetActive(false);
        GA_Ctrl.click_SettlementExperienceGift();
        ZALNERIO.AdCtrl.Instance.ShowRewardVideoAd(onResult_restart);
    }

    /// <summary>
    /// Re-enters the arena whether or not the ad succeeded; success also hides the native ad and
    /// sets IsBigger first, so the flag is set when the arena event runs.
    /// </summary>
    private void onResult_restart(bool result)
    {
        gameObject.SetActive(false);
        if (result)
        {
            ZALNERIO.AdCtrl.Instance.HideNativeAd();
            SingleClass<GameManage>.Instance.IsBigger = true;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
        }
        else
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
        }
    }

    private void onRewardVideoAdStatusChange(object obj)
    {
        var loaded = (bool) obj;
        bigGo.SetActive(loaded);
    }
}

public class RanItem : MonoBehaviour
{
    private Image bgImage;
    private Text itemName;
    private Text itemKill;
    private Text itemHit;
    private Text itemValue;
    private Text itemRank;
    private Image rank;
    private RawImage skin;
    private GameObject award;
    private Text awardText;

    public void showItem(Role role, int ranking, Sprite sprite)
    {
        // bgImage doubles as the marker that the child widgets, found by fixed paths, are cached.
        if (bgImage == null)
        {
            bgImage = GetComponent<Image>();
            itemName = transform.Find("name").GetComponent<Text>();
            itemKill = transform.Find("kill").GetComponent<Text>();
            itemHit = transform.Find("hit").GetComponent<Text>();
            itemValue = transform.Find("volume").GetComponent<Text>();
            itemRank = transform.Find("rankText").GetComponent<Text>();
            rank = transform.Find("rank").GetComponent<Image>();
            skin = transform.Find("skin").GetComponent<RawImage>();
            award = transform.Find("Award").gameObject;
            awardText = transform.Find("Award/Text").GetComponent<Text>();
        }
        itemName.text = role.roleData.name;
        itemKill.text = role.roleData.Kill + string.Empty;
        itemHit.text = role.getHit() + string.Empty;
        itemValue.text = role.getScore() + string.Empty;
        itemRank.text = ranking + string.Empty;
        var skinData = DataManage.Manage.getTable<ItemData>().getData(role.SkinId);
        // The {0:D} format needs an integer resource value.
        skin.texture = Resources.Load<Texture>(string.Format("Role/Skin/Round_{0:D}", skinData.resource));
        skin.SetNativeSize();
        if (ranking <= 3)
        {
            rank.gameObject.SetActive(true);
            itemRank.gameObject.SetActive(false);
            rank.sprite = sprite;
            rank.SetNativeSize();
        }
        else
        {
            rank.gameObject.SetActive(false);
            itemRank.gameObject.SetActive(true);
        }
        // Only the main role's row gets the background and the award, read from the current
        // arena's data for this rank.
        if (SingleClass<GameManage>.Instance.MainRole.Equals(role))
        {
            var arenaData = DataManage.Manage.getTable<ArenaData>().getData(SingleClass<GameManage>.Instance.ArenaId);
            awardText.text = string.Format("✖{0:D}", arenaData.getRankAward(ranking));
            bgImage.enabled = true;
            award.SetActive(true);
        }
        else
        {
            bgImage.enabled = false;
            award.SetActive(false);
        }
    }
}
