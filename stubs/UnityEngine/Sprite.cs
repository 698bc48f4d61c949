// Stand-in for UnityEngine's Sprite (engine not available here): Sprite.Create makes an empty
// sprite (nothing reads its texture or rectangle).
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
