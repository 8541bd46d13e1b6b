/*
 * From the context menu, lays the Stripes out along local z, each DeltaZ thick and one DeltaZ
 * further down.
 */
using UnityEngine;

public class PositionStripes:MonoBehaviour
{
	public GameObject[] Stripes;
	
	public float StartZ=5f;
	public double DeltaZ=0.315f;
	
	[ContextMenu("UpdateStripes")]
	void UpdateStripes()
	{
		// Starting half a step below StartZ centres each stripe in its slot; with 5 and 0.315 the
		// centres are 4.8425, 4.5275 and so on.
		double dz=StartZ-DeltaZ/2.0;
		for(int i=0,j=Stripes.Length;i!=j;i++)
		{
			Vector3 pos=Vector3.zero;
			pos.x=0;
			pos.z=(float)dz;
			Stripes[i].transform.localPosition=pos;
			Stripes[i].transform.localScale=new Vector3(10f,-(float)DeltaZ,1);
			dz-=DeltaZ;
		}
	}
}
