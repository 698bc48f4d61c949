/*
 * Forwards this object's trigger callbacks to UnityEvents set in the inspector. Unity calls
 * OnTriggerEnter once when another collider enters and OnTriggerStay repeatedly while it stays,
 * and each passes that collider to the listeners.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// These [System.Serializable] subclasses give UnityEvent&lt;Collider&gt; a concrete type, which
/// the inspector can serialize.
/// </summary>
[System.Serializable]
public class OnColliderTriggerEnter : UnityEvent<Collider>
{

}
[System.Serializable]
public class OnColliderTriggerStay : UnityEvent<Collider>
{

}

public class ColliderEvent : MonoBehaviour
{

    [SerializeField]
    [Tooltip("当碰撞器触发进入")]
    public OnColliderTriggerEnter onColliderTriggerEnter;//碰撞体进入触发器时

    [SerializeField]
    [Tooltip("当碰撞体接触触发器时")]
    public  OnColliderTriggerStay onColliderTriggerStay;//当碰撞体接触触发器时


    #region Trigger events
    void OnTriggerEnter(Collider collider)
    {
        if (onColliderTriggerEnter != null)
        {
            onColliderTriggerEnter.Invoke(collider);
        }
    }
    void OnTriggerStay(Collider collider)
    {
        if (onColliderTriggerStay != null)
        {
            onColliderTriggerStay.Invoke(collider);
        }
    }
    #endregion
}
