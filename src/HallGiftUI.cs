using System;
using UnityEngine;

/// <summary>
///     Forwards the end of the gift animation to a registered callback.
/// </summary>
public class HallGiftUI : MonoBehaviour
{
    private Action actionCallBack;

    public void animationEvent_end()
    {
        if (actionCallBack != null)
            actionCallBack();
    }

    public void setEventCallBack(Action action)
    {
        actionCallBack = action;
    }
}
