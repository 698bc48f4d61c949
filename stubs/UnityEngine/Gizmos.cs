// Stand-in for UnityEngine's Gizmos (engine not available here): editor drawing, so nothing is
// drawn; the calls are accepted and ignored.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
