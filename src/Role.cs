/*
 * Drives one ball in the arena: a Role moves under player or AI input, animates its scale toward
 * the cubage in its RoleData, and resolves every overlap in OnTriggerStay. An overlap becomes food
 * eating, same-team eating or merging, or a rival-team bump that costs mass at most once per
 * second per pair. Split balls form a tree through parent and childrenList: doMove pushes its
 * input down that tree and the stat getters sum over it. setMaxRole hands clones, controller and
 * stats to the heaviest member when the root splits or dies. State changes go through
 * CurrentRoleState, whose setter starts the timed coroutines that lead back to Normalcy, and
 * initRole must run before use because it supplies the RoleData nearly every method reads.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity sends trigger messages only when at least one of the two colliders has a Rigidbody, so
/// OnTriggerEnter, OnTriggerStay and OnTriggerExit below depend on this component being present.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public abstract class Role : ObjectManageItem
{
    public const float EatFoodDistance = 0.8f;
    public const float SameCampEatDistance = 0.5f;
    /// <summary>
    /// Used by doMove as a fraction of the two summed radii: rival centres are pushed apart only
    /// when closer than 96% of that sum, so a slight overlap is tolerated. For example, radii 1 and
    /// 1.5 sum to 2.5, and pushing starts below 2.4.
    /// </summary>
    public const float DifferentCampsRigidDistance = 0.96f;

    #region 状态控制
    [SerializeField]
    [Tooltip("模型变形组件")]
    private RoleMeshDeformer meshDeformer;
    [SerializeField]
    [Tooltip("模型渲染组件")]
    private MeshRenderer meshRenderer;
    [SerializeField]
    [Tooltip("方向箭头 父")]
    private Transform arrows;
    [SerializeField]
    [Tooltip("方向箭头 图片")]
    private Transform arrowsImage;
    [SerializeField]
    [Tooltip("模型动画层")]
    private Transform modeAction;
    /// <summary>
    /// Its fill amount and visibility are driven by showCloneShade, and doRoleCloned hides it when
    /// a clone is made.
    /// </summary>
    [SerializeField]
    [Tooltip("分身遮罩")]
    private Image shandow;
    [SerializeField]
    [Tooltip("角色名字")]
    private TextMesh roleName;
    [SerializeField]
    [Tooltip("拖尾父物体")]
    private Transform tuoweiParent;
    [SerializeField]
    [Tooltip("碰撞效果")]
    private ParticleSystem hitEffects;
    /// <summary>
    /// Shown only by the invincibleState coroutine; the CurrentRoleState setter hides it on every
    /// state change, so leaving InvincibleState always removes it.
    /// </summary>
    [SerializeField]
    [Tooltip("无敌遮罩")]
    private GameObject invincible;

    /// <summary>
    /// Pool key for the trail taken from the tailing pool; doTailingEnqueue returns the trail under
    /// this key, and it is assigned only when a trail is fetched from the pool.
    /// </summary>
    private int tailingResource;
    #endregion

    #region 角色数据
    /// <summary>
    /// 角色类型
    /// </summary>
    [HideInInspector]
    private RoleType _roleType = RoleType.roundRole;
    /// <summary>
    /// 服饰 资源id
    /// </summary>
    private int _skinId = 1;
    /// <summary>
    /// 拖尾 资源id
    /// </summary>
    private int tailingId = 1;
    /// <summary>
    /// 角色数据
    /// </summary>
    private RoleData _roleData;
    #endregion

    #region 角色状态
    /// <summary>
    /// AI控制器
    /// </summary>
    private AIController _controller;
    /// <summary>
    /// 难度属性 数据
    /// </summary>
    private RobotAttributeData _attributeData;
    /// <summary>
    /// 角色移动范围
    /// </summary>
    private Vector2 roleMoveArea = Vector2.zero;
    /// <summary>
    /// 当前移动速度
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// 当时的移动速度加倍倍率
    /// </summary>
    private float _speedUp = 1;
    /// <summary>
    /// AI控制
    /// </summary>
    private bool _isAiControl = true;
    /// <summary>
    /// 状态控制时长
    /// </summary>
    private float controlTimer = 0.35f;
    #endregion

    #region 碰撞检测
    /// <summary>
    /// Rival-team roles currently inside this role's trigger: OnTriggerEnter adds them only if they
    /// are alive, OnTriggerExit removes them, and doMove reads them to push this role away.
    /// </summary>
    private List<Role> triggerStayRoles;
    /// <summary>
    /// Keyed by the other role's GetHashCode; each record holds the last time a rival bump with
    /// that role cost mass, which gives every pair its own one-second cooldown.
    /// </summary>
    private Dictionary<int, CollisionData> collisionTargets;
    #endregion

    #region 跳吃逻辑
    /// <summary>
    /// 是否在跳吃状态
    /// </summary>
    private bool isInWaste = false;
    /// <summary>
    /// 是否连击
    /// </summary>
    private bool isCombo = false;
    /// <summary>
    /// 上次连击时间
    /// </summary>
    private float lastComboTime;
    /// <summary>
    /// 连击次数
    /// </summary>
    private int comboNum;
    #endregion

    #region 小球关系
    /// <summary>
    /// Set by addChildren and cleared by removeChildren and setMaxRole; a non-null value marks this
    /// role as a clone that is pulled toward and merges into this root.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 父级
    /// </summary>
    public Role parent = null;
    /// <summary>
    /// 角色子集
    /// </summary>
    private List<Role> childrenList;
    /// <summary>
    /// 攻击者
    /// </summary>
    private Role aggressor;
    #endregion

    #region 角色状态
    /// <summary>
    /// Write it only through CurrentRoleState so that the matching coroutine is started.
    /// </summary>
    private RoleState _currentRoleState;
    #endregion

    #region 角色功能
    /// <summary>
    /// 变大变小动画变量
    /// </summary>
    private float changeScaleStart = 0;
    /// <summary>
    /// 变大变小动画变量
    /// </summary>
    private float changeScaleDis = 0;
    /// <summary>
    /// 克隆动作开始位置
    /// </summary>
    private Vector3 cloneInitStartPos;
    /// <summary>
    /// 克隆动作结束位置
    /// </summary>
    private Vector3 cloneInitEndPos;

    /// <summary>
    /// 拖尾
    /// </summary>
    private ParticleSystem tuowei;
    /// <summary>
    /// 拖尾 宽度
    /// </summary>
    private Vector2 sizeConstant;
    /// <summary>
    /// 拖尾 长度
    /// </summary>
    private Vector2 lifetimeConstant;
    /// <summary>
    /// 跟随位置
    /// </summary>
    private Vector3 followDis;
    #endregion

    private List<Vector3> drawPoint = new List<Vector3>();

    /// <summary>
    /// 获取角色大小
    /// </summary>
    /// <returns></returns>
    public abstract Vector3 getRoleSize();

    /// <summary>
    /// 控制角色碰撞器是能使用
    /// </summary>
    /// <param name="isUse">True 可以使用</param>
    public abstract void setColliderEnabled(bool isUse);


    /// <summary>
    /// 加速倍率
    /// </summary>
    public float speedUp
    {
        get
        {
            return _speedUp;
        }
    }

    /// <summary>
    /// 角色状态
    /// </summary>
    public RoleState CurrentRoleState
    {
        get
        {
            return _currentRoleState;
        }

        // Every assignment first hides the invincibility overlay. Coroutines are started only
        // while the GameObject is active, because Unity cannot run a coroutine on an inactive
        // object. Normalcy and Die start nothing.
        set
        {
            invincible.SetActive(false);
            _currentRoleState = value;
            // 根据值做一些操作
            if (gameObject.activeSelf)
                switch (value)
                {
                    case RoleState.CloneInitState:
                        StartCoroutine(cloneInitStateMove());
                        break;
                    case RoleState.ContainState:
                        StartCoroutine(containStateMove());
                        break;
                    case RoleState.StopState:
                        StartCoroutine(stopState());
                        break;
                    case RoleState.InvincibleState:
                        {
                            // Deactivating the GameObject on death stops a running wasteOfLife
                            // coroutine and leaves the flag set, so clearing it here lets
                            // updateRoleCubage start a new drain after a respawn or revive.
                            isInWaste = false;
                            if (gameObject.activeSelf)
                            {
                                StartCoroutine(invincibleState());
                            }
                        }
                        break;
                }
        }
    }

    /// <summary>
    /// Awake runs once per object, so these collections persist while a pooled role is reused
    /// through initRole and resetRole.
    /// </summary>
    protected virtual void Awake()
    {
        childrenList = new List<Role>();
        triggerStayRoles = new List<Role>();
        collisionTargets = new Dictionary<int, CollisionData>();
        CurrentRoleState = RoleState.Normalcy;
    }

    #region 角色 数据
    /// <summary>
    /// 角色系统
    /// </summary>
    /// <param name="rt">角色类型</param>
    /// <param name="skinId">服饰 资源id</param>
    /// <param name="tailingId">拖尾 资源id</param>
    /// <param name="rd">角色数据</param>
    public void initRole(RoleType rt, int skinId, int tailingId, RoleData rd = null)
    {
        // Used for fresh roles, clones and respawns alike.
        _roleType = rt;
        this.tailingId = tailingId;
        // Passed data replaces the current data. With none passed, a role that has no data gets
        // new data and a reused role has its data reset, so the eat amount set by revive survives
        // only because revive passes its own data in.
        if (rd != null)
        {
            _roleData = rd;
        }
        else if (_roleData == null)
        {
            _roleData = new RoleData();
        }
        else
        {
            _roleData.reset();
        }
        _roleData.role = this;
        roleName.text = _roleData.name;
        arrows.gameObject.SetActive(false);
        // Every (re)initialisation grants five seconds of invincibility, during which
        // OnTriggerStay skips eating, merging and bumping for this role.
        CurrentRoleState = RoleState.InvincibleState;
        hitEffects.Stop();
        // The trail must exist before setScale runs, because setScale scales the trail through
        // setTailing using the constants captured here.
        initParticleSystem(tailingId);
        initMeshAndMaterial(skinId);
        updateRoleCubage();
        // updateRoleCubage has just armed the grow animation toward cubage; zeroing the distance
        // cancels it so that setScale can jump straight to full size.
        changeScaleDis = 0;
        setScale(roleData.cubage);
        setColliderEnabled(true);
        // Resets the skin speed multiplier to 1.
        speedUpCallBack(false);
    }

    /// <summary>
    /// 初始化拖尾
    /// </summary>
    /// <param name="tailingId">拖尾id</param>
    private void initParticleSystem(int tailingId)
    {
        // An id of 0 means the role has no trail, and the previous trail field is left untouched.
        if (tailingId == 0)
        {
            return;
        }
        this.tailingId = tailingId;
        GameObject tailingGo = null;
        for (int i = 0; i < tuoweiParent.childCount; i++)
        {
            if (tuoweiParent.GetChild(i).gameObject.activeSelf && tuoweiParent.GetChild(i).name.Equals(tailingId + string.Empty))
            {
                tailingGo = tuoweiParent.GetChild(i).gameObject;
                break;
            }
        }

        // A trail still shown under the parent is kept; a hidden one is back in the pool. When no
        // child matched, a trail is taken from the pool by the item's resource id, parented without
        // keeping world position, and named after the trail id.
        if (tailingGo == null)
        {
            ItemData iData = DataManage.Manage.getTable<ItemData>().getData(tailingId);
            tailingResource = iData.resource;
            tailingGo = BaseManage<TailingManage>.Manage.getTailingInPool(tailingResource);
            tailingGo.transform.SetParent(tuoweiParent, false);
            tailingGo.name = tailingId + string.Empty;
        }

        setTailing(1);
        tuowei = tailingGo.GetComponent<ParticleSystem>();
        // The prefab's unscaled size and lifetime ranges are captured so that setTailing always
        // scales from these bases instead of compounding earlier scaling.
        sizeConstant = new Vector2(tuowei.main.startSize.constantMin, tuowei.main.startSize.constantMax);
        lifetimeConstant = new Vector2(tuowei.main.startLifetime.constantMin, tuowei.main.startLifetime.constantMax);
        tailingGo.SetActive(true);
    }

    /// <summary>
    /// 拖尾出队入池
    /// </summary>
    public void doTailingEnqueue()
    {
        // Restores the 1x size before pooling, so the next role that takes this trail captures
        // unscaled constants in initParticleSystem.
        if (tailingId != 0 && tuowei != null)
        {
            setTailing(1);
            BaseManage<TailingManage>.Manage.objectIntoCemetery(tailingResource, tuowei.gameObject);
            tuowei = null;
        }

        // Every trail object still under the trail parent is then hidden, including any that was
        // not pooled.
        for (int i = 0; i < tuoweiParent.childCount; i++)
        {
            tuoweiParent.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置拖尾大小
    /// </summary>
    /// <param name="xs">倍数</param>
    private void setTailing(float xs)
    {
        // Size and lifetime are scaled by the same factor. For example, scale 2 doubles a 0.3–0.5
        // start size to 0.6–1.0 and doubles the lifetime range the same way; with no trail,
        // nothing happens.
        if (tuowei != null)
        {
            ParticleSystem.MainModule tuoweiMain = tuowei.main;
            tuoweiMain.startSize = new ParticleSystem.MinMaxCurve(sizeConstant.x * xs, sizeConstant.y * xs);
            tuoweiMain.startLifetime = new ParticleSystem.MinMaxCurve(lifetimeConstant.x * xs, lifetimeConstant.y * xs);
        }
    }
    /// <summary>       
    /// 初始化正文、服饰 网格、材质
    /// </summary>
    /// <param name="id">服饰 资源id</param>
    private void initMeshAndMaterial(int id)
    {
        _skinId = id;
        ItemData itemData = DataManage.Manage.getTable<ItemData>().getData(id);
        // The material key is built from the item's resource number, so resource 7 gives
        // "Round_7". The renderer, hidden by resetRole, is shown only when the asynchronous
        // callback delivers the material.
        string materialName = string.Format("Round_{0:D}", itemData.resource);
        BaseManage<RoleMaterialManage>.Manage.getMaterialAsync(materialName, (obj)=> 
        {
            meshRenderer.material = obj;
            meshRenderer.gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// 重置角色
    /// </summary>
    public void resetRole()
    {
        // Returns the role to AI control (the setter only hides the arrows in that direction) and
        // hides the mesh until initMeshAndMaterial's callback shows it again.
        if (roleData != null)
        {
            roleData.reset();
        }
        IsAiControl = true;
        meshRenderer.gameObject.SetActive(false);
        setColliderEnabled(true);
    }

    /// <summary>
    /// 角色名字赋值
    /// </summary>
    public void setRoleName()
    {
        roleName.text = _roleData.name;
    }

    /// <summary>
    /// 角色体积数据更新
    /// </summary>
    public void updateRoleCubage()
    {
        // Starts the scale animation toward the current cubage and recomputes the move area from
        // the size at this moment, which setScale later keeps up to date as the animation runs.
        setChangeScale(_roleData.cubage);
        // The half-extent in which the centre may move is the map size minus the role size,
        // halved, so the whole ball stays on the map. A 100 x 60 map and a role size of 4 give ±48
        // on x and ±28 on y.
        roleMoveArea = new Vector2(MapManage.MAP_SIZE.x - getRoleSize().x, MapManage.MAP_SIZE.y - getRoleSize().y) * 0.5f;
        UpSkillState();
        // Only the player's role drains above 600, and isInWaste keeps a second drain coroutine
        // from starting while one runs.
        if (IsAiControl == false && roleData.eatNumReal > 600 && isInWaste == false)
        {
            StartCoroutine(wasteOfLife());
        }
    }

    private void UpSkillState()
    {
        // Only the main role reports its split button state, and the condition mirrors the checks
        // in doRoleCloned: no clone yet, more than 20 eaten, and not dead.
        if (this.Equals(GameManage.Instance.MainRole))
        {
            bool cloneBtnActive = (childrenList.Count < 1 && _roleData.eatNumReal > 20 && !CurrentRoleState.Equals(RoleState.Die));
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleUpSkillState, cloneBtnActive);
        }
    }

    /// <summary>
    /// 角色体积变化
    /// </summary>
    /// <param name="target"></param>
    private void setChangeScale(float target)
    {
        // Records the start scale and the signed distance for Update to animate. If the target
        // equals the current x scale, any animation already running is left unchanged.
        if (target != transform.localScale.x)
        {
            changeScaleStart = transform.localScale.x;
            changeScaleDis = target - changeScaleStart;
        }
    }

    /// <summary>
    /// 设置角色体积
    /// </summary>
    private void setScale(float cs)
    {
        // Scale is uniform. The move area, trail, direction arrow and name label are all updated
        // with it, and the arrow and label shrink as the ball grows so they stay readable.
        transform.localScale = Vector3.one * cs;
        roleMoveArea = new Vector2(MapManage.MAP_SIZE.x - getRoleSize().x, MapManage.MAP_SIZE.y - getRoleSize().y) * 0.5f;
        setTailing(cs);
        // At cs 1 the factor is 1 and at cs 3 it is 1 - 2/10/2 = 0.9.
        float arrowsImageZoom = 1 - (cs - 1) / 10 / 2;
        arrowsImage.localScale = Vector3.one * arrowsImageZoom;
        // At cs 1 the factor is 0.95 * 0.05 = 0.0475 and at cs 3 it is 0.75 * 0.05 = 0.0375.
        float nameZoom = (1 - (cs * 2 - 1) / 10 / 2) * 0.05f;
        roleName.transform.localScale = Vector3.one * nameZoom;
    }
    #endregion

    private void Update()
    {
        //体积动画
        if (changeScaleDis != 0)
        {
            // The change rate is the whole distance per second, so every resize takes about one
            // second whatever its size. Growing from 1 to 3 advances 2 units per second.
            float tempScale = changeScaleDis * Time.deltaTime + transform.localScale.x;

            // The end test depends on direction; on reaching or passing the target, the scale
            // snaps exactly to start plus distance and the animation is cleared.
            bool isEnd = (changeScaleDis < 0f ? (tempScale <= changeScaleStart + changeScaleDis)
                        : (tempScale >= changeScaleStart + changeScaleDis));
            if (isEnd)
            {
                tempScale = changeScaleStart + changeScaleDis;
                changeScaleStart = 0;
                changeScaleDis = 0;
            }
            setScale(tempScale);
        }
        //影子跟随
        if (parent != null && arrows.gameObject.activeSelf == false)
        {
            if (currentSpeed != _roleData.speed)
            {
                // Speed eases toward the data speed by a lerp factor of 1.5 per second of frame
                // time, rather than jumping.
                currentSpeed = Mathf.Lerp(currentSpeed, _roleData.speed, Time.deltaTime * 1.5f);
            }
            Vector3 dir = (parent.transform.localPosition - this.transform.localPosition).normalized;
            // A clone drifts toward its parent at a tenth of its current speed, clamped to the
            // move area, and its own z is kept unchanged.
            Vector3 vector = this.transform.localPosition + dir * currentSpeed * 0.1f * Time.deltaTime;
            vector.x = Mathf.Clamp(vector.x, -roleMoveArea.x, roleMoveArea.x);
            vector.y = Mathf.Clamp(vector.y, -roleMoveArea.y, roleMoveArea.y);
            vector.z = this.transform.localPosition.z;
            this.transform.localPosition = vector;
        }
    }

    /// <summary>
    /// 吃量超过上限时逐步消耗
    /// </summary>
    /// <returns></returns>
    private IEnumerator wasteOfLife()
    {
        // Calls changeEatNum with -1 once per second and ends only once that brings eatNumReal to
        // 600 or below, so 650 takes about 50 seconds to drain.
        isInWaste = true;
        while (roleData.eatNumReal > 600)
        {
            roleData.changeEatNum(false, -1);
            yield return new WaitForSeconds(1);
        }
        isInWaste = false;
    }

    /// <summary>
    /// 克隆分身
    /// </summary>
    /// <param name="amount"></param>
    public void showCloneShade(float amount)
    {
        // fillAmount runs from 0 to 1; the mask is hidden only at exactly 1.
        shandow.gameObject.SetActive(amount != 1);
        shandow.fillAmount = amount;
    }

    #region 属性

    /// <summary>
    /// 角色类型
    /// </summary>
    public RoleType RoleType
    {
        get
        {
            return _roleType;
        }
    }

    /// <summary>
    /// 角色数据
    /// </summary>
    public RoleData roleData
    {
        get
        {
            return _roleData;
        }
    }

    /// <summary>
    /// AI控制器
    /// </summary>
    public AIController controller
    {
        get
        {
            return _controller;
        }
        set
        {
            _controller = value;
        }
    }

    /// <summary>
    /// 难度属性 数据
    /// </summary>
    public RobotAttributeData attributeData
    {
        get
        {
            return _attributeData;
        }
        set
        {
            _attributeData = value;
        }
    }

    /// <summary>
    /// 服饰 资源id
    /// </summary>
    public int SkinId
    {
        get
        {
            return _skinId;
        }
    }

    /// <summary>
    /// 主控角色位置
    /// </summary>
    public Vector3 MainRolePosition
    {
        get
        {
            return transform.position;
        }
    }

    /// <summary>
    /// Ai 控制
    /// <para>
    /// 如果为False 控制权交给玩家
    /// </para>
    /// </summary>
    public bool IsAiControl
    {
        get
        {
            return _isAiControl;
        }
        // The arrows are shown only for the player. Handing the role to the player drops the
        // difficulty data and detaches any AI controller through changeRole(null). Setting true
        // assigns no controller, so the caller must provide one.
        set
        {
            _isAiControl = value;
            arrows.gameObject.SetActive(!_isAiControl);
            if (_isAiControl == false)
            {
                attributeData = null;
                if (controller != null)
                {
                    controller.changeRole(null);
                    controller = null;
                }
            }
        }
    }
    public float zOrder
    {
        // Moves only the model child along z, leaving the role's own transform alone.
        // OnTriggerStay uses it to set -0.1 on the larger of two overlapping same-team roles and 0
        // on the other.
        set
        {
            Vector3 pos = modeAction.localPosition;
            pos.z = value;
            modeAction.localPosition = pos;
        }
    }
    #endregion

    /// <summary>
    /// 获取角色半径
    /// </summary>
    /// <returns></returns>
    public float getRoleRadius()
    {
        // Half the x extent of the size, so the role is treated as a circle.
        return getRoleSize().x * 0.5f;
    }

    /// <summary>
    /// 总吃量计算
    /// </summary>
    /// <returns></returns>
    private float getEatNum()
    {
        // Recursive total over the whole clone tree; revive uses the main role's total to size
        // respawning AI roles.
        float tmp = roleData.eatNumReal;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getEatNum();
        }
        return tmp;
    }

    /// <summary>
    /// 每个Role对象从场景中移除前调用并且计算吃量
    /// </summary>
    public void eatNumUnrealCount()
    {
        // The tree's truncated unreal eat total plus one, clamped to 1..299, selects the
        // AttributeData row whose weight is broadcast. A total of 0 uses row 1, and 500 uses row
        // 299.
        int evalId = getEatNumUnreal()+1;
        evalId = Mathf.Clamp(evalId, 1, 299);
        AttributeData attributeData = DataManage.Manage.getTable<AttributeData>().getData(evalId);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleWeight, attributeData.weight);
    }

    /// <summary>
    ///计算子角色的虚拟吃量
    /// </summary>
    /// <returns></returns>
    private int getEatNumUnreal()
    {
        // Each role's value is truncated before summing, so 2.7 and 1.6 contribute 2 + 1 = 3.
        int tmp = (int)roleData.eatNumUnreal;
        for (int i=0; i< childrenList.Count; i++)
        {
            tmp += childrenList[i].getEatNumUnreal();
        }
        return tmp;
    }

    /// <summary>
    /// 获得得分
    /// </summary>
    /// <returns></returns>
    public float getScore()
    {
        // Summed recursively over the clone tree; getKill, getHit, getHook, getStrike and getCombo
        // total their counters the same way.
        float tmp = roleData.score;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getScore();
        }
        return tmp;
    }

    public int getKill()
    {
        int tmp = roleData.Kill;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getKill();
        }
        return tmp;
    }
    public int getHit()
    {
        int tmp = roleData.Hit;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getHit();
        }
        return tmp;
    }
    public int getHook()
    {
        int tmp = roleData.Hook;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getHook();
        }
        return tmp;
    }
    public int getStrike()
    {
        int tmp = roleData.Strike;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getStrike();
        }
        return tmp;
    }
    public int getCombo()
    {
        int tmp = roleData.Combo;
        for (int i = 0; i < childrenList.Count; i++)
        {
            tmp += childrenList[i].getCombo();
        }
        return tmp;
    }

    /// <summary>
    /// 攻击者昵称
    /// </summary>
    public string Aggressor
    {
        // aggressor is set only when this role is eaten or bumps a rival, so it must be read after
        // one of those has happened.
        get
        {
            return aggressor.roleData.name;
        }
    }

    /// <summary>
    /// 添加承受碰撞力量
    /// </summary>
    /// <param name="point">作用力的方向</param>
    /// <param name="force">作用力的大小</param>
    public void AddDeformingForce(Vector3 point, float force)
    {
        meshDeformer.AddDeformingForce(point, force);
    }

    /// <summary>
    /// 改变碰撞数据
    /// </summary>
    public void changeCollision(CollisionData collisionData)
    {
        // Stores the record back under its key. A key not yet created through getCollisionTarget
        // is ignored.
        if (collisionTargets.ContainsKey(collisionData.collisionTarget))
        {
            collisionTargets[collisionData.collisionTarget] = collisionData;
        }
    }

    /// <summary>
    /// 获取碰撞目标的碰撞数据
    /// </summary>
    /// <param name="collisionTarget"></param>
    /// <returns></returns>
    public CollisionData getCollisionTarget(int collisionTarget)
    {
        // Creates a record on first contact with a target, so callers can always look up a record
        // and then write it back with changeCollision.
        if (!collisionTargets.ContainsKey(collisionTarget))
        {
            CollisionData cd = new CollisionData();
            cd.collisionTarget = collisionTarget;
            collisionTargets.Add(collisionTarget, cd);
        }
        return collisionTargets[collisionTarget];
    }

    /// <summary>
    /// 添加子角色
    /// </summary>
    /// <param name="role"></param>
    public void addChildren(Role role)
    {
        // Rejects duplicates and the role itself. It does not remove the role from an earlier
        // parent's list, so callers such as setMaxRole detach first where needed.
        if (!childrenList.Contains(role) && role != this)//不能自己吃自己分裂的自己
        {
            role.parent = this;
            childrenList.Add(role);
        }
    }
    /// <summary>
    /// 移除子角色
    /// </summary>
    /// <param name="role"></param>
    public void removeChildren(Role role)
    {
        // The child count affects the split button, so its state is refreshed after every removal.
        if (childrenList.Contains(role))
        {
            role.parent = null;
            childrenList.Remove(role);
            UpSkillState();
        }
    }

    /// <summary>
    /// 清理子角色
    /// </summary>
    public void clearChildren()
    {
        //迭代 子元素 是否存在子元素
        for (int i = childrenList.Count - 1; i >= 0; i--)
        {
            // Walks backward because removeChildren shrinks the list. Each child is detached
            // before its RoleDie event, so handlers see it without a parent.
            Role child = childrenList[i];
            removeChildren(child);
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleDie, child);
        }
    }

    /// <summary>
    /// 设置最大角色
    /// </summary>
    /// <param name="defaultRole"></param>
    /// <returns></returns>
    private Role setMaxRole(Role defaultRole)
    {
        // Starts from defaultRole and keeps any of this role's children that is strictly heavier,
        // with ties keeping the earlier one. For example, if this role has mass 30 and a clone has
        // 50, the clone wins.
        Role role = defaultRole;
        
        //迭代 子元素 是否存在子元素
        for (int i = 0; i < childrenList.Count; i++)
        {
            //判断最大
            if (role.roleData.mass < childrenList[i]._roleData.mass)
            {
                role = childrenList[i];
            }
        }

        //判断角色是否需要进行切换角色
        if (role != this)
        {
            if (!defaultRole.CurrentRoleState.Equals(RoleState.Die))
            {
                //将施转化目标加入子集中
                role.addChildren(defaultRole);
            }

            //将角色继承
            role.parent = null;

            //切换角色从父角色中移除
            defaultRole.removeChildren(role);

            //添加父角色子元素
            for (int i = 0; i < childrenList.Count; i++)
            {
                role.addChildren(childrenList[i]);
            }

            //将自身子集删除
            childrenList.Clear();

            // AI control moves with the root: the controller is retargeted, the difficulty data
            // moves, and RoleChange carries {old, new}. For the player, PlayRoleChange announces
            // the new root.
            if (IsAiControl == true)
            {
                //将切换角色设置为Ai控制
                role.controller = this.controller;
                role.controller.changeRole(role);
                role.attributeData = this.attributeData;

                this.controller = null;
                this.attributeData = null;

                Role[] olds = { this, role };
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleChange, olds);
            }
            else
            {
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleChange, role);
            }

        }
        // For the player, the weight is reported from the tree's current root, which is this role
        // when no switch happened.
        if (IsAiControl == false)
        {
            role.eatNumUnrealCount();
        }

        return role;
    }

    /// <summary>
    /// 角色死亡
    /// </summary>
    /// <param name="killByCollision">是被击杀</param>
    public void roleDoDie(bool killByCollision = false)
    {
        // Die is set first so trigger handling and doMove ignore this role and UpSkillState hides
        // the split button. A clone hands its stats to its parent and dies. A lone root either
        // respawns (AI) or waits for revival (player). A root with clones passes control and stats
        // to its heaviest clone and dies.
        CurrentRoleState = RoleState.Die;
        //有父级执行
        if (parent)
        {
            // Switching the role back to AI here only hides its arrows; its controller is left
            // unchanged.
            doAssignToInherit(parent.roleData);
            //将自身从父级移除
            parent.removeChildren(this);
            //将自身模式修改Ai模式
            IsAiControl = true;
            doDie(killByCollision);

        }
        else if (childrenList.Count <= 0)
        {
            //显示Ai击杀玩家信息
            if (aggressor != null)
            {
                List<string> list = new List<string>();
                // "1" marks a player killer and "0" an AI killer; the message is sent unless both
                // sides are AI.
                list.Add(aggressor.IsAiControl ? "0" : "1");   //玩家杀人为 1 Ai杀人为0
                list.Add(aggressor.roleData.name);
                list.Add(this._roleData.name);
                if (!(aggressor.IsAiControl == true && IsAiControl == true))
                {
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleBySlain, list);
                }
            }

            if (IsAiControl == true)
            {
                doDie(killByCollision, true);
                // The AI role shrinks or hides, then Invoke calls revive after the difficulty's
                // reborn delay; endOfRebirth can cancel that pending call.
                Invoke("revive", attributeData.reborn);
            }
            else
            {
                //玩家角色死亡Ai控制权恢复
                Invoke("radioPlayDieEvent", 2);
                SoundManager.Manage.playEffectById((int)SoundClip.Death);
                gameObject.SetActive(false);
                //广播看广告复活   
                Debug.Log("看广告复活");
            }
        }
        else
        {
            // Passing the first clone as the default means the heaviest clone becomes the new root
            // and receives this role's stats.
            Role role = setMaxRole(childrenList[0]);
            doAssignToInherit(role.roleData);
            doDie(killByCollision);
        }
    }

    /// <summary>
    /// 角色假死亡
    /// </summary>
    /// <param name="killByCollision">是否为碰撞杀死</param>
    /// <param name="isFeignDeath">是否为假死亡</param>
    private void doDie(bool killByCollision, bool isFeignDeath = false)
    {
        // Colliders are turned off first so the dying role raises no further trigger events.
        // Collision deaths shrink first; feigned deaths only hide the role; real deaths go
        // straight to the RoleDie event.
        setColliderEnabled(false);
        if (killByCollision)
        {
            StartCoroutine(runDieAction(isFeignDeath));
        }
        else if (isFeignDeath)
        {
            gameObject.SetActive(false);
        }
        else
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleDie, this);
        }
    }

    private IEnumerator runDieAction(bool isFeignDeath)
    {
        if (tuowei != null)
        {
            doTailingEnqueue();
        }
        // The shrink rate is proportional to the starting scale: at scale 3, dropping 4.5 per
        // second reaches 0.15 in about 0.63 seconds. The trail goes back to the pool first so it
        // does not shrink with the ball.
        float dieSpeed = transform.localScale.x;
        while (true)
        {
            transform.localScale = Vector3.one * (transform.localScale.x - dieSpeed * Time.deltaTime * 1.5f);
            yield return new WaitForEndOfFrame();
            if (transform.localScale.x <= 0.15f)
            {
                break;
            }
        }
        if (isFeignDeath)
        {
            gameObject.SetActive(false);
        }
        else
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleDie, this);
        }
    }

    /// <summary>
    /// 用户角色死亡信息通知
    /// </summary>
    private void radioPlayDieEvent()
    {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleDie, null);
    }

    /// <summary>
    /// 分配战绩给继承者
    /// </summary>
    /// <param name="inherit"></param>
    private void doAssignToInherit(RoleData inherit)
    {
        // The score moves and is zeroed here, while the counters are added to the heir without
        // being cleared. A score of 40 passed to an heir holding 10 leaves the heir at 50.
        int scoreTemp = roleData.score;
        roleData.score = 0;
        inherit.score += scoreTemp;
        inherit.Kill += roleData.Kill;
        inherit.Hit += roleData.Hit;
        inherit.Combo += roleData.Combo;
        inherit.Hook += roleData.Hook;
        inherit.Strike += roleData.Strike;
    }

    /// <summary>
    /// 重生结束
    /// </summary>
    public void endOfRebirth()
    {
        // CancelInvoke clears every pending Invoke on this component, including revive and
        // radioPlayDieEvent.
        CancelInvoke();
    }

    private void revive()
    {
        // An AI role returns at least 30 units from the main role, sized relative to the main
        // role's whole tree. A main tree of 200 with an eatNumRange of 0.8 gives 160, rounded up.
        transform.localPosition = randomPos();
        gameObject.SetActive(true);
        float mainEatNum = GameManage.Instance.MainRole.getEatNum();
        roleData.eatNumReal = Mathf.CeilToInt(mainEatNum * attributeData.eatNumRange);
        // Passing the role's own data makes initRole keep the eat amount just set instead of
        // resetting it.
        initRole(this.RoleType, SkinId , tailingId , roleData);
    }

    private Vector3 randomPos()
    {
        Vector3 pos = MapManage.getRandomPositionInMap();

        // Positions closer than 30 units to the main role are drawn again.
        if (Vector3.Distance(pos, GameManage.Instance.MainRole.transform.position) < 30)
        {
            return randomPos();
        }

        return pos;
    }

    /// <summary>
    /// 玩家角色看广告复活
    /// </summary>
    /// <param name="pos"></param>
    public void riseAgain(Vector3 pos)
    {
        // The player's revival restores data through recoveryData and grants five seconds of
        // invincibility, but does not rerun initRole.
        roleData.recoveryData();
        transform.localPosition = pos;
        gameObject.SetActive(true);
        CurrentRoleState = RoleState.InvincibleState;

    }

    /// <summary>
    /// 角色移动
    /// </summary>
    /// <param name="vector"></param>
    public void doMove(Vector3 vector)
    {
        // Zero input hides the arrows and is forwarded to every clone, which then make no doMove
        // step and rely on the drift in Update.
        if (vector.Equals(Vector3.zero))
        {
            arrows.gameObject.SetActive(false);
            //向所有子集发出移动信号
            for (int i = 0; i < childrenList.Count; i++)
            {
                childrenList[i].doMove(vector);
            }
            return;
        }

        // Input moves the role only in Normalcy or InvincibleState, so launch, contain and stop
        // phases ignore steering.
        if (CurrentRoleState.Equals(RoleState.Normalcy) || CurrentRoleState.Equals(RoleState.InvincibleState))
        {

            arrows.up = vector;
            arrows.gameObject.SetActive(!IsAiControl);

            if (currentSpeed != _roleData.speed)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, _roleData.speed, Time.deltaTime * 1.5f);
            }

            //有碰撞物体则进行计算推开力        
            if (triggerStayRoles.Count > 0)
            {
                // Away vectors from every rival closer than the rigid distance are summed,
                // normalised and added to the input. Pressing right into a rival directly to the
                // right adds (-1,0,0) to (1,0,0), cancelling the push into it.
                Vector3 toVector = Vector3.zero;
                for (int i = 0; i < triggerStayRoles.Count; i++)
                {
                    // A dead rival is dropped and the scan ends for this call, so the remaining
                    // rivals are weighed on the next move.
                    if (triggerStayRoles[i].CurrentRoleState.Equals(RoleState.Die))
                    {
                        triggerStayRoles.Remove(triggerStayRoles[i]);
                        break;
                    }

                    float moveDistance = getRoleRadius() + triggerStayRoles[i].getRoleRadius();
                    float roleRadiusVirtualSize = moveDistance * DifferentCampsRigidDistance;     //使角色重叠部分经过推力作用减少，可温和重叠
                    float distance = Vector3.Distance(this.transform.localPosition, triggerStayRoles[i].transform.localPosition);

                    if (distance < roleRadiusVirtualSize)
                    {
                        toVector += this.transform.localPosition - triggerStayRoles[i].transform.localPosition;
                    }
                }
                vector = toVector.normalized + vector;
            }

            // 克隆重合点位，随着时间加速重合
            if (parent != null)
            {
                // Clones get a fixed 0.2 pull toward the parent each call, so a steered group
                // slowly converges and can merge.
                Vector3 cloneVector = (parent.transform.localPosition - this.transform.localPosition).normalized * 0.2f;
                vector += cloneVector;
            }

            // Clones use the parent's multiplier so the whole group moves at the same boost.
            float speedUpNum = parent == null ? _speedUp : parent.speedUp;
            // The step is vector times speed times boost times frame time: speed 5, boost 2, dt
            // 0.02 and a unit vector give 0.2 units.
            Vector3 resultVector = this.transform.localPosition + vector * currentSpeed * speedUpNum * Time.deltaTime;
            resultVector.x = Mathf.Clamp(resultVector.x, -roleMoveArea.x, roleMoveArea.x);
            resultVector.y = Mathf.Clamp(resultVector.y, -roleMoveArea.y, roleMoveArea.y);
            resultVector.z = this.transform.localPosition.z;
            this.transform.localPosition = resultVector;
            //向所有子集发出移动信号
            for (int i = 0; i < childrenList.Count; i++)
            {
                // Children receive the vector already changed by this role's push and pull, then
                // add their own.
                childrenList[i].doMove(vector);
            }
        }

    }

    /// <summary>
    /// 服饰提速
    /// </summary>
    /// <param name="isSpeedUp">是否提速</param>
    public void speedUpCallBack(bool isSpeedUp)
    {
        // The skin boost doubles speed; anything else leaves it at 1x.
        _speedUp = isSpeedUp ? 2 : 1;
    }

    /// <summary>
    /// 角色克隆
    /// </summary>
    /// <param name="percent"></param>
    public void doRoleCloned(float percent)
    {
        // Same conditions as the split button: no clone yet, more than 20 eaten, and not dead.
        if (childrenList.Count < 1 && _roleData.eatNumReal > 20)
        {
            if (!(CurrentRoleState.Equals(RoleState.Die)))
            {
                shandow.gameObject.SetActive(false);

                //克隆出之后分身只需要设置分身的参数，身份控制AIController IsAiControl
                Role clone = SingleClass<GameManage>.Instance.roleManage.createObject((int)_roleType);
                // Control mode is copied before initRole, so a player clone shows its arrows and
                // has no AI controller.
                clone.IsAiControl = IsAiControl;
                clone.initRole(_roleType, _skinId, tailingId, roleData.shadowClone(percent));
                addChildren(clone);
                // setMaxRole may make the new clone the root if it is heavier than this role.
                setMaxRole(this);

                // The clone is launched 7 units along the current arrow direction over
                // controlTimer, 0.35 seconds by default.
                clone.cloneInitStartPos = transform.localPosition;
                clone.cloneInitEndPos = transform.localPosition + arrows.up * 7;
                clone.CurrentRoleState = RoleState.CloneInitState;
            }
        }
    }

    /// <summary>
    /// 克隆移动
    /// </summary>
    /// <returns></returns>
    private IEnumerator cloneInitStateMove()
    {
        this.transform.position = cloneInitStartPos;
        float dur = 0;
        Vector3 startPos = this.transform.localPosition;
        Vector3 endPos = cloneInitEndPos;

        arrows.up = (endPos - startPos).normalized;
        arrows.gameObject.SetActive(true);

        // The loop also ends when a collision moves the clone out of CloneInitState into StopState
        // or ContainState.
        while (CurrentRoleState.Equals(RoleState.CloneInitState))
        {
            if (dur <= controlTimer)
            {
                dur += Time.deltaTime;
                this.transform.localPosition = Vector3.Lerp(startPos, endPos, dur / controlTimer);
                yield return null;
            }
            else
            {
                // This branch does not yield, so the while condition fails at once and the
                // coroutine ends.
                CurrentRoleState = RoleState.Normalcy;
                arrows.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// 包含移动
    /// </summary>
    /// <returns></returns>
    private IEnumerator containStateMove()
    {
        // Slides by the followDis offset that OnTriggerStay stored before switching the state,
        // then returns to Normalcy.
        float dur = 0;
        Vector3 startPos = this.transform.position;
        Vector3 endPos = this.transform.position + followDis;
        arrows.up = (endPos - startPos).normalized;
        arrows.gameObject.SetActive(true);

        while (dur <= controlTimer)
        {
            dur += Time.deltaTime;
            this.transform.position = Vector3.Lerp(startPos, endPos, dur / controlTimer);
            yield return null;
        }
        CurrentRoleState = RoleState.Normalcy;
        arrows.gameObject.SetActive(false);
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    /// <returns></returns>
    private IEnumerator stopState()
    {
        // Holds the role for controlTimer, during which doMove ignores input.
        yield return new WaitForSeconds(controlTimer);
        CurrentRoleState = RoleState.Normalcy;
    }

    /// <summary>
    /// 无敌移动
    /// </summary>
    /// <returns></returns>
    private IEnumerator invincibleState()
    {
        // Five seconds in which OnTriggerStay ignores this role for eating, merging and bumping.
        invincible.SetActive(true);
        yield return new WaitForSeconds(5);
        CurrentRoleState = RoleState.Normalcy;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only tagged, living rival-team roles are tracked for push-apart, and the player's role
        // plays a contact sound.
        if (other.transform.CompareTag(RoleTypeTag.roundRole) || other.transform.CompareTag(RoleTypeTag.squareRole))
        {
            Role role = other.gameObject.GetComponent<Role>();

            if ((role != null) && role.RoleType != this.RoleType)
            {
                if (!role.CurrentRoleState.Equals(RoleState.Die))
                {
                    if (!_isAiControl)
                    {
                        SoundManager.Manage.playEffectById((int)SoundClip.hit);
                    }
                    triggerStayRoles.Add(role);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag(RoleTypeTag.roundRole) || other.transform.CompareTag(RoleTypeTag.squareRole))
        {
            Role role = other.gameObject.GetComponent<Role>();
            if (role != null)
            {
                // Removal ignores team and is a no-op for roles that were never added.
                triggerStayRoles.Remove(role);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // A paused game skips all overlap handling.
        if (GameManage.Instance.GameStop)
            return;
        if (other.transform.CompareTag(RoleTypeTag.roundRole) || other.transform.CompareTag(RoleTypeTag.squareRole))
        {
            Role otherRole = other.gameObject.GetComponent<Role>();
            if (otherRole == null) return;

            //控制大球遮挡逻辑
            if (RoleType == otherRole.RoleType)
            {
                //根据体积大小决定层级顺序
                if (otherRole.roleData != null && _roleData.cubage >= otherRole.roleData.cubage)
                {
                    zOrder = -0.1f;
                    otherRole.zOrder = 0;
                }
            }


            // Invincibility or death on either side blocks eating, merging, bumping and
            // deformation for this pair.
            if (otherRole.CurrentRoleState.Equals(RoleState.InvincibleState) || CurrentRoleState.Equals(RoleState.InvincibleState)
            || otherRole.CurrentRoleState.Equals(RoleState.Die) || CurrentRoleState.Equals(RoleState.Die)) return;

            if (RoleType == otherRole.RoleType)//是同阵营
            {
                // Deformation applies only when the other role is at least as big. The ray's hit
                // distance divided by this radius gives frc, and a hit inside the radius yields
                // force (1 - frc) * 5, clamped to 0.01..5. A hit at 0.4 of the radius gives 3.
                if (otherRole.roleData != null && otherRole.roleData.cubage >= _roleData.cubage)
                {
                    //计算检测点相对中心点坐标
                    float circleDeformingForceSize = 5;
                    Vector3 vec = (otherRole.transform.position - transform.position).normalized;
                    if (Physics.Raycast(transform.position, vec, out RaycastHit hit))
                    {
                        float distance = Vector3.Distance(hit.point, transform.position);
                        float frc = distance / getRoleRadius();
                        if (frc < 1)
                        {
                            float curveT = Mathf.Clamp01(1 - frc);
                            float force = curveT * circleDeformingForceSize;
                            force = Mathf.Clamp(force, 0.01f, circleDeformingForceSize);
                            Vector3 point = hit.point;
                            point += hit.normal * 0.5f;
                            otherRole.AddDeformingForce(point, force);
                        }
                    }
                }

                // While a parent and its own clone overlap during a launch, nothing is merged or
                // eaten.
                if (childrenList.Contains(otherRole) && (CurrentRoleState.Equals(RoleState.CloneInitState) || otherRole.CurrentRoleState.Equals(RoleState.CloneInitState)))
                {
                    //表示碰撞之间存再父子关系且沪撞球有处于分裂克隆状态中则不会消耗体重
                    return;
                }
                if (otherRole.roleData != null)
                {
                    bool isFatherAndSon = false;
                    if (otherRole.parent == null)
                    {
                        if (parent != null && parent.Equals(otherRole))
                        {
                            isFatherAndSon = true;
                        }
                    }
                    else if (otherRole.parent.Equals(this))
                    {
                        isFatherAndSon = true;
                    }

                    if (isFatherAndSon == true)//父子球 消耗合并
                    {
                        // Only the root absorbs a clone, once the centres are within half the
                        // summed radii. Radii 2 and 1 need a distance of 1.5 or less. The clone's
                        // stats move to this role through roleDoDie, and its eat amount is added.
                        if (parent == null)
                        {
                            float moveDistance = getRoleRadius() + otherRole.getRoleRadius();
                            float distance = Vector3.Distance(this.transform.localPosition, other.transform.localPosition);
                            if (distance <= moveDistance * 0.5f)
                            {
                                otherRole.roleDoDie();
                                _roleData.changeEatNum(false, otherRole.roleData.eatNumReal);
                            }
                        }
                    }
                    else if (_roleData.mass >= otherRole.roleData.mass * 1.3f)// 非父子球 吃
                    {
                        //判断两个球是否重合
                        float moveDistance = getRoleRadius() + otherRole.getRoleRadius();
                        float distance = Vector3.Distance(this.transform.localPosition, other.transform.localPosition);
                        if (distance <= moveDistance * 0.5f)
                        {
                            // The gain shrinks as the eater grows: from 300 it keeps 20%, from 200
                            // 40%, from 80 60%, from 40 80%, and below 40 all of it. An eater of
                            // 250 eating 47 computes (int)18.8 = 18.
                            float discountedEatNum = 0;
                            if (_roleData.mass >= 300)
                            {
                                discountedEatNum = (int)(otherRole.roleData.eatNumReal * 0.2f);
                            }
                            else if (_roleData.mass >= 200)
                            {
                                discountedEatNum = (int)(otherRole.roleData.eatNumReal * 0.4f);
                            }
                            else if (_roleData.mass >= 80)
                            {
                                discountedEatNum = (int)(otherRole.roleData.eatNumReal * 0.6f);
                            }
                            else if (_roleData.mass >= 40)
                            {
                                discountedEatNum = (int)(otherRole.roleData.eatNumReal * 0.8f);
                            }
                            else
                            {
                                discountedEatNum = otherRole.roleData.eatNumReal;
                            }

                            // Set before the kill so roleDoDie can name this role in the kill
                            // message.
                            otherRole.aggressor = this;
                            otherRole.roleDoDie();
                            StartCoroutine(batchAddEatNum(discountedEatNum));
                        }
                    }
                }
            }
            else
            {
                //不是同阵营的
                //需要根据总体重进行掉血

                //通过碰撞目标的hash码得到碰撞数据
                CollisionData cd = getCollisionTarget(otherRole.GetHashCode());

                // Both roles stamp the same time, so whichever side's OnTriggerStay runs first
                // takes the bump and the other side fails this check within that second.
                if (Time.realtimeSinceStartup - cd.lastChangeTime >= 1f)
                {
                    Vector3 hitDir = otherRole.transform.position - this.transform.position;
                    // Both hit effects play at the midpoint between the centres.
                    hitEffects.transform.position = this.transform.position + hitDir * 0.5f;
                    otherRole.hitEffects.transform.position = this.transform.position + hitDir * 0.5f;
                    hitEffects.Play();
                    otherRole.hitEffects.Play();

                    // Each side loses 30% of the larger eat amount, rounded up and at least 1.
                    // With 50 against 20 the loss is 15 each.
                    float num = _roleData.eatNumReal >= otherRole.roleData.eatNumReal ? _roleData.eatNumReal
                                                                                        : otherRole.roleData.eatNumReal;
                    num = -Mathf.Max(1, Mathf.CeilToInt(num * 0.3f));

                    //碰撞兼容
                    float bumpingNum1 = num;
                    float bumpingNum2 = num;
                    // If only one side would stay above zero, that side loses half. With 50
                    // against 10 and a loss of -15, this side takes CeilToInt(-7.5) = -7, since
                    // ceiling rounds negative values toward zero.
                    if (_roleData.eatNumReal + num > 0 && otherRole.roleData.eatNumReal + num < 0)
                    {
                        bumpingNum1 = Mathf.CeilToInt(num * 0.5f);
                    }
                    if (_roleData.eatNumReal + num < 0 && otherRole.roleData.eatNumReal + num > 0)
                    {
                        bumpingNum2 = Mathf.CeilToInt(num * 0.5f);
                    }


                    // Each side records the other as aggressor for a possible kill message.
                    aggressor = otherRole;
                    _roleData.changeEatNum(false, bumpingNum1);

                    cd.lastChangeTime = Time.realtimeSinceStartup;
                    changeCollision(cd);



                    otherRole.aggressor = this;
                    otherRole.roleData.changeEatNum(false, bumpingNum2);

                    CollisionData cd1 = otherRole.getCollisionTarget(this.GetHashCode());
                    cd1.lastChangeTime = Time.realtimeSinceStartup;
                    otherRole.changeCollision(cd1);


                    // This role is nudged 0.01 units toward the other.
                    Vector3 dis = (otherRole.transform.position - this.transform.position).normalized;

                    this.transform.position = this.transform.position + (dis * 0.01f);

                    _roleData.changeScore(false, false);
                    otherRole.roleData.changeScore(false, false);
                    // A side whose eat amount went negative credits the other through
                    // changeScore(true, false).
                    if (_roleData.eatNumReal < 0)
                    {
                        otherRole.roleData.changeScore(true, false);
                    }
                    if (otherRole.roleData.eatNumReal < 0)
                    {
                        hitEffects.Play();
                        roleData.changeScore(true, false);

                    }

                    //统计击落
                    //连击逻辑处理
                    if (GameManage.Instance.MainRole.Equals(this) || GameManage.Instance.MainRole.Equals(otherRole))
                    {
                        if (GameManage.Instance.MainRole.isCombo)
                        {
                            if ((Time.realtimeSinceStartup - GameManage.Instance.MainRole.lastComboTime <= 5))
                            {
                                GameManage.Instance.MainRole.comboNum++;
                                GameManage.Instance.MainRole.roleData.Combo++;
                                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleCombo, GameManage.Instance.MainRole.comboNum);
                            }
                            else
                            {
                                GameManage.Instance.MainRole.comboNum = 0;
                            }
                        }
                        else
                        {
                            GameManage.Instance.MainRole.isCombo = true;
                        }

                        GameManage.Instance.MainRole.lastComboTime = Time.realtimeSinceStartup;
                    }
                }

                // A launching role that hits a rival: as root, its clones slide onto it and it
                // stops, counting a Strike. As a clone, its parent stops, it slides the full
                // offset back to the parent, and the rival is dragged 90% of that offset, counting
                // a Hook.
                if (CurrentRoleState.Equals(RoleState.CloneInitState) == true)
                {
                    //如果被克隆分身存在子集
                    if (parent == null)
                    {
                        for (int i = 0; i < childrenList.Count; i++)
                        {
                            childrenList[i].followDis = this.transform.position - childrenList[i].transform.position;
                            childrenList[i].CurrentRoleState = RoleState.ContainState;
                        }
                        CurrentRoleState = RoleState.StopState;
                        roleData.Strike++;
                    }
                    //存在父级
                    else
                    {
                        parent.CurrentRoleState = RoleState.StopState;
                        Vector3 newFollowDis = (parent.transform.position - this.transform.position);
                        followDis = newFollowDis;
                        otherRole.followDis = newFollowDis * 0.9f;
                        this.CurrentRoleState = RoleState.ContainState;
                        otherRole.CurrentRoleState = RoleState.ContainState;
                        roleData.Hook++;
                    }
                }
                else if (otherRole.CurrentRoleState.Equals(RoleState.CloneInitState) == true)
                {
                    //分身的子。克隆
                    if (otherRole.parent == null)
                    {
                        for (int i = 0; i < otherRole.childrenList.Count; i++)
                        {
                            otherRole.childrenList[i].followDis = otherRole.transform.position - otherRole.childrenList[i].transform.position;
                            otherRole.childrenList[i].CurrentRoleState = RoleState.ContainState;
                        }
                        otherRole.CurrentRoleState = RoleState.StopState;
                        otherRole.roleData.Strike++;
                    }
                    else
                    {
                        otherRole.parent.CurrentRoleState = RoleState.StopState;
                        Vector3 otherFollowDis = (otherRole.parent.transform.position - otherRole.transform.position);
                        otherRole.followDis = otherFollowDis;
                        followDis = otherFollowDis * 0.9f;
                        otherRole.CurrentRoleState = RoleState.ContainState;
                        this.CurrentRoleState = RoleState.ContainState;
                        otherRole.roleData.Hook++;
                    }
                }
            }
        }
        else if (other.transform.CompareTag("Food"))
        {
            //判断两个点的距离
            float distance = Vector3.Distance(other.transform.position, transform.position);
            float discount = getRoleRadius() * 0.8f;
            if (distance < discount)
            {
                Food food = other.gameObject.GetComponent<Food>();
                if (food != null)
                {
                    if (!_isAiControl)
                    {
                        SoundManager.Manage.playEffectById((int)SoundClip.Eat);
                    }
                    food.doDie();
                    _roleData.changeEatNum(true, 1);
                }
            }
        }
    }

    /// <summary>
    /// 追加吃量
    /// </summary>
    /// <param name="eatNum"></param>
    /// <returns></returns>
    private IEnumerator batchAddEatNum(float eatNum)
    {
        // The amount is added one step per frame in shares of 4, 3, 2, 1 below 20, otherwise of 10
        // down to 1, so the steps sum to the amount. The score is then updated once.
        float count = eatNum < 20 ? 4 : 10;      
        float shares = count * (count + 1) / 2;
        while (count > 0)
        {
            _roleData.changeEatNum(false, eatNum * count / shares);
            count--;
            yield return new WaitForEndOfFrame();
        }
        roleData.changeScore(true, true);
    }

    /// <summary>
    /// Editor-only debug drawing that needs at least three points: a line between the first two and
    /// a sphere at the third.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (drawPoint.Count >= 3)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(drawPoint[0], drawPoint[1]);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(drawPoint[2], 0.1f);
        }
    }
}
