/*
 * Recalculates the normals of the skinned renderer's shared mesh, or of the MeshFilter's mesh, at
 * Start and again every frame.
 */
using UnityEngine;

public class ShowNormals : MonoBehaviour 
{
	Mesh mesh;
	public bool SkinedMesh;
	void Start()
	{	if (SkinedMesh)
		{
			SkinnedMeshRenderer r = (SkinnedMeshRenderer)renderer;
			mesh = r.sharedMesh;
		}
		else
		{
			mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		}
		mesh.RecalculateNormals();
		
	}
	
	void Update()
	{
		mesh.RecalculateNormals();
	}
}
