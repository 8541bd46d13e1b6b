/*
 * Builds a nine-slice mesh: a 4×4 grid of vertices whose corner cells keep BorderWidth in size and
 * whose middle cells stretch to fill Wymiary, textured from a sub-rectangle of the texture. Build
 * allocates the arrays, fixes the triangles and calls UpdateSize and UpdateUVs, which write
 * positions and UVs into both the arrays and the mesh. Those two may be called alone afterwards,
 * but only once Build has run. Build runs in Awake and on each gizmo draw.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/BorderedGUI")]
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class BorderedGUI : MonoBehaviour
{
	public Vector2 BorderWidth;
	public Vector2 BorderWidthUV;
	
	public Vector2 UvStart= new Vector2();
	public Vector2 UvWidth= new Vector2();
	
	public enum eZaczepienie{LewyGorny,PrawyGorny,LewyDolny,PrawyDolny,Center};
	public eZaczepienie Zaczepienie;
	
	[HideInInspector]
	public Vector2 Pozycja= new Vector2();
	public Vector2 Wymiary= new Vector2();
	
	Vector3[] newVertices;
	Vector3[] newNormals;
	int[] newTriangles;
	Vector2[] newUVs;
	
	Mesh mesh;
	
	float org_pos;
	
	void Awake()
	{
		Build();
	}
	
	public void Build()
	{
		newVertices= new Vector3[16];
		
		newNormals= new Vector3[16];
		
		newUVs= new Vector2[16];
		
		newTriangles= new int[54];
		
		int j=0;
		// Each pass fills one row of three quads between vertex rows i and i+1, two triangles per
		// quad, giving 3 rows × 18 = 54 indices; for i=0 the first quad uses vertices 0, 1, 5 and
		// 4.
		for (int i=0; i!=3; i++)
		{
			newTriangles[j++] = 0+i*4;
			newTriangles[j++] = 5+i*4;
			newTriangles[j++] = 1+i*4;
			
			newTriangles[j++] = 0+i*4;
			newTriangles[j++] = 4+i*4;
			newTriangles[j++] = 5+i*4;
			
			newTriangles[j++] = 1+i*4;
			newTriangles[j++] = 6+i*4;
			newTriangles[j++] = 2+i*4;
			
			newTriangles[j++] = 1+i*4;
			newTriangles[j++] = 5+i*4;
			newTriangles[j++] = 6+i*4;
			
			newTriangles[j++] = 2+i*4;
			newTriangles[j++] = 7+i*4;
			newTriangles[j++] = 3+i*4;
			
			newTriangles[j++] = 2+i*4;
			newTriangles[j++] = 6+i*4;
			newTriangles[j++] = 7+i*4;
		}
		
		// The mesh is created once and reused. Clear empties it before the new vertices go in, so
		// the later SetTriangles refers only to these 16 vertices.
		if (!mesh)
		{
			mesh= new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh= mesh;
		}
		
		mesh.Clear();
		
		mesh.vertices= newVertices;
		mesh.normals= newNormals;
		
		UpdateSize();
		UpdateUVs();
		
		mesh.subMeshCount= 1;
		mesh.SetTriangles(newTriangles, 0);
		
		// Every vertex colour is white; the normals stay the zero vectors the array was allocated
		// with.
		Color[] colors= new Color[mesh.vertexCount];
		
		for (int i=0; i<mesh.vertexCount; i++)
		{
			colors[i]= Color.white;
		}
		
		mesh.colors= colors;
		
		mesh.RecalculateBounds();
	}
	
	public void UpdateUVs()
	{
		// UvStart.y is measured down from the top of the texture, so UV row 0 sits at 1-UvStart.y
		// and each later row lies lower. UV row 0 pairs with vertex row 0 at y=0, and UV row 3
		// pairs with vertex row 3 at y=Wymiary.y.
		float ly= 1-UvStart.y;

		newUVs[0]  = new Vector2(UvStart.x,					ly);
		newUVs[1]  = new Vector2(UvStart.x+BorderWidthUV.x, ly);
		newUVs[2]  = new Vector2(UvStart.x+UvWidth.x-BorderWidthUV.x, ly);
		newUVs[3]  = new Vector2(UvStart.x+UvWidth.x, ly);
		
		ly= 1-UvStart.y-BorderWidthUV.y;
		
		newUVs[4]  = new Vector2(UvStart.x,					ly);
		newUVs[5]  = new Vector2(UvStart.x+BorderWidthUV.x, ly);
		newUVs[6]  = new Vector2(UvStart.x+UvWidth.x-BorderWidthUV.x, ly);
		newUVs[7]  = new Vector2(UvStart.x+UvWidth.x, ly);
		
		ly= 1 - UvStart.y-UvWidth.y + BorderWidthUV.y;
		
		newUVs[8]  = new Vector2(UvStart.x,					ly);
		newUVs[9]  = new Vector2(UvStart.x+BorderWidthUV.x, ly);
		newUVs[10] = new Vector2(UvStart.x+UvWidth.x-BorderWidthUV.x, ly);
		newUVs[11] = new Vector2(UvStart.x+UvWidth.x, ly);
		
		ly= 1-UvStart.y-UvWidth.y;
		
		newUVs[12] = new Vector2(UvStart.x,					ly);
		newUVs[13] = new Vector2(UvStart.x+BorderWidthUV.x, ly);
		newUVs[14] = new Vector2(UvStart.x+UvWidth.x-BorderWidthUV.x, ly);
		newUVs[15] = new Vector2(UvStart.x+UvWidth.x, ly);
		
		mesh.uv= newUVs;
	}
	
	public void UpdateSize()
	{
		float y;
		
		
		// Rows sit at 0, BorderWidth.y, Wymiary.y-BorderWidth.y and Wymiary.y, and the columns
		// follow the same pattern in x. With Wymiary (100,40) and BorderWidth (8,8), x is 0, 8,
		// 92, 100 and y is 0, 8, 32, 40.
		y= 0.0f;
		newVertices[0] = new Vector3(0,			y,	0);
		newVertices[1] = new Vector3(BorderWidth.x, y,	0);
		newVertices[2] = new Vector3(Wymiary.x-BorderWidth.x, y,	0);
		newVertices[3] = new Vector3(Wymiary.x, y,	0);
		
		y= BorderWidth.y;
		newVertices[4] = new Vector3(0,			y,	0);
		newVertices[5] = new Vector3(BorderWidth.x, y,	0);
		newVertices[6] = new Vector3(Wymiary.x-BorderWidth.x, y,	0);
		newVertices[7] = new Vector3(Wymiary.x, y,	0);
		
		y= Wymiary.y - BorderWidth.y;
		newVertices[8 ] = new Vector3(0,			y,	0);
		newVertices[9 ] = new Vector3(BorderWidth.x, y,	0);
		newVertices[10]	= new Vector3(Wymiary.x-BorderWidth.x, y,	0);
		newVertices[11] = new Vector3(Wymiary.x, y,	0);
		
		y= Wymiary.y;
		newVertices[12] = new Vector3(0,			y,	0);
		newVertices[13] = new Vector3(BorderWidth.x, y,	0);
		newVertices[14] = new Vector3(Wymiary.x-BorderWidth.x, y,	0);
		newVertices[15] = new Vector3(Wymiary.x, y,	0);
		
		Vector2 start= Pozycja;
		// Shifts the grid so Pozycja lands on the chosen anchor. LewyGorny has no case, so Pozycja
		// stays at the grid's origin corner. With Pozycja (50,50), Wymiary (100,40) and Center,
		// start is (0,30).
		switch (Zaczepienie)
		{
			case (eZaczepienie.Center): {
				start.x-= Wymiary.x/2;
				start.y-= Wymiary.y/2;
			} break;
			
			case (eZaczepienie.PrawyGorny): {
				start.x-= Wymiary.x;
			} break;
			
			case (eZaczepienie.LewyDolny): {
				start.y-= Wymiary.y;
			} break;
			
			case (eZaczepienie.PrawyDolny): {
				start.x-= Wymiary.x;
				start.y-= Wymiary.y;
			} break;
		}
		
		for (int i=0; i!=16; i++)
		{
			newVertices[i].x+= start.x;
			newVertices[i].y+= start.y;
		}
		
		mesh.vertices= newVertices;
	}
	
	void OnDrawGizmos()
	{
		// Rebuilding on every gizmo draw shows inspector edits without entering play mode.
		Build();
	}
}
