/*
 * Builds the task panel the first time it opens, one row per task type, and only refreshes those
 * rows on later openings. Each TaskItem shows the lowest rank of its type not yet claimed, with
 * progress read from User counters. When progress reaches the task's param the claim button
 * appears; claiming pays gems or a skin, records the rank with Task and moves the row to the next
 * rank, or hides it at the end of the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// 任务UI
/// </summary>
public class TaskUI : MonoBehaviour {
    [SerializeField] [Tooltip("展示内容区域")]
    Transform content;
    [SerializeField] [Tooltip("第一个子物体")]
    GameObject firstChild;
    [Space(20)]
    [SerializeField] [Tooltip("任务Icon数组")]
    Sprite[] taskIconkArray;
    //展示物体列表
    List<TaskItem> itemList;
    public void showTask() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        if(itemList == null) {
            itemList = new List<TaskItem>();
            // The component is added to the template before any clone is made, so every
            // Instantiate copy below already carries a TaskItem.
            firstChild.AddComponent<TaskItem>();
            int type = 0;
            // Ids are read as 1 to Count, so TaskData ids must have no gaps; a new row starts
            // whenever the type differs from the last id's. Example: ids 1-3 of type 1 and 4-5 of
            // type 2 give two rows, from ids 1 and 4, so each type's lowest rank must come first.
            for(int i = 1; i <= DataManage.Manage.getTable<TaskData>().table.Count; i++) {
                if(type != DataManage.Manage.getTable<TaskData>().getData(i).type) {
                    TaskData data = DataManage.Manage.getTable<TaskData>().getData(i);
                    type = data.type;
                    if(data != null) {
                        GameObject item = null;
                        TaskItem taskItem = null;
                        if(itemList.Count == 0) {
                            item = firstChild;
                        } else {
                            item = Instantiate(firstChild);
                            item.transform.SetParent(content, false);
                        }
                        item.SetActive(true);
                        taskItem = item.GetComponent<TaskItem>();
                        // Icons are indexed by type - 1, so taskIconkArray must list them in type
                        // order starting at type 1.
                        taskItem.showItem(data, taskIconkArray[data.type - 1]);
                        itemList.Add(taskItem);
                    }
                }
            }
        } else {
            for(int i = 0; i < itemList.Count; i++) {
                // Each row refreshes from the task it last showed; upData skips any rank claimed
                // since then.
                itemList[i].upData(itemList[i].taskData);
            }
        }
        gameObject.SetActive(true);
        GA_Ctrl.click_Achievement();
    }
    public void btnCallBack_close() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
    }
}
/// <summary>
/// 任务Item
/// </summary>
public class TaskItem:MonoBehaviour {
    //任务Icon
    Image icon;
    //任务名字
    Text taskName;
    //任务进度条
    Image bar;
    //任务进度文本
    Text barText;
    //任务奖励内容
    Text award;
    //任务星星状态控制器
    Transform star;
    //领取按钮
    GameObject getGo;
    //星星数组
    GameObject[] starArray;
    //奖励控制器
    GameObject award_gem;
    Transform tailing;
    RawImage award_skin;
    //任务数据类引用
    public TaskData taskData;
    public void showItem(TaskData data,Sprite iconSprite) {
        // The child lookups run once, on the first showItem, so upData must not be called before
        // it; the star node needs five children, each with a child of its own.
        if(icon == null) {
            icon = transform.Find("icon").GetComponent<Image>();
            taskName = transform.Find("center/name").GetComponent<Text>();
            bar = transform.Find("center/bar/Image").GetComponent<Image>();
            barText = transform.Find("center/bar/Text").GetComponent<Text>();
            award = transform.Find("center/award/Text").GetComponent<Text>();
            award_skin = transform.Find("center/award/skin").GetComponent<RawImage>();
            award_gem = transform.Find("center/award/gem").gameObject;
            tailing= transform.Find("center/award/tailing");
            star = transform.Find("center/star");
            starArray = new GameObject[5];
            for(int i = 0; i < starArray.Length; i++) {
                starArray[i] = star.GetChild(i).GetChild(0).gameObject;
            }
            getGo = transform.Find("center/GetBtn/btn").gameObject;
            Button btn = getGo.GetComponent<Button>();
            btn.onClick.AddListener(btnCallBack_GET);
        }
        icon.sprite = iconSprite;
        icon.SetNativeSize();
        upData(data);
    }
    public void upData(TaskData data) {
        // Ranks already claimed for this type are skipped by following nextId; nextId 0 ends the
        // chain and hides the row. Example: claimed level 2 with a chain of ranks 1, 2, 3 shows
        // rank 3.
        if(data.taskRank <= Task.Manage.getTaskLv(data.type)) {//当前等级与数据等级逻辑 过滤
            if(data.nextId.Equals(0)) {
                gameObject.SetActive(false);
            } else {
                TaskData next = DataManage.Manage.getTable<TaskData>().getData(data.nextId);
                upData(next);
            }
        } else {
            upTask(data);
        }
    }
    private void upTask(TaskData data) {
        taskData = data;
        taskName.text = data.name;
        award.text = "× "+ data.AwardNum;
        int value = taskValue(data.type);
        // Multiplying by 1f makes this a float division: value 7 with param 10 gives a fill of
        // 0.7, text "7 / 10" and no button; value 12 fills to 1 and shows the button.
        bar.fillAmount = Mathf.Clamp01(value / (data.param * 1f));
        barText.text = value+" / "+ data.param;
        bool isFinish = (value / (data.param * 1f))>=1;
        getGo.SetActive(isFinish);
        // The first taskRank of the five stars are lit.
        for(int i = 0; i < starArray.Length; i++) {
            if(i < data.taskRank) {
                starArray[i].SetActive(true);
            } else {
                starArray[i].SetActive(false);
            }
        }
        // All award visuals are hidden first because the row is reused from rank to rank.
        award_gem.SetActive(false);
        tailing.gameObject.SetActive(false);
        award_skin.gameObject.SetActive(false);
        ItemData itemData = DataManage.Manage.getTable<ItemData>().getData(data.AwardId);
        // Item type 1 is shown as gems, matching btnCallBack_GET, which pays type 1 as gems.
        switch(itemData.type) {
            case 1:
                award_gem.SetActive(true);
                break;
            case (int)ItemDataType.Tailing:
                //遍历判断
                for(int i = 0; i < tailing.childCount; i++) {
                    if(tailing.GetChild(i).name.Equals(itemData.id.ToString())) {
                        tailing.gameObject.SetActive(true);
                        return;
                    }
                }
                GameObject tailingObj = Resources.Load<GameObject>(string.Format("Role/Tailing/Tailing_{0:D}", itemData.resource));
                tailingObj=Instantiate(tailingObj);
                tailingObj.name = itemData.id.ToString();
                tailingObj.transform.SetParent(tailing,false);
                tailing.gameObject.SetActive(true);
                break;
            default:
                award_skin.gameObject.SetActive(true);
                award_skin.texture = Resources.Load<Texture>(string.Format("Role/Skin/Round_{0:D}", itemData.resource));
                break;
        }
    }
    /// <summary>
    /// 领取
    /// </summary>
    void btnCallBack_GET() { 
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Type 1 adds AwardNum gems; any other type grants the item id as a skin. The rank is
        // recorded before upData, so upData moves on to the next rank.
        ItemData data = DataManage.Manage.getTable<ItemData>().getData(taskData.AwardId);
        if(data.type == 1) {
            User.Manage.Gem += taskData.AwardNum;
        } else {
            User.Manage.addSkin(data.id);
        }
        Task.Manage.setTaskLV(taskData.type, taskData.taskRank);
        upData(taskData);
    }
    //当前任务进度
    int taskValue(int type) {
        int value = 0;
        switch(type) {
            case 1:
                value = User.Manage.KillNum;
                break;
            case 2:
                value = User.Manage.HitNum;
                break;
            case 3:
                value = User.Manage.HookNum;
                break;
            case 4:
                value = User.Manage.StrikeNum;
                break;
            case 5:
                value = User.Manage.ComboNum;
                break;
            case 6:
                value = User.Manage.GameNum;
                break;
            case 7:
                value = User.Manage.GameMaxScore;
                break;
            case 8:
                value = User.Manage.LoginDayNum;
                break;
            case 9:
                value = User.Manage.UseDifSkinNum;
                break;
            case 10:
                value = User.Manage.AccumulativeGem;
                break;
        }
        return value;
    }
}
