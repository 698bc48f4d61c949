/*
 * Builds the item list lazily on first opening from every shop row except types 4 and 5, cloning
 * one template per row, and filters items by tab through the toggles. Gem and ad-status listeners
 * are registered at that build and removed on destroy; both updates apply only while the shop is
 * open, and opening refreshes the gem label and ad state to catch up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Shop screen with tabbed item lists.
/// </summary>
public class ShopUI : MonoBehaviour
{
    [SerializeField] [Tooltip("展示内容区域")] private Transform content;
    [SerializeField] [Tooltip("第一个子物体")] private GameObject firstChild;
    [SerializeField] [Tooltip("钻石")] private Text gem;
    [SerializeField] [Tooltip("钻石购买")] private CurrencyUI currencyUI;
    [SerializeField] [Tooltip("标签按钮")] private Toggle[] tgArray;
    [SerializeField] [Tooltip("按钮标题")] private Text[] tgTitle;
    private List<ShopItem> siList;
    private Color highlightColor;

    public void showShop(int tgIndex)
    {
        if (siList == null)
        {
            create();
            // Title colour for tabs that are switched off.
            highlightColor = new Color(0.12156863f, 0.36862746f, 0.49411765f);
        }
        GA_Ctrl.click_Shop();
        gameObject.SetActive(true);
        gem.text = User.Manage.Gem + string.Empty;
        // Toggles fire their value-changed callback only on a change, so off then on forces
        // tgOnValueChanged even if this tab was already on.
        tgArray[tgIndex].isOn = false;
        tgArray[tgIndex].isOn = true;
        onRewardVideoAdStatusChange(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded);
    }

    public void tgOnValueChanged(int index)
    {
        // A toggle turning off only recolours its title; filtering runs for the one turning on.
        if (!tgArray[index].isOn)
        {
            tgTitle[index].color = highlightColor;
            return;
        }
        tgTitle[index].color = Color.white;
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        for (var i = 0; i < siList.Count; i++)
            siList[i].hideItem(index);
        switch (index)
        {
            case (int)ShopUIType.Disguise:
                GA_Ctrl.click_MybagTab();
                break;
            case (int)ItemDataType.Tailing:
                GA_Ctrl.click_TailTab();
                break;
            case (int)ItemDataType.Skin:
                GA_Ctrl.click_SkinTab();
                break;
        }
    }

    private void OnDestroy()
    {
        BaseManage<EventManage>.Manage.RemoveEventListener(EventKey.GemChange, updateShop);
        BaseManage<EventManage>.Manage.RemoveEventListener(EventKey.RewardVideoAdStatusChange, onRewardVideoAdStatusChange);
    }

    private void create()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GemChange, updateShop);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.RewardVideoAdStatusChange, onRewardVideoAdStatusChange);
        // Added before any cloning so every clone carries a ShopItem for GetComponent to find.
        firstChild.AddComponent<ShopItem>();
        siList = new List<ShopItem>();
        var shopDataList = new List<ShopData>();
        for (var i = 1; i <= DataManage.Manage.getTable<ShopData>().table.Count; i++)
        {
            var shopData = DataManage.Manage.getTable<ShopData>().getData(i);
            // Type 4 rows belong to the gem purchase screen.
            if (shopData.type.Equals(4) || shopData.type.Equals(5))
                continue;
            shopDataList.Add(shopData);
        }
        for (var i = 0; i < shopDataList.Count; i++)
        {
            GameObject itemGo;
            // The template itself becomes the first item, so no spare copy sits in the content
            // area.
            if (i == 0)
            {
                itemGo = firstChild;
            }
            else
            {
                itemGo = Instantiate(firstChild);
                itemGo.transform.SetParent(content, false);
            }
            var shopItem = itemGo.GetComponent<ShopItem>();
            shopItem.showItem(shopDataList[i]);
            siList.Add(shopItem);
        }
    }

    private void updateShop(object obj)
    {
        if (gameObject.activeSelf)
        {
            gem.text = User.Manage.Gem + string.Empty;
            // Falls back to the first tab; if it is already on, no callback runs.
            tgArray[0].isOn = true;
        }
    }

    private void onRewardVideoAdStatusChange(object obj)
    {
        var loaded = (bool) obj;
        if (gameObject.activeSelf)
        {
            for (var i = 0; i < siList.Count; i++)
                siList[i].rewardVideoAdStatusChange(loaded);
        }
    }

    public void btnCallBack_close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
    }

    public void btnCallBack_Gem()
    {
        currencyUI.show();
        gameObject.SetActive(false);
    }
}
