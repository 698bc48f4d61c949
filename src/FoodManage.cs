/*
 * Pools food objects through the ObjectManage<Food> base and keeps its own list of live food,
 * which it uses to space out spawns and answer nearest-food queries. Awake publishes the instance
 * and starts a coroutine that loads the food sprites from Resources, then sizes the pool with one
 * type per sprite. startCreateFood and startSupplementFood restart a spawn coroutine. It places
 * 300 food, one per frame, then every five seconds tops the live count back toward 300 in batches
 * of at most 50. Each spawn goes through createObjectOnRandomPosition and createObject, which
 * records the food as alive. Dead food comes back through doFoodDie, which drops it from the live
 * list and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 食物管理类
/// </summary>
public class FoodManage : ObjectManage<Food>
{
    /// <summary>
    /// Set in Awake so other code can reach this manager; it holds whichever instance ran Awake
    /// last.
    /// </summary>
    public static FoodManage Manage = null;
    #region 属性
    /// <summary>
    /// 食物预制体
    /// </summary>
    [SerializeField][Tooltip("食物预制体")] GameObject foodPrefabs;
    /// <summary>
    /// 食物图片集合
    /// </summary>
    Sprite[] foodSprites;

    /// <summary>
    /// 自动补充食物标识位
    /// </summary>
    [HideInInspector] public bool AUTO_SUPPLEMENT_FOODS;
    /// <summary>
    /// Food currently alive: createObject adds to it and doFoodDie removes from it, so its Count is
    /// what the top-up loop measures against 300.
    /// </summary>
    List<Food> foodSurvival;
    /// <summary>
    /// Counts consecutive re-rolls in getFoodRandomPosition that landed too close to the main role;
    /// once it reaches 10 the role-distance test is skipped and the counter goes back to 0.
    /// </summary>
    int maxRecursion; //防止无限递归
    #endregion
    protected override void Awake()
    {
        Manage = this;
        //加载食物图片集合
        StartCoroutine(loadSpriteList());
        foodSurvival = new List<Food>();
    }
    /// <summary>
    /// 加载精灵图集合
    /// </summary>
    IEnumerator loadSpriteList()
    {
        //从文件夹中加截所有食物图片
        foodSprites = Resources.LoadAll<Sprite>("Food/food");
        while (foodSprites.Length <= 0)
        {
            yield return new WaitForEndOfFrame();
        }
        // One pool type per sprite, so pool type index i lines up with foodSprites[i] in
        // onNeedCreateNewObject.
        initObjectCemetery(foodSprites.Length);
    }

    /// <summary>
    /// 开始创建食物
    /// </summary>
    public void startCreateFood()
    {
        startSupplementFood();
    }
    /// <summary>
    /// 开始补充食物
    /// </summary>
    public void startSupplementFood()
    {
        //开始自动补充食物逻辑
        AUTO_SUPPLEMENT_FOODS = true;
        // Stops every coroutine on this component, including an earlier supplementFood loop, so
        // repeated calls leave exactly one spawn loop running.
        StopAllCoroutines();
        StartCoroutine(supplementFood());
    }
    float minDis = 2;
    float minDisFromRole = 10;
    IEnumerator supplementFood()
    {
        //创建食物
        for (int i = 0; i < 300; i++)
        {
            // Integer Random.Range excludes its max, so with 10 sprites this yields types 1 to 9,
            // which are indices 0 to 8 after createObject subtracts 1.
            createObjectOnRandomPosition(UnityEngine.Random.Range(1, foodSprites.Length));
            yield return new WaitForEndOfFrame();
        }
        /****************************
        自动补充食物逻辑
         * 每隔5秒检查场景里食物的数量，从300开始增量补充食物，最大量为50，一直补充到300
        ****************************/
        while (AUTO_SUPPLEMENT_FOODS)
        {
            yield return new WaitForSeconds(5);
            // Example: 230 alive gives 70, capped to 50 on the next line; 320 alive gives a
            // negative count, so no food is spawned that round.
            int supplementCount = 300 - foodSurvival.Count;    //需补充数量
            supplementCount = Mathf.Min(supplementCount, 50);
            for (int i = 0; i < supplementCount; i++)
            {
                //食物类型随机
                createObjectOnRandomPosition(UnityEngine.Random.Range(1, 21));
            }
        }
    }

    /// <summary>
    /// 随机获取一个食物
    /// 食物类型的可选范围
    /// </summary>
    public override Food createObjectOnRandomPosition(int type)
    {
        // Goes through the overridden createObject, so the 1-based type is converted to a pool
        // index and the food is added to foodSurvival.
        Food food = createObject(type); //随机获取食物
        food.transform.localPosition = getFoodRandomPosition(); //随机创建方位
        // Integer Range gives 0 to 179 degrees about the z axis.
        food.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 180)); //随机一个旋转角度
        return food;
    }

    /// <summary>
    /// 随机获取位置
    /// </summary>
    /// <returns></returns>
    protected Vector3 getFoodRandomPosition()
    {
        Vector3 pos = MapManage.getRandomPositionInMap();
        // MainRole must already be set (GameManage sets it before starting food), or this
        // dereference throws.
        if (Vector3.Distance(pos, GameManage.Instance.MainRole.transform.position) < minDisFromRole && maxRecursion < 10)
        {
            maxRecursion++;
            return getFoodRandomPosition();
        }
        else
        {
            maxRecursion = 0;
            bool isFree = true;  //食物之间的距离状态 true 距离够大
            // The first food placed skips the spacing check because the list is empty.
            if (foodSurvival.Count > 0)
            {
                for (int i = 0; i < foodSurvival.Count; i++)
                {
                    // minDis is 2 units; a single neighbour closer than that rejects the point.
                    if (Vector3.Distance(pos, foodSurvival[i].transform.position) < minDis)
                    {
                        isFree = false;   //两个食物靠的太近
                        //重新计算位置
                        break;
                    }
                }
            }
            if (isFree)
            {
                return pos;
            }
            else
            {
                // Re-rolls from scratch, so the new point is tested against the main role again as
                // well as against the other food.
                return getFoodRandomPosition();
            }
        }
    }

    public override Food createObject(int type)
    {
        // Callers pass 1-based types; the pool works with 0-based indices.
        int index = type - 1;
        Food food = base.createObject(index);
        foodSurvival.Add(food);
        return food;
    }
    protected override Food onNeedCreateNewObject(int typeIndex)
    {
        GameObject go = Instantiate(foodPrefabs);
        go.transform.SetParent(transform, false);
        Food food = go.GetComponent<Food>();
        // Dying food calls back into doFoodDie, which keeps foodSurvival and the pool in step.
        food.onFoodDieEvent = doFoodDie;
        food.spriterRenderer.sprite = foodSprites[typeIndex];
        return food;
    }

    public void doFoodDie(Food food)
    {
        // Removed from the live list before pooling, so spacing checks and nearest-food queries
        // stop seeing it.
        foodSurvival.Remove(food);
        objectIntoCemetery(food);
    }


    /// <summary>
    /// 获取目标物体一定范围内的最近一个食物
    /// </summary>
    public Food getMinDisFood(Vector3 pos, float minRadius = 20)  //将一个对象的位置作为输入
    {
        // Returns null when no food lies within the starting radius.
        Food resultFood = null;
        for (int i = 0; i < foodSurvival.Count; i++)
        {
            float distance = Vector3.Distance(pos, foodSurvival[i].transform.position);
            if (distance < minRadius)
            {
                // Shrinking the radius to each hit turns this into a nearest search: with food at
                // 15, 8 and 12 units, the radius becomes 15, then 8, and the 12-unit food is
                // rejected.
                minRadius = distance;   //更新此范围
                resultFood = foodSurvival[i];
            }
        }
        return resultFood;      //返回食物化身
    }
}
