/*
 * Deforms a copy of the SkinnedMeshRenderer's shared mesh on the CPU and shows it through Output's
 * MeshFilter, with normals rebuilt from face normals and smoothed along seams. Start must run
 * before Init, which builds the buffers and starts BakeNormals; Update does nothing until then.
 * Each frame Freeze rewrites vertices only when bones moved, baking normals at once the first time
 * and otherwise opening a ten-frame window in which BakeNormals recomputes targets and Update
 * eases normals toward them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SkinnedMesh:MonoBehaviour 
{
	Mesh mesh;
	SkinnedMeshRenderer skin;

	int vertexCount;
	Vector3[] vertices;
	Vector3[] normals;
	Vector3[] normals_target;
	Vector3[] normals_calculations;
	/// <summary>
	/// Per vertex, the reciprocal of how many triangle corners use it; multiplying a summed normal
	/// by it gives the mean of the surrounding face normals.
	/// </summary>
	float[] dzielniki;
	
	BoneWeight[] bone_weights;
	Vector3[] vertices_in;
	[HideInInspector]
	public Bounds bounds=new Bounds(Vector3.zero,Vector3.zero);
	
	/// <summary>
	/// Per bone, three entries of the skinning matrix packed into a Vector3 by Freeze; the _prev
	/// copy holds the last frame's values to detect movement.
	/// </summary>
	Vector3[] boneMatrices;	
	Vector3[] boneMatrices_prev;	
	List<int> indeksy=new List<int>();
	/// <summary>
	/// Seam groups of vertex indices, each closed by -1; every vertex in a group gets the group's
	/// mean normal.
	/// </summary>
	public int[]Szew;
	
	Vector4[] ww;
	
	int [] triangles;
	public Renderer Output;
	MeshFilter output_mesh;
	
	public static SkinnedMesh instance;
	public bool freezed=false;
	
	int normal_adjust_timer=0;
	
	bool first_time;
	
	bool initialized;

 	void Awake()
  	{
     if (instance != null)
        Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
     instance = this; 
  	}
 
	void Start () 
	{
		skin=(SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
		output_mesh=(MeshFilter)Output.GetComponent(typeof(MeshFilter));
		

		normal_adjust_timer=10;

	}
	
	public void Init()
	{
		// Stopping by name ends a BakeNormals started by an earlier Init, so only one copy runs
		// over the reallocated buffers.
		StopCoroutine("BakeNormals");
		if(output_mesh.mesh!=null)
		{
			MonoBehaviour.Destroy(output_mesh.mesh);	
		}
		
		
		
		// The output gets its own copy of the shared mesh, so writing vertices and normals leaves
		// skin.sharedMesh as it is.
		output_mesh.mesh=(Mesh)UnityEngine.Object.Instantiate(skin.sharedMesh);
		output_mesh.mesh.MarkDynamic();
		
		mesh=skin.sharedMesh;
		vertexCount=mesh.vertexCount;
		vertices=new Vector3[vertexCount];
		normals=new Vector3[vertexCount];
		normals_target=new Vector3[vertexCount];
		normals_calculations=new Vector3[vertexCount];
		dzielniki=new float[vertexCount];
		
		bone_weights=mesh.boneWeights;
		vertices_in=mesh.vertices;
		
	     triangles = mesh.triangles;
		boneMatrices=new Vector3[skin.bones.Length];
		boneMatrices_prev=new Vector3[skin.bones.Length];

		ww=new Vector4[vertices_in.Length];
		for(int i=0;i<vertices_in.Length;i++)
		{
			ww[i]=new Vector4(bone_weights[i].weight0,bone_weights[i].weight1,bone_weights[i].weight2,bone_weights[i].weight3);
		}
		
		for(int i=0,j=boneMatrices.Length;i!=j;i++)
		{
			// Starting the previous values at -1 makes the first Freeze after Init see movement,
			// unless every bone's entries are exactly -1.
			boneMatrices_prev[i]=-Vector3.one;
		}
		
		PrecalcNormals();
		first_time=true;		
		StartCoroutine("BakeNormals");
		normal_adjust_timer=0;
		
		initialized=true;
	}
	
	void Update () 
	{
		if(!initialized) return;
			Freeze();
	     if(normal_adjust_timer>0)
	     {
	     	for(int i=0,j=normals.Length;i!=j;i++)
	     	{
	     		// With fixed targets, moving 10% per frame closes about 65% of the gap over the
	     		// ten frames (1-0.9^10).
	     		normals[i]=Vector3.Lerp(normals[i],normals_target[i],0.1f);
	     	}
	            	
	     	output_mesh.mesh.normals=normals;
	     	normal_adjust_timer--;
	     }

	}

	void PrecalcNormals()
	{
		if(vertices_in==null)
			return;
		
		{
			
		for(var j=0;j!=vertices_in.Length;j++)
		{
			dzielniki[j]=0;
		}
		}
		
		// Each appearance of a vertex in the index list counts one adjacent face; a vertex shared
		// by 4 triangles ends with 0.25.
		for(int j=0,k=triangles.Length;j!=k;j++)
		{
		dzielniki[triangles[j]]++;
		}
		
		for(int j=0,k=vertices_in.Length;j!=k;j++)
		{
		dzielniki[j]=1.0f/dzielniki[j];
		}

	}
	[ContextMenu ("Freeze")]
	public void Freeze()
	{
		float divider=0;
		
	for(int i=0,j=boneMatrices.Length;i!=j;i++)
		{
			Vector3 p=Vector3.zero;
			// In Unity's column-major indexing, m[0], m[10] and m[13] are the m00, m22 and m13
			// entries of bone-world times bind pose.
			Matrix4x4 m=skin.bones[i].localToWorldMatrix*mesh.bindposes[i];
			p.x=m[0];
			p.y=m[10];
			p.z=m[13];
			boneMatrices[i]=p;	
		divider+=Vector3.Distance(boneMatrices[i],boneMatrices_prev[i]);
			boneMatrices_prev[i]=p;
		}
		
		// Vertices are rewritten only when the summed movement of those entries passes 0.001, so a
		// still skeleton costs just the bone loop.
		if(divider>0.001f)
		{
		
			Vector3 r;
			Vector4 xyz=Vector4.zero;

		for(int i=0,j=vertices_in.Length;i<j;i++)
		{
			var q=ww[i];
			r=vertices_in[i];
			
			var bone1 = bone_weights[i].boneIndex0;
    		var bone2 = bone_weights[i].boneIndex1;
			var bone3 = bone_weights[i].boneIndex2;
			var bone4 = bone_weights[i].boneIndex3;


			// The four bone weights blend the bones' values: blended m00 scales x, blended m22
			// scales z and blended m13 is added to y; e.g. weights 0.5 and 0.5 with m00 values 1
			// and 2 scale x by 1.5.
			xyz.Set(boneMatrices[bone1].x,boneMatrices[bone2].x,boneMatrices[bone3].x,boneMatrices[bone4].x);
			xyz.Scale(q);
			r.x*=xyz[0]+xyz[1]+xyz[2]+xyz[3];
			
			xyz.Set(boneMatrices[bone1].y,boneMatrices[bone2].y,boneMatrices[bone3].y,boneMatrices[bone4].y);
			xyz.Scale(q);
			r.z*=xyz[0]+xyz[1]+xyz[2]+xyz[3];

			xyz.Set(boneMatrices[bone1].z,boneMatrices[bone2].z,boneMatrices[bone3].z,boneMatrices[bone4].z);
			xyz.Scale(q);
			
			r.y+=xyz[0]+xyz[1]+xyz[2]+xyz[3];
			vertices[i]=r;
		}
			output_mesh.mesh.vertices=vertices;
			
		if(first_time)
		{	
			first_time=false;
			InstantBakeNormals();
		}
		else
		{
			normal_adjust_timer=10;
		}
		}
		
		
	}
	/// <summary>
	/// bounds starts as a zero-size box at the origin and is never reset here, so it always
	/// contains the origin and only grows across calls.
	/// </summary>
	public void CalcPerfectBounds()
	{
		InstantBakeNormals();
		for(int i=0,j=vertices.Length;i!=j;i++)
		{
			bounds.Encapsulate(vertices[i]);
		}	
	}
	/// <summary>
	/// Runs for the object's lifetime, doing a pass only while normal_adjust_timer is positive: it
	/// zeroes the sums, yields, then accumulates face normals 150 triangles per frame, so 400
	/// triangles take frames of 150, 150 and 100 before averaging, seam smoothing and copying into
	/// normals_target.
	/// </summary>
	IEnumerator BakeNormals()
	{
		int index=0;
		Vector3 a,b,c,normal;
		while(true)
		{
		if(normal_adjust_timer>0)
		{	
			int j,k,l;
			int len=triangles.Length/3;
			
			index=0;
			for(var ni=0;ni!=normals_calculations.Length;ni++)
			{
			normals_calculations[ni]=Vector3.zero;
			}
			yield return null;
			
			var len_full=len;
			while(index<(len*3))	
			{
				var step=150;
				if(len_full<150)
					step=len_full;
				len_full-=step;
					
				for(int inx=0;inx!=step;inx++)
				{
					j=triangles[index++];
					k=triangles[index++];
					l=triangles[index++];
			
					a=vertices[j];
					b=vertices[k];
					c=vertices[l];
					
					normal=Vector3.Cross(c-b,a-b).normalized;
					normals_calculations[j]+=normal;
					normals_calculations[k]+=normal;
					normals_calculations[l]+=normal;
				}
				yield return null;
			}
			
			for(var ni=0;ni!=normals_target.Length;ni++)
			{
			normals_calculations[ni]=normals_calculations[ni]*dzielniki[ni];
			}

			//Smoothing teraz
			if(Szew!=null)
			{
				int q=0;
				Vector3 average=Vector3.zero;
				indeksy.Clear();
				
				// A group is applied only when a -1 closes it, so indices after the last -1 keep
				// their own normals.
				while(q<Szew.Length)
				{
					if(Szew[q]!=-1)
					{
						average+=normals_calculations[Szew[q]];
						indeksy.Add(Szew[q]);
					}else
					{
						if(indeksy.Count>0)
						{
						var k_indeksy=indeksy.Count;
						average/=k_indeksy;
						for(int ind=0;ind!=indeksy.Count;ind++)
						{
							normals_calculations[indeksy[ind]]=average;
						}
						}
						indeksy.Clear();
						average=Vector3.zero;
					}

					q++;
				}
			}
			
			for(var ni=0;ni!=normals_target.Length;ni++)
			{
				normals_target[ni]=normals_calculations[ni];
			}
			yield return null;
		}
		yield return null;
		}
				
		
	}

	/// <summary>
	/// Does one BakeNormals pass in a single call, writing into normals directly and copying them
	/// to normals_target so later easing starts from this result.
	/// </summary>
	[ContextMenu("Recalc Normals")]
	public void InstantBakeNormals()
	{
		
	Vector3 a,b,c,normal;
	int i=0;
	int j,k,l;
	int len=triangles.Length/3;
	i=0;
	for(var ni=0;ni!=normals_calculations.Length;ni++)
	{
		normals[ni]=Vector3.zero;
	}
	for(int n=len,m=0;m!=n;m++)
	{

	
		j=triangles[i++];
		k=triangles[i++];
		l=triangles[i++];
		
		a=vertices[j];
		b=vertices[k];
		c=vertices[l];
		
		normal=Vector3.Cross(c-b,a-b).normalized;
		normals[j]+=normal;
		normals[k]+=normal;
		normals[l]+=normal;
	}
	
	for(var ni=0;ni!=dzielniki.Length;ni++)
	{
			normals[ni]*=dzielniki[ni];	
	}
	
	//Smoothing teraz
	if(Szew!=null)
	{
		int q=0;
		Vector3 average=Vector3.zero;
		indeksy.Clear();
		
		while(q<Szew.Length)
		{
			if(Szew[q]!=-1)
			{
				average+=normals[Szew[q]];
				indeksy.Add(Szew[q]);
			}else
			{
				if(indeksy.Count>0)
				{
				var k_indeksy=indeksy.Count;
				average/=k_indeksy;
				for(int ind=0;ind!=indeksy.Count;ind++)
				{
					normals[indeksy[ind]]=average;
				}
				}
				indeksy.Clear();
				average=Vector3.zero;
			}

			q++;
		}
	}
	
	for(var ni=0;ni!=normals.Length;ni++)
	{
		normals_target[ni]=normals[ni];
	}
	output_mesh.mesh.normals=normals;
	
	}
	
		
}
