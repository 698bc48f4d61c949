// Stand-in for UnityEngine's Component (engine not available here): a part of one GameObject,
// created only through GameObject.AddComponent (or Instantiate), which sets its gameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField.transform; }
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        internal override string GetName()
        {
            return gameObjectField != null ? gameObjectField.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (gameObjectField != null)
            {
                gameObjectField.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectField.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectField.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectField.GetComponentInChildren<T>(includeInactive);
        }

        // Leaves the world: OnDisable if live, coroutines and Invokes stop, OnDestroy if it woke.
        internal void DestroyComponent()
        {
            if (destroyed)
            {
                return;
            }
            if (this is Behaviour b)
            {
                b.Disable();
                if (this is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                    m.CancelInvoke();
                }
                if (b.awoken)
                {
                    Messages.Send(b, "OnDestroy");
                }
                Behaviour.AllBehaviours.Remove(b);
            }
            MarkDestroyed();
        }
    }
}
