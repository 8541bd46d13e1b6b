/*
 * A component holding only a note text and its severity type.
 */
using UnityEngine;

public class IDT_Note : MonoBehaviour {

	public string _Text;
	public IDT_Enums.ENoteType _Type;
}
