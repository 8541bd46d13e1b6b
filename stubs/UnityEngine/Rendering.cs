// Stand-in for the Unity engine: renderers, cameras, lights, text meshes, sound and particles. They keep
// their state and draw nothing. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		[NonSerialized] bool[] own = new bool[0];

		/// <summary>
		/// Unity's isVisible is true only while some camera sees the renderer; here it is true
		/// whenever the renderer is enabled and its object is active.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); own = new bool[shared.Length]; }
		}
		// The renderer's own copy, made the first time it is asked for, as in Unity.
		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i != shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
			set { sharedMaterials = value; }
		}
		Material Own(int i)
		{
			if (own.Length != shared.Length) Array.Resize(ref own, shared.Length);
			if (!own[i] && shared[i] != null)
			{
				shared[i] = new Material(shared[i]);
				own[i] = true;
			}
			return shared[i];
		}

		internal virtual Mesh BoundsMesh() { MeshFilter mf = GetComponent<MeshFilter>(); return mf != null ? mf.sharedMesh : null; }

		// The mesh's bounds carried into the world by the transform.
		public Bounds bounds
		{
			get
			{
				Mesh m = BoundsMesh();
				Bounds local = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.zero);
				return Physics.WorldBox(transform, local.center, local.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		internal override Mesh BoundsMesh() { return sharedMesh; }

		// Draws the mesh as the bones hold it into the given mesh: each vertex moves with its
		// weighted bone matrices.
		public void BakeMesh(Mesh target)
		{
			if (sharedMesh == null) { target.Clear(); return; }
			Vector3[] v = sharedMesh.vertices;
			BoneWeight[] w = sharedMesh.boneWeights;
			Matrix4x4[] bind = sharedMesh.bindposes;
			Matrix4x4 to_local = transform.worldToLocalMatrix;
			if (w.Length == v.Length && bind.Length >= bones.Length && bones.Length > 0)
				for (int i = 0; i != v.Length; i++)
				{
					Vector3 p = Vector3.zero;
					p += Skin(w[i].boneIndex0, w[i].weight0, v[i], bind, to_local);
					p += Skin(w[i].boneIndex1, w[i].weight1, v[i], bind, to_local);
					p += Skin(w[i].boneIndex2, w[i].weight2, v[i], bind, to_local);
					p += Skin(w[i].boneIndex3, w[i].weight3, v[i], bind, to_local);
					v[i] = p;
				}
			target.Clear();
			target.vertices = v;
			target.triangles = sharedMesh.triangles;
			target.uv = sharedMesh.uv;
			target.RecalculateNormals();
			target.RecalculateBounds();
		}
		Vector3 Skin(int bone, float weight, Vector3 v, Matrix4x4[] bind, Matrix4x4 to_local)
		{
			if (weight == 0f || bone < 0 || bone >= bones.Length || bones[bone] == null) return Vector3.zero;
			return (to_local * bones[bone].localToWorldMatrix * bind[bone]).MultiplyPoint3x4(v) * weight;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool own;
		public Mesh mesh
		{
			get
			{
				if (!own && sharedMesh != null) { sharedMesh = (Mesh)Object.Instantiate(sharedMesh); own = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
		public TextAlignment alignment;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public RenderTexture targetTexture;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		/// <summary>
		/// Read-only here, always width over height; Unity's aspect can also be set.
		/// </summary>
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// The main camera is the first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera))) if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}

		// Nothing is drawn: a target texture stays blank.
		public void Render() { }

		// Half the view's height and width at a distance d in front of the camera.
		Vector2 HalfSize(float d)
		{
			float h = orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / pixelWidth * 2f - 1f, ny = p.y / pixelHeight * 2f - 1f;
			Transform t = transform;
			if (orthographic)
			{
				Vector2 hs = HalfSize(0f);
				Vector3 origin = t.position + t.right * (nx * hs.x) + t.up * (ny * hs.y) + t.forward * nearClipPlane;
				return new Ray(origin, t.forward);
			}
			Vector2 h1 = HalfSize(1f);
			Vector3 dir = t.forward + t.right * (nx * h1.x) + t.up * (ny * h1.y);
			// The perspective ray starts at the camera's position; Unity's starts on the near clip
			// plane.
			return new Ray(t.position, dir);
		}

		// p.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = p.x / pixelWidth * 2f - 1f, ny = p.y / pixelHeight * 2f - 1f;
			Vector2 hs = HalfSize(p.z);
			Transform t = transform;
			return t.position + t.forward * p.z + t.right * (nx * hs.x) + t.up * (ny * hs.y);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Transform t = transform;
			Vector3 d = w - t.position;
			float z = Vector3.Dot(d, t.forward);
			Vector2 hs = HalfSize(z);
			float nx = hs.x != 0f ? Vector3.Dot(d, t.right) / hs.x : 0f;
			float ny = hs.y != 0f ? Vector3.Dot(d, t.up) / hs.y : 0f;
			return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z));
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.gray;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, because nothing plays; in Unity it turns false once a
		/// clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int emitted;
		public void Emit() { emitted++; }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
