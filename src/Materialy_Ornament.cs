using System.Collections.Generic;
using UnityEngine;

public class Materialy_Ornament : MonoBehaviour
{
	/// <summary>
	/// Groups vertices within 0.01 of each other. Each group lists its duplicates, then the first
	/// vertex, then a -1 separator. The pairwise comparison is quadratic in the vertex count.
	/// </summary>
	[ContextMenu("Find Szew")]
	private void FindSzew()
	{
		Vector3[] vertices = this.Mesh.vertices;
		int[] array = new int[vertices.Length];
		List<int> list = new List<int>();
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = 0;
		}
		for (int j = 0; j != vertices.Length; j++)
		{
			if (array[j] == 0)
			{
				Vector3 vector = vertices[j];
				bool flag = false;
				for (int k = 0; k != vertices.Length; k++)
				{
					Vector3 vector2 = vertices[k];
					if (j != k && Vector3.Distance(vector, vector2) < 0.01f)
					{
						list.Add(k);
						flag = true;
						// Marked vertices are not used to start another group.
						array[k] = 1;
					}
				}
				if (flag)
				{
					list.Add(j);
					list.Add(-1);
				}
			}
		}
		this.Szew = new int[list.Count];
		for (int l = 0; l != list.Count; l++)
		{
			this.Szew[l] = list[l];
		}
	}

	public int[] GetSzew()
	{
		return this.Szew;
	}

	public Mesh Mesh;

	public int[] Szew;
}
