/*
 * Finds seam vertices: groups of mesh vertices that lie within 0.01 of each other. Szew is a flat
 * list of groups, each ending in −1 and listing the start vertex last. Vertices already put into a
 * group do not start a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Materialy_Ornament : MonoBehaviour
{
	[ContextMenu("Find Szew")]
	private void FindSzew()
	{
		Vector3[] vertices = this.Mesh.vertices;
		int[] marked = new int[vertices.Length];
		List<int> groups = new List<int>();
		for (int i = 0; i != marked.Length; i++)
		{
			marked[i] = 0;
		}
		for (int j = 0; j != vertices.Length; j++)
		{
			if (marked[j] == 0)
			{
				bool found = false;
				for (int k = 0; k != vertices.Length; k++)
				{
					if (j != k && Vector3.Distance(vertices[j], vertices[k]) < 0.01f)
					{
						groups.Add(k);
						found = true;
						marked[k] = 1;
					}
				}
				if (found)
				{
					groups.Add(j);
					groups.Add(-1);
				}
			}
		}
		this.Szew = new int[groups.Count];
		for (int l = 0; l != groups.Count; l++)
		{
			this.Szew[l] = groups[l];
		}
	}

	public int[] GetSzew()
	{
		return this.Szew;
	}

	public Mesh Mesh;

	public int[] Szew;
}
