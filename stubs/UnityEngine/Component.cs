// Stand-in for UnityEngine's Component (engine not available here): a part of one GameObject,
// created only through GameObject.AddComponent (or Instantiate), which sets its gameObject.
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
    }
}
