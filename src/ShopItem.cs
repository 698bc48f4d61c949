/*
 * Drives one shop or backpack entry. showItem binds a ShopData record; on its first call it also
 * caches child widgets and wires the buy button and the skin and tail toggles. hideItem then
 * decides visibility for the current screen mode. The buy button goes either to a gem purchase or
 * to a rewarded video, depending on a price sentinel, and both paths add the item to the owned
 * list through addSkin. Toggle changes store the chosen id as the active skin or tail. hideItem
 * and rewardVideoAdStatusChange read fields set by showItem, so showItem must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 商店物品
/// </summary>
public class ShopItem : MonoBehaviour {
    //名字
    Text itemName;
    //图标
    RawImage itemIcon;
    //价格
    Text itemPrice;
    //是否能购买
    bool isUnBuy;
    //是否能看视频获取
    bool isSeeVideo;
    //视频控制
    GameObject video;
    //尾巴物品切换
    GameObject tailing;
    //购买按钮
    Button buyBtn;
    /// <summary>
    /// Turned on when this entry is the active skin; its InUse and Use children mirror its state.
    /// </summary>
    Toggle skinTg;
    GameObject inUseSkin;
    GameObject useSkin;
    //物品Id
    int itemId;
    /// <summary>
    /// Raw type from ShopData, compared with ItemDataType values and with the mode passed to
    /// hideItem.
    /// </summary>
    int itemType;
    /// <summary>
    /// Turned on when this entry is the active tail; its InUse and Use children mirror its state.
    /// </summary>
    Toggle tailingTg;
    GameObject inUseTailing;
    GameObject useTailing;

    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="data"></param>
    public void showItem(ShopData data) {
        // Widgets are looked up and listeners attached only on the first call, so repeated
        // showItem calls do not stack listeners.
        if(itemName == null) {
            itemName = transform.Find("name").GetComponent<Text>();
            itemIcon = transform.Find("icon").GetComponent<RawImage>();
            itemPrice = transform.Find("buyBtn/Price/Text").GetComponent<Text>();
            tailing = transform.Find("Tailing").gameObject;
            video= transform.Find("buyBtn/video").gameObject;
            {
                useSkin = transform.Find("skinTg/Use").gameObject;
                inUseSkin = transform.Find("skinTg/InUse").gameObject;
                buyBtn = transform.Find("buyBtn").GetComponent<Button>();
                buyBtn.onClick.AddListener(() => {
                    SoundManager.Manage.playEffectById((int)SoundClip.Button);
                    if(isSeeVideo) {
                        btnCallBack_isSeeVideo(data);
                    } else {
                        btnCallBack_BUY(data);
                    }
                });
                skinTg = transform.Find("skinTg").GetComponent<Toggle>();
                // Turning on shows InUse, hides Use and makes this item the active skin; turning
                // off only swaps the two markers.
                skinTg.onValueChanged.AddListener((arg0) => {
                    SoundManager.Manage.playEffectById((int)SoundClip.Button);
                    if(arg0) {
                        inUseSkin.SetActive(arg0);
                        useSkin.SetActive(!arg0);
                        onValueChange_skin();
                    } else {
                        inUseSkin.SetActive(arg0);
                        useSkin.SetActive(!arg0);
                    }
                });
            }
            {
                useTailing = transform.Find("tailingTg/Use").gameObject;
                inUseTailing = transform.Find("tailingTg/InUse").gameObject;
                tailingTg = transform.Find("tailingTg").GetComponent<Toggle>();
                // Works like the skin toggle, but stores the active tail id and raises no event.
                tailingTg.onValueChanged.AddListener((arg0) => {
                    SoundManager.Manage.playEffectById((int)SoundClip.Button);
                    if(arg0) {
                        inUseTailing.SetActive(arg0);
                        useTailing.SetActive(!arg0);
                        onValueChange_tailing();
                    } else {
                        inUseTailing.SetActive(arg0);
                        useTailing.SetActive(!arg0);
                    }
                });
            }
        }
        itemId = data.awardId;
        itemName.text = data.name;
        // Sentinel prices still appear as text: -1 marks an item that cannot be bought, and -2
        // marks one unlocked by watching a video.
        itemPrice.text = data.Price + string.Empty;
        isUnBuy = data.Price == -1;
        isSeeVideo = data.Price == -2;
        video.SetActive(isSeeVideo);
        itemType = data.type;
        // Tail items show an instantiated prefab in the Tailing container instead of the icon.
        tailing.SetActive(itemType == (int)ItemDataType.Tailing);
        itemIcon.gameObject.SetActive(itemType != (int)ItemDataType.Tailing);
        if(itemType == (int)ItemDataType.Tailing) {//非Rold 皮肤类型
            GameObject tailingGo = LoadingManage.Manage.tailingDic[data.resource];
            tailingGo = Instantiate(tailingGo);
            // With worldPositionStays set to false, the copy keeps its local layout inside the
            // container.
            tailingGo.transform.SetParent(tailing.transform,false);
        } else {
            // A resource of 5, for example, loads Role/Skin/Round_5, because D with no precision
            // adds no padding.
            itemIcon.texture = Resources.Load<Texture>(string.Format("Role/Skin/Round_{0:D}", data.resource));
        }
        {
            // Setting isOn raises onValueChanged when the value changes, so binding the active
            // skin plays the click sound and raises ChangeSkin again.
            skinTg.isOn = User.Manage.UseSkin == itemId;
            tailingTg.isOn = User.Manage.UseTailing == itemId;
        }
    }
    /// <summary>
    /// type==ShopUIType.Disguise 切换为变身模式
    /// type==ShopUIType.shop  切换为商店模式
    /// </summary>
    /// <param name="type"></param>
    public void hideItem(int type) {//0 展示背包 其他是商店
        buyBtn.gameObject.SetActive(type != (int)ShopUIType.Disguise);
        // Both toggles are hidden first; backpack mode then shows only the one that matches the
        // item type.
        skinTg.gameObject.SetActive(false);
        tailingTg.gameObject.SetActive(false);
        if(type == (int)ShopUIType.Disguise) {
            skinTg.gameObject.SetActive(itemType == (int)ItemDataType.Skin);
            tailingTg.gameObject.SetActive(itemType == (int)ItemDataType.Tailing);
        }
        // Skins and tails are both looked up in UserSkinArray, the list that addSkin fills.
        bool isHave = false;
        for(int i = 0; i < User.Manage.UserSkinArray.Length; i++) {
            if(User.Manage.UserSkinArray[i].Equals(itemId)) {
                isHave = true;
                break;
            }
        }
        if(isHave) {
            gameObject.SetActive(type == (int)ShopUIType.Disguise);
            //刷新皮肤状态
            if(User.Manage.UseSkin.Equals(itemId)) {
                // Unlike the tail branch below, this also turns the toggle on, which can fire its
                // listener.
                skinTg.isOn = true;
                inUseSkin.SetActive(true);
                useSkin.SetActive(false);
            } else {
                inUseSkin.SetActive(false);
                useSkin.SetActive(true);
            }
            //刷新尾巴状态
            if(User.Manage.UseTailing.Equals(itemId)) {
                inUseTailing.SetActive(true);
                useTailing.SetActive(false);
            } else {
                inUseTailing.SetActive(false);
                useTailing.SetActive(true);
            }
        } else if(isUnBuy) {//未购买的不展示
            gameObject.SetActive(false);
        } else {
            // Unowned, purchasable items show only when their type equals the mode, so in backpack
            // mode 0 they stay hidden because ItemDataType has no value 0.
            gameObject.SetActive(itemType == type);
        }
    }
    /// <summary>
    /// 购买按钮点击回调
    /// </summary>
    /// <param name="data"></param>
    private void btnCallBack_BUY(ShopData data) {
        // Example: with 100 gems and a price of 30, the item is added and 70 gems remain; with a
        // price of 120 nothing changes and analytics reports false.
        bool isBought = false;
        if(data.Price <= User.Manage.Gem) {
            isBought = true;
            User.Manage.addSkin(data.awardId);
            User.Manage.Gem -= data.Price;
        }
        // Analytics receive data.id, not awardId, and only tail and skin types are reported.
        switch(data.type) {
            case (int)ItemDataType.Tailing:
                GA_Ctrl.click_BuyTail(data.id.ToString(), isBought);
                break;
            case (int)ItemDataType.Skin:
                GA_Ctrl.click_BuySkin(data.id.ToString(), isBought);
                break;
        }
    }
    /// <summary>
    /// 看视频获取按钮点击回调
    /// </summary>
    private void btnCallBack_isSeeVideo(ShopData data) {
        // If no ad is loaded, the click does nothing.
        if(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded) {
            ZALNERIO.AdCtrl.Instance.ShowRewardVideoAd(onResult_SeeVideo);
        }
    }
    private void onResult_SeeVideo(bool result) {
        // Adds itemId from the latest showItem call and raises GemChange, although no gem amount
        // changes here.
        if(result) {
            User.Manage.addSkin(itemId);
            EventManage.Manage.InvokeEvent(EventKey.GemChange);
        }
    }
    /// <summary>
    /// 广告准备状态改变回调
    /// </summary>
    /// <param name="isLoaded"></param>
    public void rewardVideoAdStatusChange(bool isLoaded) {
        // Only video entries follow ad readiness; other buy buttons are left unchanged.
        if(isSeeVideo) {
            buyBtn.interactable = isLoaded;
        }
    }
    private void onValueChange_skin() {
        // ChangeSkin is raised after the id is stored, so listeners read the new skin.
        User.Manage.UseSkin = itemId;
        EventManage.Manage.InvokeEvent(EventKey.ChangeSkin);
    }
    private void onValueChange_tailing() {
        User.Manage.UseTailing = itemId;
    }
}
