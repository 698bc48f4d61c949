// Stand-in for UnityEngine's Rigidbody (engine not available here): no dynamics; its presence on
// an object lets that object's colliders raise trigger messages.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
