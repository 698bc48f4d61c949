// Stand-in for UnityEngine.UI's controls (engine not available here): Button, Toggle and
// InputField hold their state and events, ToggleGroup keeps one toggle of a group on; the host presses them by invoking the events.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        [SerializeField] private bool m_IsOn;

        // Setting a new value raises onValueChanged with it; setting the same value does nothing.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && group != null)
                {
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    // Turning one toggle of the group on turns the group's other toggles off.
    public class ToggleGroup : MonoBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Object o in Object.AllObjects.ToArray())
            {
                if (o is Toggle other && other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
