/*
 * Grants the next gift package's first award as a skin, schedules the next gift from its wait
 * time, and passes display to the award screen through GetAward.
 */
using UnityEngine;

/// <summary>
///     Gift package screen.
/// </summary>
public class GiftUI : MonoBehaviour
{
    public void show()
    {
        gameObject.SetActive(true);
    }

    public void btnCallBack_Get()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Advances the package id, capped at 2: 0→1, 1→2, 2 stays 2.
        User.Manage.getGiftId = Mathf.Min(User.Manage.getGiftId + 1, 2);
        var packageData = DataManage.Manage.getTable<PackAgeData>().getData(User.Manage.getGiftId);
        User.Manage.setNextGetGiftTime(packageData.waitTime);
        // Set before the event, since the award screen reads it while building its text.
        SingleClass<GameManage>.Instance.isGetAwardForGift = true;
        User.Manage.addSkin(packageData.awardData[0]);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GetAward, packageData.awardData[0]);
        gameObject.SetActive(false);
    }
}
