// Stand-in for UnityEngine's RectTransform (engine not available here): a Transform whose
// anchoredPosition is the x/y of its localPosition (no anchors or layout).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
