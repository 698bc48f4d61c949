/*
 * Listens for GetAward and shows the item's name with either its skin texture or a trail object
 * from the trail pool, chosen by item type. GameManage's isGetAwardForGift, set by the gift screen
 * before the event fires, switches the button text and makes closing equip the item and enter the
 * arena.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Shows a received reward (skin or trail).
/// </summary>
public class GetAwardUI : MonoBehaviour
{
    [SerializeField] [Tooltip("奖励物品名称")] private Text awardName;
    [SerializeField] [Tooltip("奖励物品图片")] private RawImage awardIcon;
    [SerializeField] [Tooltip("奖励拖尾")] private Transform tailing;
    [SerializeField] [Tooltip("文本")] private Text itemText;
    private ItemData data;

    private void Awake()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GetAward, showAward);
        // The object must be active at scene load so Awake registers the listener before hiding
        // itself.
        gameObject.SetActive(false);
    }

    private void showAward(object obj)
    {
        // obj must be a boxed int item id. Both displays are hidden first so only the matching one
        // shows; other types show just the name.
        var itemId = (int) obj;
        data = DataManage.Manage.getTable<ItemData>().getData(itemId);
        awardIcon.gameObject.SetActive(false);
        tailing.gameObject.SetActive(false);
        awardName.text = data.name;
        if (data.type == (int)ItemDataType.Skin)
        {
            awardIcon.texture = Resources.Load<Texture>(string.Format("Role/Skin/Round_{0:D}", data.resource));
            awardIcon.gameObject.SetActive(true);
        }
        else if (data.type == (int)ItemDataType.Tailing)
        {
            // Trails shown earlier are only hidden here, not returned to the pool.
            for (var i = 0; i < tailing.childCount; i++)
                tailing.GetChild(i).gameObject.SetActive(false);
            var tailingGo = BaseManage<TailingManage>.Manage.getTailingInPool(data.resource);
            tailingGo.transform.SetParent(tailing.transform, false);
            tailingGo.SetActive(true);
            tailing.gameObject.SetActive(true);
        }
        if (SingleClass<GameManage>.Instance.isGetAwardForGift)
            itemText.text = "use";
        else
            itemText.text = "Get It!!";
        gameObject.SetActive(true);
    }

    public void btnCallBack_close()
    {
        if (SingleClass<GameManage>.Instance.isGetAwardForGift)
        {
            User.Manage.UseSkin = data.id;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
        }
        gameObject.SetActive(false);
    }
}
