using System;
using UnityEngine;

/// <summary>
/// 食物（由 FoodManage 创建和回收）
/// </summary>
public class Food : ObjectManageItem
{
    /// <summary>
    /// 食物被吃掉时的回调（FoodManage 设置）
    /// </summary>
    [NonSerialized]
    public Action<Food> onFoodDieEvent;

    /// <summary>
    /// 食物图片
    /// </summary>
    [SerializeField]
    [Tooltip("食物图片")]
    public SpriteRenderer spriterRenderer;

    /// <summary>
    /// 食物被吃掉
    /// </summary>
    public void doDie()
    {
        if (onFoodDieEvent != null)
        {
            onFoodDieEvent(this);
        }
    }
}
