// Stand-in for UnityEngine's Canvas and CanvasRenderer (engine not available here): nothing is
// drawn; the canvas only keeps its camera.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasRenderer : Component
    {
    }
}
