// Stand-in for the Unity engine: meshes. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct BoneWeight
    {
        public float weight0, weight1, weight2, weight3;
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    /// <summary>Vertex channels and per-submesh triangle lists. Array getters and setters copy, as in
    /// Unity. A per-vertex channel must be empty or as long as <see cref="vertices"/>; a mismatched
    /// assignment is reported and ignored, like triangles that point past the last vertex.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        BoneWeight[] m_BoneWeights = new BoneWeight[0];
        Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        /// <summary>
        /// Messages go to the process's standard error stream; Unity reports these mesh errors in
        /// its own console and log.
        /// </summary>
        static void Error(string message) { Console.Error.WriteLine(message); }

        int MaxIndex()
        {
            int m = -1;
            foreach (var s in m_SubMeshes) foreach (int i in s) if (i > m) m = i;
            return m;
        }

        T[] Channel<T>(T[] value, string what)
        {
            if (value == null || value.Length == 0) return new T[0];
            if (value.Length != m_Vertices.Length)
            {
                Error("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return null;
            }
            return (T[])value.Clone();
        }

        static void Fit<T>(ref T[] a, int n) { if (a.Length != 0 && a.Length != n) Array.Resize(ref a, n); }

        public int vertexCount { get { return m_Vertices.Length; } }

        public Vector3[] vertices
        {
            get { return Copy(m_Vertices); }
            set
            {
                int n = value == null ? 0 : value.Length;
                if (MaxIndex() >= n)
                {
                    Error("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                    return;
                }
                m_Vertices = Copy(value);
                Fit(ref m_Normals, n); Fit(ref m_Uv, n); Fit(ref m_Colors, n); Fit(ref m_BoneWeights, n);
            }
        }

        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Channel(value, "normals") ?? m_Normals; } }
        public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Channel(value, "uv") ?? m_Uv; } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Channel(value, "colors") ?? m_Colors; } }
        public BoneWeight[] boneWeights { get { return Copy(m_BoneWeights); } set { m_BoneWeights = Channel(value, "boneWeights") ?? m_BoneWeights; } }
        public Matrix4x4[] bindposes { get { return Copy(m_Bindposes); } set { m_Bindposes = Copy(value); } }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                if (value < 0) { Error("Mesh.subMeshCount must not be negative."); return; }
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
            }
        }

        /// <summary>All submeshes' triangles, in submesh order. Setting makes a single submesh.</summary>
        public int[] triangles
        {
            get
            {
                if (m_SubMeshes.Count == 1) return Copy(m_SubMeshes[0]);
                var all = new List<int>();
                foreach (var s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set
            {
                if (!CheckTriangles(value)) return;
                m_SubMeshes.Clear();
                m_SubMeshes.Add(Copy(value));
            }
        }

        bool CheckTriangles(int[] t)
        {
            if (t == null) return true;
            if (t.Length % 3 != 0) { Error("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
            foreach (int i in t)
                if (i < 0 || i >= m_Vertices.Length)
                {
                    Error("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return false;
                }
            return true;
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count) { Error("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (!CheckTriangles(triangles)) return;
            m_SubMeshes[submesh] = Copy(triangles);
        }

        /// <summary>Drops all vertex data and triangles; the submesh count stays.</summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0];
            m_Colors = new Color[0]; m_BoneWeights = new BoneWeight[0];
            for (int i = 0; i < m_SubMeshes.Count; i++) m_SubMeshes[i] = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices)
            {
                if (v.x < min.x) min.x = v.x; if (v.y < min.y) min.y = v.y; if (v.z < min.z) min.z = v.z;
                if (v.x > max.x) max.x = v.x; if (v.y > max.y) max.y = v.y; if (v.z > max.z) max.z = v.z;
            }
            m_Bounds = new Bounds(new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f),
                                  new Vector3(max.x - min.x, max.y - min.y, max.z - min.z));
        }

        /// <summary>Per-vertex normals: the sum of the face normals of the triangles using the vertex,
        /// each weighted by the triangle's area, then normalised. Faces are clockwise seen from the front.</summary>
        public void RecalculateNormals()
        {
            int n = m_Vertices.Length;
            var acc = new Vector3[n];
            foreach (var t in m_SubMeshes)
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = m_Vertices[t[i]], b = m_Vertices[t[i + 1]], c = m_Vertices[t[i + 2]];
                    float ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z, vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
                    // cross(u, v): its length is twice the area, which gives the weighting
                    float nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
                    for (int k = 0; k < 3; k++)
                    {
                        int j = t[i + k];
                        acc[j].x += nx; acc[j].y += ny; acc[j].z += nz;
                    }
                }
            for (int i = 0; i < n; i++)
            {
                float len = (float)Math.Sqrt(acc[i].x * acc[i].x + acc[i].y * acc[i].y + acc[i].z * acc[i].z);
                if (len > 1e-20f) { acc[i].x /= len; acc[i].y /= len; acc[i].z /= len; }
            }
            m_Normals = acc;
        }

        /// <summary>
        /// Both do nothing here; Unity's Optimize may reorder the vertex and index data for the
        /// GPU, while here the arrays keep their order.
        /// </summary>
        public void MarkDynamic() { }
        public void Optimize() { }

        protected internal override Object CloneObject()
        {
            var m = (Mesh)base.CloneObject();
            m.m_Vertices = Copy(m_Vertices); m.m_Normals = Copy(m_Normals); m.m_Uv = Copy(m_Uv);
            m.m_Colors = Copy(m_Colors); m.m_BoneWeights = Copy(m_BoneWeights); m.m_Bindposes = Copy(m_Bindposes);
            m.m_SubMeshes = new List<int[]>();
            foreach (var s in m_SubMeshes) m.m_SubMeshes.Add(Copy(s));
            return m;
        }
    }
}
