/*
 * Makes a mesh wobble like a soft body. AddDeformingForce pushes vertex velocities away from a hit
 * point. Each Update then runs every vertex through a damped spring back toward its rest position,
 * writes the vertices to the mesh and recalculates normals.
 */
using UnityEngine;

public class RoleMeshDeformer : MonoBehaviour {
    Mesh deformingMesh;
    Vector3[] initialVertices;
    Vector3[] drawVertices;
    Vector3[] vertexVelocities;
    
    [SerializeField,Tooltip("弹性")]
    public float springForce = 10f;
    [SerializeField, Tooltip("阻尼")]
    public float damping = 5f;
    float uniformScale = 1f;
    void Awake () {
		// MeshFilter.mesh returns this renderer's own mesh instance, so deforming it leaves the
		// shared asset and other roles untouched.
		deformingMesh = GetComponent<MeshFilter>().mesh;
		initialVertices = deformingMesh.vertices;
        drawVertices = new Vector3[initialVertices.Length];
        initialVertices.CopyTo(drawVertices, 0);
        vertexVelocities = new Vector3[initialVertices.Length];
	}
	
	void Update () {
        uniformScale = transform.localScale.x;
        for (int i = 0; i < drawVertices.Length; i++)
        {
            UpdateVertex(i);
        }
        deformingMesh.vertices = drawVertices;
        deformingMesh.RecalculateNormals();
    }

    void UpdateVertex(int i)
    {
        Vector3 velocity = vertexVelocities[i];
        Vector3 displacement = drawVertices[i] - initialVertices[i];
        displacement *= uniformScale;
        // Displacement is scaled to world size so the spring acts the same at any x scale; the
        // final step divides by that scale again to move in local units.
        velocity -= displacement * springForce * deltaTimeRevise;
        // With the default damping of 5 and the 0.06 step cap, velocity keeps at least 70 percent
        // of its value each frame.
        velocity *= 1f - damping * deltaTimeRevise;
        vertexVelocities[i] = velocity;
        drawVertices[i] += velocity * (deltaTimeRevise / uniformScale);
    }

    public void AddDeformingForce(Vector3 point, float force)
    {
        // Skips forces that arrive before Awake has set up the arrays.
        if (drawVertices != null)
        {
            point = transform.InverseTransformPoint(point);
            for (int i = 0; i < drawVertices.Length; i++)
            {
                AddForceToVertex(i, point, force);
            }
        }
    }

    void AddForceToVertex(int i, Vector3 point, float force)
    {
        Vector3 pointToVertex = drawVertices[i] - point;
        pointToVertex *= uniformScale;
        // Force falls off with one plus the squared distance, so a vertex 1 unit away gets half
        // the force. A vertex exactly at the point gets no push, because its normalized direction
        // is zero.
        float attenuatedForce = force / (1f + pointToVertex.sqrMagnitude);
        float velocity = attenuatedForce * deltaTimeRevise;
        vertexVelocities[i] += pointToVertex.normalized * velocity;
    }


  

    float deltaTimeRevise
    {
        get
        {
            // Caps the step at 0.06 seconds so that one long frame cannot make the spring
            // overshoot.
            return Mathf.Min(0.06f, Time.deltaTime);
        }
    }
}
