// Stand-in for UnityEngine's Camera (engine not available here): plain state, Camera.main, and
// ScreenPointToRay for an orthographic camera looking down +z (the only kind the game uses).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera, in creation order, on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Object.AllObjects)
                {
                    if (o is Camera c && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// World x/y = camera position + (screen point - screen centre) / (screen height / 2) *
        /// orthographicSize; the ray starts at the camera's z and points along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unitsPerPixel = orthographicSize / (Screen.height * 0.5f);
            Vector3 camPos = transform.position;
            Vector3 origin = new Vector3(
                camPos.x + (position.x - Screen.width * 0.5f) * unitsPerPixel,
                camPos.y + (position.y - Screen.height * 0.5f) * unitsPerPixel,
                camPos.z);
            return new Ray(origin, new Vector3(0f, 0f, 1f));
        }
    }
}
