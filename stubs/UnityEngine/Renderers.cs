// Stand-in for UnityEngine's Renderer, SpriteRenderer and MeshRenderer (engine not available
// here): nothing is drawn; they keep what the scripts assign.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }
}
