/*
 * Wycen loads the saved dzban1 and dzban2 records and computes h, their absolute height
 * difference, and d, the summed absolute difference of each Skale vector's length.
 */
using UnityEngine;

public class Wyceniacz:MonoBehaviour
{

	void Start()
	{
	}
	public void Wycen()
	{
		var d1=(DzbanekSave)SaveGame.GetObject("dzban1",typeof(DzbanekSave));
		var d2=(DzbanekSave)SaveGame.GetObject("dzban2",typeof(DzbanekSave));
		var h=0.0f;
		var d=0.0f;
		h=Mathf.Abs(d1.height-d2.height);
		for(int i=0;i!=d1.Skale.Length;i++)
		{
			d+=Mathf.Abs(d1.Skale[i].magnitude-d2.Skale[i].magnitude);
		}
	}




}
