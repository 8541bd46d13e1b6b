/*
 * Builds a single four-vertex quad mesh at Start or from the context menu and assigns it to the
 * MeshFilter. GenerateQuad first picks two in-plane basis vectors from _Axis. It then shifts the
 * quad so the chosen _Anchor edge sits on the object origin. Finally it fills vertices, UVs taken
 * from _UVs, optional uniform vertex colors and two triangles into a fresh Mesh on every call.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class IDT_MeshQuad : MonoBehaviour {

	public IDT_Enums.EWorldAxes _Axis;
	public IDT_Enums.EMeshAnchor _Anchor;
	public Vector2 _QuadSize;
	public Rect _UVs;
	public bool _AssignVertexColors;
	public Color _VertexColor = Color.white;

	//Private variables
	private Vector3 m_vHorizontal;
	private Vector3 m_vVertical;
	private Vector2 m_vAnchorOffset;

	private Mesh m_Mesh;

	// Use this for initialization
	void Start () {
		GenerateQuad();
	}

	[ContextMenu("Generate Quad")]
	public void GenerateQuad(){

		// Maps the facing axis to a horizontal and a vertical direction in local space; for
		// example X_PLUS lays the quad in the ZY plane with its width along +Z. An unmatched value
		// returns before any mesh is built, leaving the filter unchanged.
		switch(_Axis){
		
		case IDT_Enums.EWorldAxes.X_PLUS:
			m_vHorizontal = Vector3.forward;
			m_vVertical = Vector3.up;
			break;
		case IDT_Enums.EWorldAxes.X_MINUS:
			m_vHorizontal = Vector3.back;
			m_vVertical = Vector3.up;
			break;
		case IDT_Enums.EWorldAxes.Y_PLUS:
			m_vHorizontal = Vector3.right;
			m_vVertical = Vector3.forward;
			break;
		case IDT_Enums.EWorldAxes.Y_MINUS:
			m_vHorizontal = Vector3.right;
			m_vVertical = Vector3.back;
			break;
		case IDT_Enums.EWorldAxes.Z_PLUS:
			m_vHorizontal = Vector3.left;
			m_vVertical = Vector3.up;
			break;
		case IDT_Enums.EWorldAxes.Z_MINUS:
			m_vHorizontal = Vector3.right;
			m_vVertical = Vector3.up;
			break;
		
		default:
			return;
			
		};
		
		// The offset starts at zero, so CENTER keeps the quad centered on the origin. Each test
		// below moves the quad by half its size so the named edge lands on the origin. With
		// _QuadSize (2,1) and BOTTOM_LEFT the offset is (1,0.5), which puts vertex 2 at 0 and
		// vertex 3 at 2 along the horizontal.
		m_vAnchorOffset = Vector2.zero;
		//Anchor
		if(_Anchor == IDT_Enums.EMeshAnchor.BOTTOM_LEFT || 
		   _Anchor == IDT_Enums.EMeshAnchor.BOTTOM_MIDDLE || 
		   _Anchor == IDT_Enums.EMeshAnchor.BOTTOM_RIGHT){
			m_vAnchorOffset.y = _QuadSize.y/2f;
		}
		if(_Anchor == IDT_Enums.EMeshAnchor.TOP_LEFT || 
		   _Anchor == IDT_Enums.EMeshAnchor.TOP_MIDDLE || 
		   _Anchor == IDT_Enums.EMeshAnchor.TOP_RIGHT){
			m_vAnchorOffset.y = -_QuadSize.y/2f;   
		}
		if(_Anchor == IDT_Enums.EMeshAnchor.TOP_LEFT || 
		   _Anchor == IDT_Enums.EMeshAnchor.MIDDLE_LEFT || 
		   _Anchor == IDT_Enums.EMeshAnchor.BOTTOM_LEFT){
			m_vAnchorOffset.x = _QuadSize.x/2f;
		}
		if(_Anchor == IDT_Enums.EMeshAnchor.TOP_RIGHT || 
		   _Anchor == IDT_Enums.EMeshAnchor.MIDDLE_RIGHT || 
		   _Anchor == IDT_Enums.EMeshAnchor.BOTTOM_RIGHT){
			m_vAnchorOffset.x = -_QuadSize.x/2f;
		}

		Vector3[] qVerts = new Vector3[4];
		Vector2[] qUVs = new Vector2[4];

		// Vertices are ordered top-left, top-right, bottom-left, bottom-right in the chosen basis,
		// and the UV and triangle arrays below depend on this order.
		qVerts[0] = m_vHorizontal * (-_QuadSize.x/2f + m_vAnchorOffset.x) + m_vVertical * (_QuadSize.y/2f + m_vAnchorOffset.y);
		qVerts[1] = m_vHorizontal * (+_QuadSize.x/2f + m_vAnchorOffset.x) + m_vVertical * (_QuadSize.y/2f + m_vAnchorOffset.y);
		qVerts[2] = m_vHorizontal * (-_QuadSize.x/2f + m_vAnchorOffset.x) + m_vVertical * (-_QuadSize.y/2f + m_vAnchorOffset.y);
		qVerts[3] = m_vHorizontal * (+_QuadSize.x/2f + m_vAnchorOffset.x) + m_vVertical * (-_QuadSize.y/2f + m_vAnchorOffset.y);

		// UVs use the _UVs rect corners in the same order, so the rect's upper edge (y + height)
		// maps to the top vertices 0 and 1.
		qUVs[0] = new Vector2(_UVs.x,_UVs.y + _UVs.height);
		qUVs[1] = new Vector2(_UVs.x + _UVs.width,_UVs.y + _UVs.height);
		qUVs[2] = new Vector2(_UVs.x,_UVs.y);
		qUVs[3] = new Vector2(_UVs.x + _UVs.width,_UVs.y);

		// The two triangles (0,1,2) and (1,3,2) share the diagonal from vertex 1 to vertex 2.
		int[] qTriangles = {0,1,2,1,3,2};

		m_Mesh = new Mesh();
		m_Mesh.vertices = qVerts;

		//Color array
		if(_AssignVertexColors){
			// Colors are written only when the option is enabled, and the array must be as long as
			// the vertex array.
			Color[] colors = new Color[qVerts.Length];
			for(int i = 0; i < colors.Length; i++){
				colors[i] = _VertexColor;
			}
			m_Mesh.colors = colors;
		}

		m_Mesh.uv = qUVs;
		m_Mesh.triangles = qTriangles;
		// Normals depend on the triangles, so they are computed only after the triangles are
		// assigned.
		m_Mesh.RecalculateNormals();
		m_Mesh.RecalculateBounds();

		//Give the mesh a name
		m_Mesh.name = "IDT_QuadMesh";
		
		GetComponent<MeshFilter>().mesh = m_Mesh;
	}
}
