/*
 * Builds the gem purchase list once in Awake from shop rows of type 4, binding one row to each
 * prefab slot, and keeps the balance label current through GemChange. Each CurrencyItem finds its
 * child widgets on first use and hands purchases to the in-app purchase controller, crediting gems
 * only on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Currency purchase screen.
/// </summary>
public class CurrencyUI : MonoBehaviour
{
    [SerializeField] [Tooltip("商品")] private GameObject[] itemArray;
    [SerializeField] [Tooltip("钻石数")] private Text gemText;

    private void Awake()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GemChange, upGem);
        var currencyData = new List<ShopData>();
        // Assumes shop ids run contiguously from 1 to the table count.
        for (var i = 1; i <= DataManage.Manage.getTable<ShopData>().table.Count; i++)
        {
            var shopData = DataManage.Manage.getTable<ShopData>().getData(i);
            if (!shopData.type.Equals(4))
                continue;
            currencyData.Add(shopData);
        }
        // currencyData must hold at least itemArray.Length rows or indexing throws; surplus rows
        // get no slot.
        for (var i = 0; i < itemArray.Length; i++)
        {
            var item = itemArray[i].AddComponent<CurrencyItem>();
            item.show(currencyData[i]);
        }
    }

    public void show()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(true);
        // Refreshes at once, since the event only reports later changes.
        upGem(null);
    }

    private void upGem(object obj)
    {
        gemText.text = User.Manage.Gem + string.Empty;
    }

    public void btnCallBack_close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
    }
}

public class CurrencyItem : MonoBehaviour
{
    private Text itemName;
    private Text price;
    private ShopData sData;

    public void show(ShopData data)
    {
        // The first call finds the children and attaches the click listener once; later calls only
        // rebind the text and sData, which the listener reads at click time.
        if (itemName == null)
        {
            itemName = transform.Find("name").GetComponent<Text>();
            price = transform.Find("buyBtn/Text").GetComponent<Text>();
            var buyButton = transform.Find("buyBtn").GetComponent<Button>();
            buyButton.onClick.AddListener(() =>
            {
                SoundManager.Manage.playEffectById((int)SoundClip.Button);
                btnCallBack_Buy();
            });
        }
        itemName.text = data.name;
        price.text = data.GemPrice + string.Empty;
        sData = data;
    }

    private void btnCallBack_Buy()
    {
        ZALNERIO.IAPCtrl.BuyProduct(sData.id.ToString(), onResulit_buy);
    }

    private void onResulit_buy(bool resulit)
    {
        // Gems are credited only on success, but the result is reported either way.
        if (resulit)
            User.Manage.Gem += sData.awardNum;
        GA_Ctrl.click_BuyDiamond(sData.id.ToString(), resulit);
    }
}
