// Stand-in for UnityEngine's Mesh and MeshFilter (engine not available here): a mesh is its vertex
// list, copied in and out as in Unity; MeshFilter.mesh gives its object a private copy on first read.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public void RecalculateNormals()
        {
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // Not copied by Instantiate, so a clone makes its own copy again.
        [NonSerialized] private Mesh ownMesh;

        public Mesh mesh
        {
            get
            {
                if (ownMesh == null || !ReferenceEquals(ownMesh, sharedMesh))
                {
                    ownMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                    sharedMesh = ownMesh;
                }
                return ownMesh;
            }
        }
    }
}
