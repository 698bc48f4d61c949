/*
 * Keeps the list of robot root roles for the current round and, while RunAI is set, makes each one
 * think and then act once per frame. initAI hands the previous round's robots back to roleManage
 * and builds new ones from RobotAttributeData rows, each with an AIController, a random name and
 * the row's eat count. The RoleChange listener replaces a robot's entry with the role that takes
 * it over, so the list follows the robot's current root. getMonitoringRangeRole searches the same
 * list plus the main role.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI管理器：创建机器人角色，每帧驱动它们的 AIController
/// </summary>
public class AIManage : MonoBehaviour
{
    public static AIManage Manage = null;

    /// <summary>
    /// AI运行标识位（由 GameManage 按游戏状态设置）
    /// </summary>
    [HideInInspector]
    public bool RunAI;

    /// <summary>
    /// 机器人角色（每个机器人的根角色）
    /// </summary>
    private List<Role> aiRoleList;

    /// <summary>
    /// 本帧要驱动的角色（排行榜会在驱动过程中重排 aiRoleList）
    /// </summary>
    private List<Role> updateRoleList;

    public List<Role> AiRoleList
    {
        get
        {
            return aiRoleList;
        }
    }

    private void Awake()
    {
        Manage = this;
        aiRoleList = new List<Role>();
        updateRoleList = new List<Role>();
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.RoleChange, onRoleChange);
    }

    /// <summary>
    /// 初始化本局机器人
    /// </summary>
    /// <param name="robotIds">机器人id</param>
    public void initAI(int[] robotIds)
    {
        //回收上一局的机器人和它们的分身（包括等待复活的）
        RoleManage roleManage = SingleClass<GameManage>.Instance.roleManage;
        for (int i = 0; i < aiRoleList.Count; i++)
        {
            Role oldRole = aiRoleList[i];
            if (oldRole == null)
            {
                continue;
            }
            oldRole.endOfRebirth();
            oldRole.clearChildren();
            roleManage.doRoleDie(oldRole);
        }
        aiRoleList.Clear();

        DataTable<RobotNameData> nameTable = DataManage.Manage.getTable<RobotNameData>();
        for (int i = 0; i < robotIds.Length; i++)
        {
            // Every id in robotIds must have a RobotAttributeData row: getData gives null for a
            // missing id, and robot is used below without a check.
            RobotAttributeData robot = DataManage.Manage.getTable<RobotAttributeData>().getData(robotIds[i]);

            Role role = roleManage.createObjectOnRandomPosition(robot.camp);
            role.attributeData = robot;
            role.IsAiControl = true;
            role.controller = new AIController(role, robot.getActionArray);

            RoleData roleData = new RoleData();
            // Random.Range with ints leaves out the upper bound: with 20 name rows it picks 1 to
            // 20, so name ids must run from 1 to Count with no gaps or getData returns null here.
            roleData.name = nameTable.getData(Random.Range(1, nameTable.table.Count + 1)).name;
            roleData.eatNumReal = robot.eatNum;
            roleData.eatNumUnreal = robot.eatNum;

            // camp is cast straight to RoleType, so the camp numbers in the table must match
            // RoleType values.
            role.initRole((RoleType)robot.camp, robot.getSkin(), robot.getTailing(), roleData);
            aiRoleList.Add(role);
        }
    }

    /// <summary>
    /// 取消所有机器人的待复活
    /// </summary>
    public void endOfRebirth()
    {
        for (int i = 0; i < aiRoleList.Count; i++)
        {
            if (aiRoleList[i] != null)
            {
                aiRoleList[i].endOfRebirth();
            }
        }
    }

    /// <summary>
    /// 获取范围内最近的角色（机器人或玩家）
    /// </summary>
    /// <param name="role">搜索者</param>
    /// <param name="range">范围</param>
    /// <param name="isSame">true 同阵营，false 不同阵营</param>
    public Role getMonitoringRangeRole(Role role, float range, bool isSame)
    {
        Role result = null;
        // Starting minDis at range means only targets strictly closer than range can win; a target
        // at exactly range, or no match at all, leaves result null.
        float minDis = range;
        // The loop runs one step past the list: with 3 robots, i from 0 to 2 reads robots and i =
        // 3 reads the main role, so the player is searched too.
        for (int i = 0; i <= aiRoleList.Count; i++)
        {
            Role target = i < aiRoleList.Count ? aiRoleList[i] : SingleClass<GameManage>.Instance.MainRole;
            if (target == null || target == role || !isLiveRoot(target))
            {
                continue;
            }
            if ((target.RoleType == role.RoleType) != isSame)
            {
                continue;
            }
            float distance = Vector3.Distance(role.transform.position, target.transform.position);
            if (distance < minDis)
            {
                minDis = distance;
                result = target;
            }
        }
        return result;
    }

    /// <summary>
    /// 角色在场、未死亡、且是根角色
    /// </summary>
    private bool isLiveRoot(Role role)
    {
        return role.gameObject.activeInHierarchy && role.parent == null && !role.CurrentRoleState.Equals(RoleState.Die);
    }

    /// <summary>
    /// 机器人根角色切换（分身接管）：列表中的旧角色换成新角色
    /// </summary>
    /// <param name="obj">Role[] {旧, 新}</param>
    private void onRoleChange(object obj)
    {
        Role[] roles = (Role[])obj;
        // Only robot entries are swapped; a change whose old role is not listed, such as the
        // player, is ignored. If the new role is already listed, the old slot is removed instead,
        // so that role is not driven twice per frame.
        int index = aiRoleList.IndexOf(roles[0]);
        if (index < 0)
        {
            return;
        }
        if (aiRoleList.Contains(roles[1]))
        {
            aiRoleList.RemoveAt(index);
        }
        else
        {
            aiRoleList[index] = roles[1];
        }
    }

    private void Update()
    {
        if (!RunAI)
        {
            return;
        }
        // Walking a copy lets handlers run by doThinking or doSomething change aiRoleList without
        // breaking this loop; a robot added mid-frame waits for the next frame.
        updateRoleList.Clear();
        updateRoleList.AddRange(aiRoleList);
        for (int i = 0; i < updateRoleList.Count; i++)
        {
            Role role = updateRoleList[i];
            if (!canControl(role))
            {
                continue;
            }
            role.controller.doThinking();
            //思考过程中角色可能死亡或被分身接管
            if (!RunAI || !canControl(role))
            {
                continue;
            }
            role.controller.doSomething();
        }
    }

    /// <summary>
    /// 角色可被 AI 驱动
    /// </summary>
    private bool canControl(Role role)
    {
        return role != null && role.controller != null && isLiveRoot(role);
    }
}
