/*
 * Keeps the camera on the main role: after a role change it snaps to the role, then follows with
 * smoothing, and its zoom grows with the role's eatNumReal value. Each zoom target also sets how
 * far the camera centre may move from the origin, which keeps the view near the map's bounds.
 */
using UnityEngine;
public class CameraManage : MonoBehaviour
{
    [SerializeField]
    [Tooltip("摄像机")]
    Camera gameMainCamera;

    Transform target;

    /// <summary>
    /// Half-range for the camera centre on each axis, recomputed whenever the zoom target changes.
    /// </summary>
    Vector2 allowPos;
    float maxOrthographicSize;
    /// <summary>
    /// False for 0.3 seconds after a target change, so the camera jumps straight to the new role
    /// instead of sweeping across the map.
    /// </summary>
    bool posChangeWay = true;

    void Awake()
    {
        EventManage.Manage.AddEventListener(EventKey.PlayRoleChange, setCameraTarget);
        EventManage.Manage.AddEventListener(EventKey.PlayRoleScaleChange, onMainRoleScaleChange);

    }

   void setCameraTarget(object obj)
    {
        posChangeWay = false;
        Invoke("setPosChangeWay", 0.3f);
        Role role = (Role)obj;
        target = role.transform;
        onMainRoleScaleChange(role.roleData.eatNumReal);
        transform.position = confineCameraPosition(target.position);
    }

    void setPosChangeWay()
    {
        posChangeWay = true;
    }

    void onMainRoleScaleChange(object obj)
    {
        // The payload must be a boxed float, because the unboxing cast fails for any other type.
        // Example: 50 gives 5.4 + 50 * 0.02 = 6.4.
        float scale = (float)obj;
        float to = 5.4f + (scale * 0.2f / 10f);

        if (maxOrthographicSize != to)
        {
            maxOrthographicSize = to;
            resetCameraSize(maxOrthographicSize);
        }
    }

    /// <summary>
    /// Bounds come from the target size, not the current eased size. Example: a 100 by 60 map at
    /// size 6.4 gives height 12.8, width 21.33 and allowPos of about (40.9, 24.5). The factor 0.52
    /// instead of 0.5 lets the view run slightly past the map edge.
    /// </summary>
    void resetCameraSize(float orthographicSize)
    {
        float height = orthographicSize * 2;
        float width = MapManage.MAP_SIZE.x / MapManage.MAP_SIZE.y * height;
        allowPos = new Vector2(MapManage.MAP_SIZE.x - width, MapManage.MAP_SIZE.y - height) * 0.52f;
    }

    /// <summary>
    /// Runs after every Update, so the follow uses this frame's role position. Each frame the zoom
    /// closes a Time.deltaTime share of the remaining gap.
    /// </summary>
    void LateUpdate()
    {
        if (target != null)
        {
            setCameraPosition(target.position);
            if (gameMainCamera.orthographicSize != maxOrthographicSize)
            {
                gameMainCamera.orthographicSize = Mathf.Lerp(gameMainCamera.orthographicSize, maxOrthographicSize, Time.deltaTime);
            }
        }
    }

    Vector3 confineCameraPosition(Vector3 targetPos)
    {

        float Cx = Mathf.Clamp(targetPos.x, -allowPos.x, allowPos.x);     
        float Cy = Mathf.Clamp(targetPos.y, -allowPos.y, allowPos.y);

        return new Vector3(Cx,Cy,transform.position.z);
    }

    void setCameraPosition(Vector3 targetPos)
    {
        if (posChangeWay)
        {
           // Each frame covers a deltaTime * 3 share of the remaining distance, which gives an
           // eased follow.
           transform.position = Vector3.Lerp(transform.position, confineCameraPosition(targetPos), Time.deltaTime * 3);
        }
        else
        {
            transform.position = confineCameraPosition(targetPos);
        }
    }
}
