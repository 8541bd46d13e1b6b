/*
 * Builds a one-triangle mesh into the MeshFilter with corners at 0, 120 and 240 degrees plus
 * Obrot, at distances Wielkosc times ZmiennaA, ZmiennaB and ZmiennaC from the origin. Build
 * allocates the arrays and the mesh and must run before UpdateSize or UpdateColors; it runs in
 * Awake and on every gizmo draw, so inspector changes show in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PowerTriangle:MonoBehaviour 
{
	public float Obrot=0.0f;
	public float ZmiennaA=0.0f;
	public float ZmiennaB=0.0f;
	public float ZmiennaC=0.0f;
	
	public float Wielkosc=0.0f;
	
	Vector3[] newVertices;
    Vector3[] newNormals;
    int[] newTriangles;
    Vector2[] newUVs;
    Color[] newColors;
    
    Mesh mesh;
    
	void Awake()
	{
		Build();

	}

	public void Build()
	{
		newVertices  = new Vector3[3];
		newUVs  = new Vector2[3];
		newTriangles  = new int[3];
		newColors=new Color[3];
		newNormals=new Vector3[3];

		newTriangles[0] = 0;
		newTriangles[1] = 2;
		newTriangles[2] = 1;

		newNormals[0]=Vector3.zero;
		newNormals[1]=Vector3.zero;
		newNormals[2]=Vector3.zero;

		newUVs[0]=new Vector2(0.5f,0);
		newUVs[1]=new Vector2(1,1);
		newUVs[2]=new Vector2(0,1);

		if(!mesh)
		{
			mesh=new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh=mesh;
		}
		// UpdateSize sets the vertices before SetTriangles, since Unity rejects triangle indices
		// past the current vertex count.
		mesh.Clear();
	
		UpdateSize();
		// The colour array is freshly allocated as all zero and UpdateColors only sets alpha, so
		// RGB stays black.
		UpdateColors(1.0f);
		
		mesh.subMeshCount=1;
		mesh.SetTriangles(newTriangles,0); 
		mesh.uv=newUVs;
		mesh.normals=newNormals;
		mesh.RecalculateBounds();
	}
	
	public void UpdateColors(float alpha)
	{
		newColors[0].a=alpha;
		newColors[1].a=alpha;
		newColors[2].a=alpha;
		mesh.colors=newColors;
	}
	
	public void UpdateSize()
	{
		Vector3 p;
		
		// Example: Obrot 90, Wielkosc 2 and ZmiennaA 0.5 put corner 0 at (0, 1, 0).
		p.x=Mathf.Cos(Mathf.Deg2Rad*((0)+Obrot))*Wielkosc*ZmiennaA;
		p.y=Mathf.Sin(Mathf.Deg2Rad*((0)+Obrot))*Wielkosc*ZmiennaA;
		p.z=0;
		newVertices[0]=p;

		p.x=Mathf.Cos(Mathf.Deg2Rad*((120)+Obrot))*Wielkosc*ZmiennaB;
		p.y=Mathf.Sin(Mathf.Deg2Rad*((120)+Obrot))*Wielkosc*ZmiennaB;
		p.z=0;
		newVertices[1]=p;	
		
		p.x=Mathf.Cos(Mathf.Deg2Rad*((240)+Obrot))*Wielkosc*ZmiennaC;
		p.y=Mathf.Sin(Mathf.Deg2Rad*((240)+Obrot))*Wielkosc*ZmiennaC;
		p.z=0;
		newVertices[2]=p;
		
		mesh.vertices=newVertices;
	}
	
	void OnDrawGizmos()
	{
		Build();
	}
}
