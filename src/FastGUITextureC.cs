/*
 * Builds a single textured quad mesh. Build allocates the vertex, UV, color and triangle arrays,
 * attaches a new mesh to the MeshFilter on its first call, and fills it through UpdateSize,
 * UpdateUVs and UpdateColors. Build must run before those update methods, because they write into
 * its arrays and mesh; Awake calls it, and so does OnDrawGizmos outside play mode.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/FastGUITextureC")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class FastGUITextureC : MonoBehaviour 
{
	public enum eZaczepienie
	{
		LewyGorny,
		PrawyGorny,
		LewyDolny,
		PrawyDolny,
		Center,
	}
	
	public eZaczepienie Zaczepienie;

	private Vector3[] newVertices;
	private int[] newTriangles;
	private Vector2[] newUVs;
	private Color[] newColors;
	
	private Mesh mesh;
	
	private float org_pos;

	
	public float _alpha;
	public Vector2 UvStart = new Vector2();
	public Vector2 UvEnd = new Vector2();
	public Vector2 Pozycja = new Vector2();
	public Vector2 Wymiary = new Vector2();
	
	void Awake()
	{
		Build();
	}
	
    public void Build()
    {
		newVertices = new Vector3[4];
		newUVs = new Vector2[4];
		newTriangles = new int[6];
		
		newColors = new Color[4];		
		
		// The two triangles 0-1-3 and 1-2-3 split the quad along its 1-3 diagonal.
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
		
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
		
		newColors[0] = new Color(1,1,1,1);
		newColors[1] = new Color(1,1,1,1);
		newColors[2] = new Color(1,1,1,1);
		newColors[3] = new Color(1,1,1,1);
		
		// Zeroing _alpha makes the UpdateColors(1) call below see a difference and upload the
		// colors.
		_alpha = 0;
				
		if (!mesh)
		{
			mesh = new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		}
		
		mesh.Clear();
		
		UpdateSize();
		
		UpdateUVs();
		
		UpdateColors(1);
				
       mesh.subMeshCount = 1;
       mesh.SetTriangles(newTriangles, 0);

       mesh.RecalculateBounds();
       mesh.RecalculateNormals();

    }

	public void UpdateColors(float alpha)
	{
		// Changes of 0.01 or less are skipped. A call moving the alpha from 0.5 to 0.505 leaves it
		// at 0.5.
		if (Mathf.Abs(alpha - _alpha)>0.01f)
		{
			_alpha = alpha;
			newColors[0].a = alpha;
			newColors[1].a = alpha;
			newColors[2].a = alpha;
			newColors[3].a = alpha;
			mesh.colors = newColors;
		}
	}
	
	public void UpdateUVs()
	{
		// The v coordinate is flipped with 1 - y, so UvStart and UvEnd count y downward from the
		// texture's top.
		newUVs[0] = new Vector2(UvStart.x, 1 - UvStart.y);
		newUVs[1] = new Vector2(UvEnd.x, 1 - UvStart.y);
		newUVs[2] = new Vector2(UvEnd.x, 1 - UvEnd.y);
		newUVs[3] = new Vector2(UvStart.x, 1 - UvEnd.y);
		mesh.uv = newUVs;
}
	
	public void UpdateSize()
	{
		newVertices[0] = new Vector3(0, 0, 0);
		newVertices[1] = new Vector3(Wymiary.x, 0, 0);
		newVertices[2] = new Vector3(Wymiary.x, -Wymiary.y, 0);
		newVertices[3] = new Vector3(0, -Wymiary.y,  0);

		Vector2 pos = Pozycja;
		// The cases move the origin so that the anchored point lands on Pozycja. For example,
		// Center with size (4,2) shifts it by (-2,+1). LewyGorny has no case and leaves Pozycja
		// unchanged.
		switch (Zaczepienie)
		{
		case eZaczepienie.Center:
			pos.x -= Wymiary.x/2;
			pos.y += Wymiary.y/2;
			break;
		case eZaczepienie.PrawyGorny:
			pos.x -= Wymiary.x;
			break;
		case eZaczepienie.LewyDolny:
			pos.y += Wymiary.y;
			break;
		case eZaczepienie.PrawyDolny:
			pos.x -= Wymiary.x;
			pos.y += Wymiary.y;
			break;
		}

		newVertices[0].x +=	 pos.x;
		newVertices[0].y +=	 pos.y;

		newVertices[1].x +=	 pos.x;
		newVertices[1].y +=	 pos.y;

		newVertices[2].x +=	 pos.x;
		newVertices[2].y +=	 pos.y;

		newVertices[3].x +=	 pos.x;
		newVertices[3].y +=	 pos.y;

		mesh.vertices = newVertices;
	}
	
	void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			Build();
		}
	}
}
