// Stand-in for UnityEngine's RectTransform (engine not available here): a Transform whose
// anchoredPosition sets the x/y of its localPosition (no anchors or layout).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
