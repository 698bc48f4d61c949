/*
 * Drives a computer-controlled Role. It cycles through a fixed list of RobotActionData entries and
 * turns each into an AIControllerState that holds until a real-time deadline. It steers by writing
 * a unit direction vector. doThinking picks a new state once lastEndTime passes (or after a
 * handler resets it to 0), runs the skill timers, then updates orientationVec for the current
 * state; doSomething moves the role along that vector. Both do nothing while the role is dead or
 * has a parent, and targetRole, actionData and lastEndTime carry the choice over to the steering
 * step.
 */
using UnityEngine;
using System;

public class AIController
{
    AIControllerState _controllerState;

    Food food;

    /// <summary>
    /// Search radius handed to FoodManage when looking for the nearest food.
    /// </summary>
    float minDis = 5;

    /// <summary>
    /// Unit direction, or zero, written by doThinking and read by doSomething each time it moves
    /// the role.
    /// </summary>
    Vector3 orientationVec;

    bool isSpeedUp=false;

    /// <summary>
    /// Real time at which the current speed-up ends; the cooldown for the next speed-up is counted
    /// from this moment.
    /// </summary>
    float endUpTime=0;

    float lastUsingCloneTime=0;

    /// <summary>
    /// Real time when the current state expires; doThinking picks a new state once it passes, and
    /// setting it to 0 forces a new pick on the next call.
    /// </summary>
    float lastEndTime;

    RobotActionData actionData;

    RobotActionData[] actionArray;

    /// <summary>
    /// Kept between thinking passes: cases 3 and 4 of thinkingAction test the target left by an
    /// earlier action instead of searching.
    /// </summary>
    Role targetRole;

    Role role;

    float orientationChangeTime = 0;

    /// <summary>
    /// Set once a same-type Track target is within 4 units, so the role drifts instead of pushing
    /// into it; cleared beyond 5 units or when case 6 is chosen.
    /// </summary>
    bool isMerge = false;

    float randomTime = 0;

    /// <summary>
    /// Starts at -1 so the first thinking pass picks entry 0.
    /// </summary>
    int lastActionIndex = -1;

    /// <summary>
    /// Last real time orientationVec was non-zero; doSomething uses it to detect a stall.
    /// </summary>
    float pauseStartTime = 0;

    /// <summary>
    /// Resolves each action id once through the RobotActionData table; the order of actionIdArray
    /// is the order thinkingAction cycles through, and starting in EatFood also clears food through
    /// the setter.
    /// </summary>
    public AIController(Role role,int[] actionIdArray)
    {
        this.role = role;

        actionArray = new RobotActionData[actionIdArray.Length];

        for (int i = 0; i < actionIdArray.Length; i++)
        {
            actionArray[i] = DataManage.Manage.getTable<RobotActionData>().getData(actionIdArray[i]);
        }

        controllerState = AIControllerState.EatFood;
    }
    /// <summary>
    /// 机器人行动状态
    /// </summary>
    /// <value>The state of the controller.</value>
    AIControllerState controllerState
    {
        get
        {
            return _controllerState;
        }
        set
        {
            _controllerState = value;
            // Entering EatFood drops the remembered food so doThinking searches for the nearest
            // one again.
            switch (controllerState)
            {
	            case AIControllerState.EatFood:
		            food = null;
		            break;
	            case AIControllerState.LookForSame:
		            break;
	            case AIControllerState.LookForDif:
		            break;
            }
        }
    }
    /// <summary>
    /// 角色思考下一个动作
    /// </summary>
    /// <returns>The action.</returns>
    AIControllerState thinkingAction()
    {
        // EatFood is the result whenever no case overrides it, including the early return below.
        AIControllerState state = AIControllerState.EatFood;
        // Wraps around the list: with three actions the index runs 0, 1, 2, 0, and so on.
        lastActionIndex++;
        
        lastActionIndex = lastActionIndex >= actionArray.Length ? 0 : lastActionIndex;

        actionData  = actionArray[lastActionIndex];

        bool continueSearch = true;
        switch (actionData.parameter)
        {
            case 1:
                // The search radius grows with size: monitoringRange 10 and eatNumReal 6 give 13.
                // The found role is only chased if it is alive and this role's eatNumReal exceeds
                // getCondition[0].
                targetRole = AIManage.Manage.getMonitoringRangeRole(role, actionData.monitoringRange + role.roleData.eatNumReal / 2f,true);			
                if (targetRole != null) {
                    if (!targetRole.CurrentRoleState.Equals(RoleState.Die) && role.roleData.eatNumReal > actionData.getCondition[0])
                    {
                        continueSearch = false;

                        state = AIControllerState.LookForSame;
                    }						
                }
                break;
            case 2:
                // Same test as case 1 but with the search flag false, leading to LookForDif.
                targetRole = AIManage.Manage.getMonitoringRangeRole(role, actionData.monitoringRange + role.roleData.eatNumReal / 2f, false);			
                if (targetRole != null) {
                    if (!targetRole.CurrentRoleState.Equals(RoleState.Die) && role.roleData.eatNumReal > actionData.getCondition[0])
                    {
                        continueSearch = false;

                        state = AIControllerState.LookForDif;
                    }
                }
                break;
            case 3:

                // No new search here; the test uses whatever targetRole an earlier action left.
                // Elude is chosen when this role's eatNumReal divided by the target's falls below
                // getCondition[1].
                if (targetRole != null)
                {
                    if (!targetRole.CurrentRoleState.Equals(RoleState.Die) && role.roleData.eatNumReal / targetRole.roleData.eatNumReal < actionData.getCondition[1])
                    {
                        continueSearch = false;

                        state = AIControllerState.Elude;
                    }                    
                }
                break;
            case 4:
                // The reverse of case 3: TrackAI when the same ratio exceeds getCondition[1].
                if (targetRole != null) {
                    if (!targetRole.CurrentRoleState.Equals(RoleState.Die) && role.roleData.eatNumReal / targetRole.roleData.eatNumReal > actionData.getCondition[1])
                    {
                        continueSearch = false;
                        state = AIControllerState.TrackAI;
                    }
                }
                break;
            case 5:
                // EatFood only when eatNumReal is at most getCondition[0]; otherwise the condition
                // counts as unmet.
                if (role.roleData.eatNumReal <= actionData.getCondition[0])
                {
                    continueSearch = false;
                    state = AIControllerState.EatFood;
                }
                break;
            case 6:
                // Always succeeds: targets the player's main role and clears isMerge so Track
                // starts by approaching.
                targetRole = SingleClass<GameManage>.Instance.MainRole;
                isMerge = false;
                continueSearch = false;
                state = AIControllerState.Track;
                break;
            case 8:
                // Idle is chosen even if the search finds nothing; doThinking then wanders and
                // keeps searching.
                targetRole = AIManage.Manage.getMonitoringRangeRole(role, actionData.monitoringRange + role.roleData.eatNumReal / 2f, true);			
                continueSearch=false;
                state = AIControllerState.Idle;
                break;
            default:
                // Any parameter not handled above falls back to EatFood.
                continueSearch = false;
        
                state = AIControllerState.EatFood;                
                break;
        }
        if (continueSearch)
        {
            // doThinking only calls this while role.parent is null, so from there an unmet
            // condition ends here with EatFood for this action's time; only a living role with a
            // parent makes it recurse and test the next action.
            if (role == null || role.parent == null || role.CurrentRoleState.Equals(RoleState.Die))
            {
                lastEndTime = UnityEngine.Time.realtimeSinceStartup + actionData.time;

                return state;
            }
            else
            {
                return thinkingAction();
            }
        }
        else
        {
            // The chosen state lasts actionData.time seconds of real time unless a handler in
            // doThinking resets lastEndTime to 0.
            lastEndTime = UnityEngine.Time.realtimeSinceStartup + actionData.time;

            return state;
        }
    }

    /// <summary>
    /// Meant to be called repeatedly; each call may choose a new state, then refreshes skills and
    /// the steering vector for the current state.
    /// </summary>
    public void doThinking()
    {        
        if(role.CurrentRoleState.Equals(RoleState.Die)||role.parent!=null){
            return;
        }
        if (UnityEngine.Time.realtimeSinceStartup > lastEndTime) {

            controllerState=thinkingAction();
        }

        // Every state except EatFood and Idle needs a living target; if it is gone, force a new
        // choice next call and skip steering, which also keeps upDateSkill and the switch below
        // from reading a null target in the chasing states.
        if (!controllerState.Equals(AIControllerState.EatFood) && !controllerState.Equals(AIControllerState.Idle) && (targetRole == null || targetRole.CurrentRoleState.Equals(RoleState.Die)))
        {
            lastEndTime = 0;
            return;
        }
        upDateSkill();
        switch (controllerState)
        {
            case AIControllerState.EatFood:
                // Searches only when no food is remembered or it was deactivated, so a chosen food
                // is followed until it disappears.
                if (food == null||!food.gameObject.activeSelf)
                {
                    food = FoodManage.Manage.getMinDisFood (role.MainRolePosition, minDis);
                    // isRandomDirection restarts its timer when read, and because of
                    // short-circuiting it is only read when no food was found, so the random
                    // heading changes at most once per random interval.
                    if (food == null && isRandomDirection)
                    {
                        orientationVec = towardTheTarget(MapManage.getRandomPositionInMap());
                    }					                    
                    else if (food != null && food.gameObject.activeSelf)
                    {
                        orientationVec = towardTheTarget(food.transform.position);
                    }
                }            		
                break;
            case AIControllerState.Track:
                if (role.RoleType.Equals(targetRole.RoleType))
                {
                    // Merge handling applies only to a same-type target of similar size: at ratio
                    // 1.2 the role approaches, then wanders once within 4 units; at ratio 1.5 it
                    // chases directly.
                    if (role.roleData.eatNumReal / targetRole.roleData.eatNumReal < 1.3f)
                    {
                        if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, 4) && !isMerge)
                        {
                            isMerge = true;
                        }

                        if (isMerge)
                        {
                            if (isRandomDirection)
                            {
                                // onUnitSphere can have a z part; towardTheTarget normalizes the
                                // full 3D difference.
                                Vector3 vec = role.MainRolePosition + UnityEngine.Random.onUnitSphere;

                                orientationVec = towardTheTarget(vec);
                            }
                        }
                        else
                        {
                            orientationVec = towardTheTarget(targetRole.MainRolePosition);
                        }

                        // Moving beyond 5 units clears isMerge so the role approaches again on a
                        // later call.
                        if (UnityEngine.Vector3.Distance(role.MainRolePosition, targetRole.MainRolePosition) > 5)
                        {
                            isMerge = false;
                        }
                    }
                    else
                    {
                        orientationVec = towardTheTarget(targetRole.MainRolePosition);
                    }
                }
                else
                {
                    orientationVec = towardTheTarget(targetRole.MainRolePosition);
                }
                break;
            case AIControllerState.LookForSame:
                orientationVec = towardTheTarget(targetRole.MainRolePosition);

                // Within 5 units the state ends early so the next call rethinks.
                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, 5f))
                {
                    lastEndTime = 0;
                }

                break;
            case AIControllerState.LookForDif:

                orientationVec = towardTheTarget(targetRole.MainRolePosition);

                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, 5f))
                {
                    lastEndTime = 0;
                }

                break;
            case AIControllerState.Elude:
                // Only steers while the target is closer than getCondition[2]; otherwise the
                // previous direction is kept. The flee direction reverses the heading toward a
                // point shifted by an integer 0 to 9 on x and y.
                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, actionData.getCondition[2]))
                {
                    orientationVec = -towardTheTarget(targetRole.MainRolePosition + new Vector3 (UnityEngine.Random.Range(0,10),UnityEngine.Random.Range(0,10),0));
                }
                

                break;
            case AIControllerState.TrackAI:
                // The chase continues only while the target is near and the size ratio still
                // exceeds getCondition[1]; otherwise rethink next call.
                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, actionData.getCondition[2])&&role.roleData.eatNumReal/targetRole.roleData.eatNumReal>actionData.getCondition[1]) {
                    orientationVec = towardTheTarget(targetRole.MainRolePosition);
                }else{
                    lastEndTime=0;
                }

                break;
            case AIControllerState.Idle:
			
                // With no living target the role takes a short random step of 1 to 4 units with z
                // flattened, then searches again; once a target exists, lastEndTime is reset so
                // the next call chooses a real action.
                if (targetRole == null || targetRole.CurrentRoleState.Equals(RoleState.Die))
                {
                    if (isRandomDirection)
                    {
                        Vector3 vec = role.MainRolePosition + UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(1, 5);

                        vec.z = 0;
                        orientationVec = towardTheTarget(vec);
                    }
                    targetRole = AIManage.Manage.getMonitoringRangeRole(role, actionData.monitoringRange + role.roleData.eatNumReal / 2f, true); 
                }
                else {
                    lastEndTime=0;
                }			
                break;
        }
    }


    /// <summary>
    /// 执行行为
    /// </summary>
    public void doSomething()
    {
	    // Like doThinking, skips dead roles and roles with a parent.
	    if (role.CurrentRoleState.Equals(RoleState.Die) || role.parent != null)
	    {
		    return;
	    }
		
        // A zero heading, such as towardTheTarget gives for the role's own position, is kept for
        // up to 2 seconds after the last non-zero heading; then the role heads for the player's
        // main role.
        if (orientationVec.Equals(Vector3.zero))
        {
            if (UnityEngine.Time.realtimeSinceStartup - pauseStartTime > 2f)
            {
                orientationVec = towardTheTarget(SingleClass<GameManage>.Instance.MainRole.MainRolePosition);
            }
        }
        else {
            pauseStartTime = UnityEngine.Time.realtimeSinceStartup;
        }

        role.doMove(orientationVec);
        
    }

    /// <summary>
    /// Handles the two optional skills; the chasing states read targetRole here, which doThinking's
    /// guard has already checked for null.
    /// </summary>
    void upDateSkill()
    {
        if (!string.IsNullOrEmpty(role.attributeData.skillOne))
        {
            // After a boost ends, the callback is told false on every call, not only once.
            if (endUpTime < UnityEngine.Time.realtimeSinceStartup)
            {
                isSpeedUp = false;

                role.speedUpCallBack(isSpeedUp);
            }

		
            if (controllerState.Equals(AIControllerState.TrackAI) || controllerState.Equals(AIControllerState.Track) || controllerState.Equals(AIControllerState.Elude))
            {
                // A boost starts when the target is within oneReleaseDis and the cooldown, counted
                // from the end of the last boost, has passed: with oneUsingLength 3 and
                // oneInterval 5, a boost at t=10 ends at 13 and the next can start after 18.
                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, role.attributeData.oneReleaseDis) && isSpeedUp == false && UnityEngine.Time.realtimeSinceStartup - endUpTime > role.attributeData.oneInterval)
                {
                    endUpTime = UnityEngine.Time.realtimeSinceStartup + role.attributeData.oneUsingLength;
				
                    isSpeedUp = true;

                    role.speedUpCallBack(isSpeedUp);
				
                }
            }
	
        }

        if (!string.IsNullOrEmpty(role.attributeData.skillTwo))
        {
            if (controllerState.Equals(AIControllerState.TrackAI) || controllerState.Equals(AIControllerState.Track) || controllerState.Equals(AIControllerState.Elude))
            {
                // The clone cooldown counts from when the last clone was made.
                if (JudgeTheDis(role.MainRolePosition, targetRole.MainRolePosition, role.attributeData.twoReleaseDis) && UnityEngine.Time.realtimeSinceStartup - lastUsingCloneTime > role.attributeData.twoInterval)
                {
                    lastUsingCloneTime = UnityEngine.Time.realtimeSinceStartup;
                    role.doRoleCloned(role.attributeData.twoUsingLength);
				
                }
            }
	
        }
    }

    /// <summary>
    /// 指向目标
    /// </summary>
    /// <returns>The the target.</returns>
    /// <param name="targetPos">Target position.</param>
    Vector3 towardTheTarget(Vector3 targetPos)
    {
        // Unity normalizes a zero-length vector to zero, so a target at the role's own position
        // yields no movement.
        return (targetPos - role.MainRolePosition).normalized;
    }

    /// <summary>
    /// 判断距离
    /// </summary>
    /// <returns><c>true</c>, if the distance was judged, <c>false</c> otherwise.</returns>
    /// <param name="pos1">Position 1.</param>
    /// <param name="pos2">Position 2.</param>
    /// <param name="dis">Dis.</param>
    bool JudgeTheDis(Vector3 pos1,Vector3 pos2,float dis)
    {
        // Strict comparison: a point exactly dis away does not count as near.
        return Vector3.Distance(pos1,pos2)<dis;
    }

    /// <summary>
    /// 随机变换移动方向
    /// </summary>
    /// <value><c>true</c> if is random direction; otherwise, <c>false</c>.</value>
    bool isRandomDirection
    {
        get
        {
	        // Reading this has a side effect: it returns true at most once per random window of
	        // 0.5 to 5 seconds and starts a new window when it does.
	        if (UnityEngine.Time.realtimeSinceStartup - orientationChangeTime > randomTime)
	        {
		        randomTime = UnityEngine.Random.Range(0.5f, 5f);

		        orientationChangeTime = UnityEngine.Time.realtimeSinceStartup;

		        return true;
	        }

	        return false;
        }
    }

    /// <summary>
    /// Swaps the controlled role while keeping the action list, current state, target and timers.
    /// </summary>
    public void changeRole(Role role)
    {
        this.role = role;
    }
}
