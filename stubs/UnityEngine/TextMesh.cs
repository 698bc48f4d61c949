// Stand-in for UnityEngine's TextMesh (engine not available here): 3D text in the world, kept as
// plain state for the host to print.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
