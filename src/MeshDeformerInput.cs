/*
 * While the primary mouse button is held, each frame casts a ray through the cursor. If the ray
 * hits a collider with a Role component, it pushes a deforming force at that point.
 */
using UnityEngine;

public class MeshDeformerInput : MonoBehaviour
{
    public float force = 10f;
    public float forceOffset = 0.1f;
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            HandleInput();
        }
    }
    void HandleInput()
    {
        Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(inputRay, out hit))
        {
            Role role = hit.collider.GetComponent<Role>();

            if (role)
            {
                Vector3 point = hit.point;
                // The hit point is moved off the surface along its normal; e.g. 0.1 units with the
                // default forceOffset.
                point += hit.normal * forceOffset;
                role.AddDeformingForce(point, force);
            }
        }
    }
}
