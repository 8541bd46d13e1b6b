// Stand-in for the Unity engine: colliders as world boxes and ray casts against them. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }
		public Bounds bounds { get { Bounds b = LocalBox(); return Physics.WorldBox(transform, b.center, b.size); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			// Hits are tested against the axis-aligned world box, so a rotated box or a mesh is
			// hit wherever that box is; Unity tests the collider's real shape.
			Bounds b = bounds;
			if (!b.IntersectRay(ray, out float d) || d > distance) return false;
			hitInfo.point = ray.origin + ray.direction * d;
			hitInfo.distance = d;
			hitInfo.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds LocalBox() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// The axis-aligned world box around a local box carried by a transform.
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Matrix4x4 m = t.localToWorldMatrix;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i != 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out RaycastHit h, distance))
					hits.Add(h);
			// Unity leaves RaycastAll hits in no set order; here they come nearest first.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}
}
