/*
 * Turns pointer input on the left 70% of the screen into a movement direction. A down event shows
 * the disk at the touch point, and drags place the rocker inside it, with a small dead zone and a
 * radius limit. While touchState is set, Update sends the rocker's normalized direction to the
 * subscribed callbacks every frame. The pointer methods take BaseEventData and cast it to
 * PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoyStick : MonoBehaviour
{
    /// <summary>
    /// 当前面板
    /// </summary>
    private Canvas currentCanvas;

    /// <summary>
    /// 摇杆
    /// </summary>
    private RectTransform rocker;

    /// <summary>
    /// 整个摇杆的圆盘
    /// </summary>
    private RectTransform trochalDisk;

    //触摸点按下状态
    private bool touchState;

    private RectTransform rtf;
    private float screenWidth;//可操作区域宽度（屏幕宽度的70%）
    private float SqrDiameter = 10000f;
    private float Diameter = 100f;
    private float MinDiameter = 4f;
    private Vector3 lastMousePosition = Vector3.zero;

    private event System.Action<Vector3> onMoveEvent;
    void Awake()
    {
        // Awake needs an object named MainCanvas that has a Canvas, the disk as this object's
        // first child, and the rocker as the disk's first child.
        currentCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
        rtf = transform as RectTransform;
        trochalDisk = transform.GetChild(0) as RectTransform;
        rocker = trochalDisk.GetChild(0) as RectTransform;
        // Captured once, so a later screen resize does not move the 70% boundary.
        screenWidth = Screen.width*0.7f;
    }

    void Update()
    {
        if (touchState && onMoveEvent != null)
        {
            // While the rocker rests at zero no direction is sent, so listeners keep whatever was
            // sent last.
            if (rocker.localPosition != Vector3.zero)
            {
                onMoveEvent(rocker.localPosition.normalized);
            }
        }
    }

    public void pointerDown(BaseEventData bed)
    {
        Vector3 pos = (bed as PointerEventData).position;

        if (pos.x > screenWidth)
        {
            return;
        }

        trochalDisk.gameObject.SetActive(true);
        rocker.localPosition = Vector3.zero;
        Vector2 screenPos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rtf, pos, currentCanvas.worldCamera, out screenPos))
        {
            trochalDisk.anchoredPosition = screenPos;
        }

        // Each down event flips touchState. When it flips off, the rocker is recentred and a zero
        // vector tells listeners to stop.
        touchState = !touchState;
        if (!touchState)
        {
            rocker.localPosition = Vector3.zero;
            if (onMoveEvent != null)
            {
                onMoveEvent(Vector3.zero);
            }
        }
        lastMousePosition = pos;
    }

    /// <summary>
    /// Only hides the disk and clears the last position; touchState and the rocker keep their
    /// values.
    /// </summary>
    public void pointerUp(BaseEventData bed)
    {
        trochalDisk.gameObject.SetActive(false);
        lastMousePosition = Vector3.zero;
    }

    public void pointerDrag(BaseEventData bed)
    {
        Vector3 position = (bed as PointerEventData).position;

        if (position.x > screenWidth)
        {
            return;
        }

        // A drag that has moved at least one pixel from the down position sets touchState again. A
        // lastMousePosition of zero means no down event has happened since the last pointerUp.
        if (lastMousePosition != Vector3.zero && Vector3.Distance(position, lastMousePosition) >= 1)
        {
            touchState = true;
        }
        rocker.localPosition = getRockerPosition(position);
    }

    private Vector3 getRockerPosition(Vector3 position)
    {
        Vector2 screenPos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(trochalDisk, position, currentCanvas.worldCamera, out screenPos))
        {
            // MinDiameter and SqrDiameter are compared with squared lengths. Points closer than 2
            // units give zero, and points 100 units or more away are clamped to radius Diameter;
            // e.g. local (120, 160), length 200, becomes (60, 80).
            if (screenPos.sqrMagnitude >= MinDiameter)
            {
                if (screenPos.sqrMagnitude >= SqrDiameter)
                {
                    screenPos = screenPos.normalized * Diameter;
                }
                return new Vector3(screenPos.x, screenPos.y, 0);
            }
        }
        return Vector3.zero;
    }

    public void onPlayRoleDie()
    {
        touchState = false;
    }
    public void addMoveEvent(System.Action<Vector3> moveCallBack)
    {
        // Removing the callback first keeps it from being added twice.
        onMoveEvent -=moveCallBack;
        onMoveEvent +=moveCallBack;
    }
    public void removeMoveEvent(System.Action<Vector3> moveCallBack)
    {
        onMoveEvent -= moveCallBack;
    }
    public void clearMoveEvent()
    {
        onMoveEvent = null;
    }
}
