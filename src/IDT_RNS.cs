/*
 * Builds a cubic Hermite spline through the world positions of this object's children, in child
 * order, and samples it by a 0–1 fraction of total chord length. Init rebuilds everything. It
 * collects the nodes and segment lengths, computes tangents in BuildSpline (optionally refined by
 * Smooth), and bakes each segment into a per-node coefficient matrix that GetPosition evaluates.
 * OnDrawGizmos and Generate each call Init first, so moved children are picked up. Generate turns
 * sampled points into a flat strip mesh, and GenerateMesh puts that mesh on the MeshFilter.
 */
using UnityEngine;

/// <summary>
/// Per-node state: position, tangent, chord length to the next node (left at 0 on the last node),
/// and the baked segment coefficients.
/// </summary>
public class IDT_RNSData{
	public Vector3 position;
	public Vector3 velocity;
	public float distance;
	public Matrix4x4 matrix;
}

public class IDT_RNS : MonoBehaviour {
		
	public float _MeshWidth = 0.1f;
	public float _MeshStep = 0.1f;
	
	public bool _DrawPath = true;
	public bool _DrawNodes = true;
	public Color m_drawColor = Color.green;

	private float m_fTestPosition;

	private IDT_RNSData[] m_Nodes = new IDT_RNSData[0];
	
	private float maxDistance;//contains total length
	/// <summary>
	/// Number of nodes filled so far by AddNode; after Init it equals the child count.
	/// </summary>
	private int nodeCount;

	[Range(0,5)]
	public int _SmoothIterations;

	//Generation
	public bool _GenerateMeshOnStart;
	public IDT_Enums.ERNSMapping _TextureMapping;
	public Rect _Section1UV;
	public Rect _Section2UV;
	/// <summary>
	/// Passed to Generate as nDotsAfter. Every quad whose index is a multiple of it uses
	/// _Section2UV, and a value of 0 turns this off.
	/// </summary>
	public int _Section2Interval;
	
	/// <summary>
	/// Hermite basis, filled in Init; it must be set before CalcMatrixNode runs.
	/// </summary>
	private Matrix4x4 hermite;

	//Get/set
	public float MaxDistance{
		get{ return maxDistance; }
	}

	void Awake(){

		Init();

		if(_GenerateMeshOnStart){
			GenerateMesh();
		}
	}

	private Vector3 GetPositionOnCubic(Vector3 startPos, Vector3 startVel, Vector3 endPos, Vector3 endVel, float time){

		Matrix4x4 pos;
		pos = new Matrix4x4();
		pos.SetRow(0, startPos);
		pos.SetRow(1, endPos);
		pos.SetRow(2, startVel);
		pos.SetRow(3, endVel);
		pos = hermite * pos;

		Vector4 vTime = new Vector4(time * time * time, time * time, time, 1);

		return (pos.transpose * vTime);
	}

	/// <summary>
	/// CalcMatrixNode already stored the transposed coefficients, so one multiply by (t³, t², t, 1)
	/// gives the point, with t running from 0 at this node to 1 at the next.
	/// </summary>
	private Vector3 GetPositionOnCubic(IDT_RNSData node, float time){
		Vector4 vTime = new Vector4(time * time * time, time * time, time, 1);
		return node.matrix * vTime;
	}

	/// <summary>
	/// Both tangents are scaled by this segment's length so that the local parameter 0–1 spans one
	/// chord. Evaluated at t = 0 the result is this node's position, and at t = 1 it is the next
	/// node's position.
	/// </summary>
	private void CalcMatrixNode(IDT_RNSData currNode, IDT_RNSData nextNode){
		Vector3 v1 = currNode.velocity * currNode.distance;
		Vector3 v2 = nextNode.velocity * currNode.distance;
		currNode.matrix = new Matrix4x4();
		currNode.matrix.SetRow(0, currNode.position);
		currNode.matrix.SetRow(1, nextNode.position);
		currNode.matrix.SetRow(2, v1);
		currNode.matrix.SetRow(3, v2);
		currNode.matrix = (hermite * currNode.matrix).transpose;
	}
	
	public void Init(){
		hermite.SetRow(0, new Vector4(2, -2, 1, 1));
		hermite.SetRow(1, new Vector4(-3, 3, -2, -1));
		hermite.SetRow(2, new Vector4(0, 0, 1, 0));
		hermite.SetRow(3, new Vector4(1, 0, 0, 0));
		
		// The array is resized and refilled on every call, so nodes track the children's current
		// positions.
		m_Nodes = new IDT_RNSData[transform.childCount];
		nodeCount = 0;
		for(int i = 0; i < transform.GetChildCount(); i++){
			Transform node = transform.GetChild(i);
			AddNode(node.position);
		}
		
		if(nodeCount > 1){
			BuildSpline();
			for(int i = 0; i < m_Nodes.Length-1; i++){
				CalcMatrixNode(m_Nodes[i],m_Nodes[i+1]);
			}
		}
	}

	/// <summary>
	/// Appends a node and, for every node after the first, stores the chord from the previous node
	/// in that node's distance and adds it to maxDistance. Children at (0,0,0), (3,4,0) and (3,4,2)
	/// give distances 5 and 2 and a maxDistance of 7.
	/// </summary>
	private void AddNode(Vector3 pos){
		IDT_RNSData newNode = new IDT_RNSData();

		if(nodeCount == 0)
			maxDistance = 0;
		else{
			m_Nodes[nodeCount-1].distance = (m_Nodes[nodeCount-1].position - pos).magnitude;
			maxDistance += m_Nodes[nodeCount-1].distance;
		}
		
		newNode.position = pos;
		m_Nodes[nodeCount] = newNode;
		nodeCount++;
	}

	private void BuildSpline(){

		//Velocity calculations
		for(int i = 1; i < nodeCount-1; i++){
			// An interior tangent is the unit direction to the next node plus the unit direction
			// away from the previous one, normalized; on a straight run it points along the line.
			Vector3 nextDir,prevDir;
			nextDir = m_Nodes[i+1].position - m_Nodes[i].position;
			prevDir = m_Nodes[i-1].position - m_Nodes[i].position;
			nextDir.Normalize();
			prevDir.Normalize();
			m_Nodes[i].velocity = nextDir - prevDir;
			m_Nodes[i].velocity.Normalize();
		}

		// The end tangents are set after the interior ones because GetStartVelocity and
		// GetEndVelocity read the neighbouring node's tangent.
		m_Nodes[0].velocity = GetStartVelocity(0);
		m_Nodes[nodeCount - 1].velocity = GetEndVelocity(nodeCount - 1);

		//Smooth iterations
		for(int i = 0; i < _SmoothIterations;i ++){
			Smooth();
		}
	}
	
	/// <summary>
	/// Blends each interior node's end and start tangent estimates, weighting each by the length of
	/// the opposite segment, then rewrites both ends. Each new value is held in buffer and written
	/// one step late, so every estimate still reads its neighbours' old tangents.
	/// </summary>
	private void Smooth(){
		Vector3 temp;
		Vector3 buffer = GetStartVelocity(0);
		for (int i = 1; i < nodeCount - 1; i++){
			temp = GetEndVelocity(i) * m_Nodes[i].distance +
				GetStartVelocity(i) * m_Nodes[i - 1].distance;
			temp /= m_Nodes[i - 1].distance + m_Nodes[i].distance;
			m_Nodes[i - 1].velocity = buffer;
			buffer = temp;
		}
		m_Nodes[nodeCount - 1].velocity = GetEndVelocity(nodeCount - 1);
		m_Nodes[nodeCount - 2].velocity = buffer;
	}
	
	/// <summary>
	/// Maps a 0–1 fraction of total length to a point; values at or beyond the ends return the
	/// first or last node. Otherwise it walks the segment lengths to time·maxDistance and rescales
	/// the remainder to that segment's local parameter. With distances 5 and 2 and time 0.8,
	/// trueTime is 5.6, the walk stops on segment 1 with 5 used, and the local parameter is 0.6/2 =
	/// 0.3.
	/// </summary>
	public Vector3 GetPosition(float time){

		if(time >= 1.0f){
			return m_Nodes[m_Nodes.Length-1].position;
		}
		
		if(time <= 0.0f){
			return m_Nodes[0].position;
		}
		
		float trueTime = time * maxDistance;
		
		float temp = 0;
		int i;
		for(i = 0; temp + m_Nodes[i].distance < trueTime && i < m_Nodes.Length; temp += m_Nodes[i].distance, i++){}
		
		// The last node has no segment of its own, so sampling is clamped to the final real
		// segment.
		if(i >= m_Nodes.Length - 1)
			i = m_Nodes.Length - 2;
		
		trueTime -= temp;
		trueTime /= m_Nodes[i].distance;
		
		return GetPositionOnCubic(m_Nodes[i],trueTime);
	}
	
	
	/// <summary>
	/// Half of the chord slope 3·(p[i+1] − p[i])/d[i] minus the next node's current tangent;
	/// GetEndVelocity mirrors this using the previous node.
	/// </summary>
	private Vector3 GetStartVelocity(int index){
		Vector3 velocity = 3 * (m_Nodes[index + 1].position -
		                        m_Nodes[index].position) / m_Nodes[index].distance;
		return (velocity - m_Nodes[index + 1].velocity) * 0.5f;
	}
	
	private Vector3 GetEndVelocity(int index){
		Vector3 velocity = 3 * (m_Nodes[index].position -
		                        m_Nodes[index - 1].position) / m_Nodes[index - 1].distance;
		return (velocity - m_Nodes[index - 1].velocity) * 0.5f;
	}
	
	//Dibujar los nodos y el camino
	void OnDrawGizmos()
	{
		// Rebuilds the spline on every gizmo pass so that moved children redraw at once.
		Init();
		
		Gizmos.color = m_drawColor;
		
		if(_DrawPath){
			Vector3 firstPos,secondPos;
			
			float t = 0;
			if(nodeCount > 1){
				
				//First
				firstPos = GetPosition(t);
				
				// Lines join samples taken 0.01 apart, and a closing line to t = 1 always reaches
				// the last node.
				t += 0.0001f;
				
				while(t < 1){
					//Other
					secondPos = GetPosition(t);
					Gizmos.DrawLine(firstPos, secondPos);
					t += 0.01f;
					firstPos = secondPos;
				}
				
				//Last
				secondPos = GetPosition(1);
				Gizmos.DrawLine(firstPos, secondPos);
			}
		}
		
		if(_DrawNodes && nodeCount > 1){
			Transform t = transform.GetChild(0);
			
			for(int i = 0; i < transform.childCount; i++){
				t = transform.GetChild(i);
				Gizmos.DrawSphere(t.position,0.25f);
			}
		}
	}
	
	//Generar una malla con los puntos de origen
	public Mesh Generate(float fWidth, float fLenght, int nDotsAfter, Rect rLineUV, Rect rDotUV){
		
		Init();	//Init spline points
		
		if(m_Nodes.Length < 2)
			return null;
		
		//Vertices
		int nQuads = (int)(maxDistance / fLenght);
		int nVertices = nQuads*4;
		int nIndex = nVertices*6;
		
		Vector3[] vVertices = new Vector3[nVertices];
		Vector2[] vUVs = new Vector2[nVertices];
		int[] vTriangles = new int[nIndex];


		// Cross-section of the strip: two points fWidth apart on local X, rotated per quad to
		// follow the path.
		Vector3[] vPoints = new Vector3[2];
		vPoints[0] = new Vector3(-fWidth/2 , 0 , 0);
		vPoints[1] = new Vector3(fWidth/2 , 0 , 0);
		
		Vector3 vOrigin,vDelta,vPos,vFinalPos;
		Quaternion quat;
		
		float t = 0;
		float nDelta = 1f / nQuads;
		int nV = 0;
		int nT = 0;
		
		// Points are converted to this object's local space because the mesh is drawn under its
		// transform.
		vOrigin = transform.InverseTransformPoint(GetPosition(0));
		t += nDelta;
		
		for (int i = 0; i < nQuads; i++){
			if(t > 1)t=1;
			
			vPos = transform.InverseTransformPoint(GetPosition(t));
			vFinalPos = vPos;
			
			vFinalPos -= vOrigin;
			// Only yaw about Y is applied: the angle from +Z to the chord is signed by the cross
			// product, so the width stays horizontal.
			if (Vector3.Cross(vFinalPos, Vector3.forward).y > 0)
				quat = Quaternion.AngleAxis(-Vector3.Angle(vFinalPos, Vector3.forward), Vector3.up);
			else
				quat = Quaternion.AngleAxis(Vector3.Angle(vFinalPos, Vector3.forward), Vector3.up);
			
			// Each quad copies the previous quad's far edge as its own near edge; only the first
			// near edge is built at the start point.
			if(i == 0){  // first
				vVertices[0] = quat * vPoints[0] + vOrigin;
				vVertices[1] = quat * vPoints[1] + vOrigin;
				
			}else{ // replica los dos puntos
				vVertices[nV] = vVertices[nV-2];
				vVertices[nV+1] = vVertices[nV-1];
			}
			
			nV+=2;
			
			for(int j = 0; j < vPoints.Length; j++){
				vDelta = quat * vPoints[j] + vPos;
				vVertices[nV] = vDelta;
				nV+=1;
			}
			
			//*** UV MAPPING ***
			switch(_TextureMapping){
			
			//Continuous texture
			case IDT_Enums.ERNSMapping.CONTINUOUS:
				
				// The texture's V runs once over the whole strip, so with 14 quads quad i spans
				// i/14 to (i+1)/14.
				float uvY0 = ((1f/nQuads) * i);
				float uvY1 = ((1f/nQuads) * (i + 1));
				
				vUVs[nV-4] = new Vector2 (0, uvY0);
				vUVs[nV-3] = new Vector2 (1, uvY0);
				vUVs[nV-2] = new Vector2 (0, uvY1);
				vUVs[nV-1] = new Vector2 (1, uvY1);
				
				break;
				
			//Sections texture
			case IDT_Enums.ERNSMapping.SECTIONS:
				
				//UVs 1
				Vector2[] vUV1Section = new Vector2[4];
				
				vUV1Section[0].x = rLineUV.xMin;
				vUV1Section[0].y = rLineUV.yMin;
		
				vUV1Section[1].x = rLineUV.xMax;
				vUV1Section[1].y = rLineUV.yMin;
	
				vUV1Section[2].x = rLineUV.xMin;
				vUV1Section[2].y = rLineUV.yMax;

				vUV1Section[3].x = rLineUV.xMax;
				vUV1Section[3].y = rLineUV.yMax;

				//UVs 2
				Vector2[] vUV2Section = new Vector2[4];
				
				vUV2Section[0].x = rDotUV.xMin;
				vUV2Section[0].y = rDotUV.yMin;
		
				vUV2Section[1].x = rDotUV.xMax;
				vUV2Section[1].y = rDotUV.yMin;

				vUV2Section[2].x = rDotUV.xMin;
				vUV2Section[2].y = rDotUV.yMax;

				vUV2Section[3].x = rDotUV.xMax;
				vUV2Section[3].y = rDotUV.yMax;
				
				Vector2[] vCurrentUV;
				
				// With nDotsAfter 3, quads 0, 3, 6 and so on use the dot rect, and all the others
				// use the line rect.
				if(nDotsAfter != 0 && i%nDotsAfter == 0)
					vCurrentUV = vUV2Section;
				else
					vCurrentUV = vUV1Section;
				
				for(int v = 0; v < 4; v++){
					vUVs[nV-4+v] = vCurrentUV[v];
				}

				break;
				
			default:
				break;
			}
			
			//Anterior
			vTriangles[nT++] = nV-4;
			vTriangles[nT++] = nV-1;
			vTriangles[nT++] = nV-3;
		
			//Actual
			vTriangles[nT++] = nV-2;
			vTriangles[nT++] = nV-1;
			vTriangles[nT++] = nV-4;
			
			// The far point becomes the next origin, so the next quad's rotation follows the next
			// chord.
			vOrigin = vPos;
			t += nDelta;
		}
		
		Mesh m = new Mesh();
		m.Clear();
		
		//Asignar vertices
		m.vertices = vVertices;
		m.uv = vUVs;
		m.subMeshCount = 1;		
		m.SetTriangles(vTriangles, 0);
		m.Optimize();

		//Give the mesh a name
		m.name = "RNS Mesh";
		
		return m;
	}

	[ContextMenu("Generate Mesh")]
	public void GenerateMesh(){
	
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		
		if(meshFilter){
			// Generate returns null when there are fewer than two children, and that null is what
			// gets assigned.
			meshFilter.mesh = Generate(_MeshWidth,_MeshStep,_Section2Interval,_Section1UV,_Section2UV);
		}else{
			Debug.LogWarning("Add MeshFilter component");
		}
	}
}
