/*
 * Scrolls textures for each ShiftData entry, either through a material's texture offset or by
 * adding to the mesh's UV array. Start caches the material of each TEXTURE entry and the filter's
 * mesh. Update applies every unfinished entry and disables the component once no entry is left
 * unfinished. An entry with _SingleShift applies its full _ShiftSpeed once and is then done, while
 * any other entry shifts by _ShiftSpeed per second indefinitely.
 */
using UnityEngine;

[System.Serializable][RequireComponent(typeof(MeshRenderer))][RequireComponent(typeof(MeshFilter))]
public class ShiftData{

	public string _TextureChannel = "_MainTex";
	public IDT_Enums.EShiftChannels _Shift;
	public Vector2 _ShiftSpeed;
	public int _MaterialIndex;
	public bool _UseSharedMaterial;
	public bool _SingleShift;

	//Private
	[HideInInspector]
	public bool m_DoneShifting;
	[HideInInspector]
	public Material m_Material;
	
}

public class IDT_UniversalShifter : MonoBehaviour {

	
	public ShiftData[] _Shifts;

	//Cached components
	private Renderer m_CoRenderer;
	private MeshFilter m_CoMeshFilter;

	//Cached instances
	private Mesh m_Mesh;
	
	void Start () {
		
		//Cache
		m_CoRenderer = renderer;
		m_CoMeshFilter = GetComponent<MeshFilter>();
		
		if(m_CoRenderer){
			//Cache materials
			foreach(ShiftData sd in _Shifts){
				if(sd._Shift == IDT_Enums.EShiftChannels.TEXTURE){
					if(sd._UseSharedMaterial){
						// The shared material carries the offset to every renderer that uses it;
						// Renderer.materials instead gives this renderer its own instances.
						sd.m_Material = m_CoRenderer.sharedMaterials[sd._MaterialIndex];
					}else{
						sd.m_Material = m_CoRenderer.materials[sd._MaterialIndex];
					}
				}
			}
		}
		
		//Cache MeshFilter mesh
		if(m_CoMeshFilter){
			
			// MeshFilter.mesh returns this object's own mesh instance, so the UV edits below leave
			// the shared asset unchanged.
			m_Mesh = m_CoMeshFilter.mesh;
		}
		
	}
	
	void Update () {

		bool bAllDone = true;
		
		foreach(ShiftData sd in _Shifts){
			if(!sd.m_DoneShifting){
			
				//Notify that not all textures are done
				bAllDone = false;
				
				//Texture shift
				if(sd._Shift == IDT_Enums.EShiftChannels.TEXTURE){
				
					//Get offset
					Vector2 offset = sd.m_Material.GetTextureOffset(sd._TextureChannel);
			
					if(sd._SingleShift){
						sd.m_DoneShifting = true;
						offset += sd._ShiftSpeed;
					}
					else{
						offset += sd._ShiftSpeed * Time.deltaTime;
						// Offsets are wrapped with % only once a component leaves ±1; for example
						// an x of 1.25 becomes 0.25.
						if(offset.x > 1f || offset.x < -1f || offset.y > 1f || offset.y < -1f ){
							offset.x %= 1f;
							offset.y %= 1f;
						}
					}
					
					//Apply offset
					sd.m_Material.SetTextureOffset(sd._TextureChannel, offset);
					
				}
				//UV channel
				else{

					// Mesh.uv returns a copy, so the changed array has to be assigned back below.
					Vector2[] uv = m_Mesh.uv;
						
					//Diferential, can be used as an animation method
					if(sd._SingleShift){
						sd.m_DoneShifting = true;
						for(int i = 0; i < uv.Length; i++){
							uv[i] += sd._ShiftSpeed;
						}
					}
					//Automatic shifting
					else{
						for(int i = 0; i < uv.Length; i++){
							uv[i] += sd._ShiftSpeed * Time.deltaTime;
						}
					}
					
					m_Mesh.uv = uv;
					m_CoMeshFilter.mesh = m_Mesh;
	
				}
			}
		}
		
		//Disable script if all textures are done
		if(bAllDone)
			enabled = false;
	}
}
