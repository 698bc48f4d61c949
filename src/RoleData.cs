/*
 * Holds one role's growth, speed and score, and keeps its size in step with growth. Setting
 * eatNumReal looks up the matching AttributeData row, copies mass, cubage and speed from it, and
 * asks the owning role to resize; eatNumUnreal and score only send notifications. Gameplay calls
 * changeEatNum and changeScore, while reset, recoveryData, shadowClone and biggerStart rewrite
 * the counters through the same setters, so every path fires the same events.
 */
using UI;
using UnityEngine;

public class RoleData
{
    /// <summary>
    /// While this is null, as in the constructor and in clones, the setters store values but send
    /// no notifications or resize requests.
    /// </summary>
    public Role role;

    public string name = string.Empty;
    public string weight = string.Empty;
    public float cubage = 1f;
    public float mass = 0f;
    private float _speed = 5.4f;

    private float _eatNumUnreal = 0;
    /// <summary>
    /// Value eatNumReal had before its latest assignment, kept for recoveryData.
    /// </summary>
    private float lastEatNum = 0;
    private float _eatNumReal = 0;

    private int _collision = 0;
    private int _hit = 0;
    private int _hook = 0;
    private int _strike = 0;
    private int _combo = 0;
    private int _kill = 0;
    private int _score = 0;

    /// <summary>
    /// Growth that biggerStart sets both counters to.
    /// </summary>
    private int biggerEatNum = 50;

    public RoleData()
    {
        reset();
    }
    public float speed
    {
        get
        {
            return _speed;
        }
    }
    public float eatNumUnreal
    {
        get
        {
            return _eatNumUnreal;
        }
        set
        {
            _eatNumUnreal = value;
            if (_eatNumUnreal < 0)
            {
                _eatNumUnreal = 0;
            }
            // Only player roles report this count, and a role with a parent has the parent recount
            // instead of itself.
            if (role != null && !role.IsAiControl)
            {
                if (role.parent == null)
                {
                    role.eatNumUnrealCount();
                }
                else
                {
                    role.parent.eatNumUnrealCount();
                }   
            }
        }
    }

    public float eatNumReal
    {
        get
        {
            return _eatNumReal;
        }
        set
        {
            lastEatNum = _eatNumReal;
            _eatNumReal = value;
            
            // Only values in [0, 299) change mass, cubage and speed; outside that range the number
            // is stored but the size stays as it was. Convert.ToInt32 rounds to nearest, so 10.4
            // reads table row 11 and 0 reads row 1.
            if (_eatNumReal >= 0 && _eatNumReal < 299)
            {
                AttributeData attributeData = DataManage.Manage.getTable<AttributeData>().getData(System.Convert.ToInt32(_eatNumReal) + 1);

                this.mass = attributeData.mass;
                this.cubage = attributeData.getCubage;
                this._speed = attributeData.getSpeed ;

                if (role != null)
                {
                    if (!role.IsAiControl && role.parent == null)
                    {
                        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleScaleChange, _eatNumReal);
                    }

                    role.updateRoleCubage();
                }                
            }
        }
    }

    public void changeEatNum(bool isFood, float eNum = 1)
    {
        eatNumUnreal += eNum;
        // Food adds real growth only while cubage is under 4, other sources only while it is under
        // 10. For example, at cubage 5 one food raises eatNumUnreal by 1 but leaves eatNumReal
        // unchanged.
        if (eNum > 0 && cubage < (isFood ? 4 : 10))
        {
            eatNumReal += eNum;
        }
        else
        {
            // Non-food changes always reach eatNumReal, including losses, while negative food
            // values never do.
            if (!isFood)
            {
                eatNumReal += eNum;
            }
        }

        // A role whose real growth falls below zero dies; the setter has already skipped the table
        // lookup for the negative value.
        if (eatNumReal < 0 && role != null)
        {
            role.roleDoDie(true);
        }
    }    

    private int Collision
    {
        get
        {
            return _collision;
        }
        set
        {
            _collision = value;
            // Every collision count is mirrored into Hit.
            Hit = value;
        }
    }

    public int Hit
    {
        get
        {
            return _hit;
        }
        set
        {
            _hit = value;
        }
    }

    public int Hook
    {
        get
        {
            return _hook;
        }
        set
        {
            _hook = value;
        }
    }

    public int Strike
    {
        get
        {
            return _strike;
        }
        set
        {
            _strike = value;
        }
    }

    public int Combo
    {
        get
        {
            return _combo;
        }
        set
        {
            _combo = value;
        }
    }

    public int Kill
    {
        get
        {
            return _kill;
        }
        set
        {
            _kill = value;
        }
    }

    public int score
    {
        get
        {
            return _score;
        }
        set
        {
            int lastScore = _score;
            _score = value;
            // Notifies only on a real change; reset writes _score directly and so sends nothing.
            if (lastScore != _score)
            {
                if (role != null)
                {
                    if (!role.IsAiControl)
                    {
                        // The player event carries the parent when there is one, so listeners
                        // always receive the top-level role.
                        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleDataChange, role.parent == null ? role : role.parent);
                    }
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.RoleDataChange, null);
                }
            }
        }
    }

    public void reset()
    {
        this.cubage = 1;
        Kill = 0;
        _score = 0;
        _speed = 5.4f;
        // Setting eatNumReal to 0 loads table row 1, which overwrites the cubage and speed set
        // just above; Collision = 0 also clears Hit.
        eatNumReal = 0;
        eatNumUnreal = 0;
        Hook = 0;
        Combo = 0;
        Collision = 0;
        Strike = 0;
    }

    public void recoveryData()
    {
        // Steps back to the value before the latest eatNumReal assignment and makes the unreal
        // count match it. Because this assignment refreshes lastEatNum, a second call swaps back
        // to the value the first call left.
        eatNumReal = lastEatNum;
        eatNumUnreal = eatNumReal;
    }

    public void changeScore(bool isKill, bool isSame = true)
    {
        int killScore = 0;
        int collisionScore = 0;
        if (isKill)
        {
            Kill++;
            // Kill points are 2 when isSame is true and 5 otherwise.
            killScore = isSame ? 2 : 5;
        }
        else
        {
            Collision++;
            // Points per hit rise with the running collision count: counts 1-5 give 2, 6-10 give
            // 3, 11-20 give 4, 21-30 give 5, and more give 6, so the seventh collision scores 3.
            if (Collision <= 5)
            {
                collisionScore = 2;
            }
            else if (Collision <= 10)
            {
                collisionScore = 3;
            }
            else if (Collision <= 20)
            {
                collisionScore = 4;
            }
            else if (Collision <= 30)
            {
                collisionScore = 5;
            }
            else
            {
                collisionScore = 6;
            }
        }
        if (role != null && !role.IsAiControl)
        {
            FlyText.Manage.show(role.transform.position, killScore + collisionScore);
        }
        // The gain is always at least 2, so this assignment always changes score and fires its
        // events.
        score += killScore + collisionScore;
    }

    public RoleData shadowClone(float percentage)
    {
        RoleData data = new RoleData();
        data.name = name;

        // The clone takes the truncated share, but at least 1, and this role loses that amount.
        // For example, 10 at 0.3 gives the clone 3 and leaves 7; 2 at 0.1 still gives the clone 1
        // and leaves 1.
        data.eatNumReal = Mathf.Max(1, (int)(eatNumReal * percentage));
        eatNumReal -= data.eatNumReal;
        
        // The unreal share has no minimum, so it can be 0.
        data.eatNumUnreal = (int)(eatNumUnreal * percentage);
        eatNumUnreal -= data.eatNumUnreal;

        return data;
    }

    public void biggerStart()
    {
        eatNumReal = biggerEatNum;
        eatNumUnreal = biggerEatNum;
    }
}
