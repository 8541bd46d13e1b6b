/*
 * Each frame, draws the x-y outline of the renderer's world bounding box as four red debug lines
 * at the box's center z. The lines are visible in the Scene view.
 */
using UnityEngine;

public class DrawBounds : MonoBehaviour
{
	void Update ()
	{
		Bounds bb = renderer.bounds;
		Vector3 a = new Vector3(bb.center.x -bb.size.x/2,bb.center.y +bb.size.y/2 ,bb.center.z );
		Vector3 b = new Vector3(bb.center.x +bb.size.x/2,bb.center.y +bb.size.y/2 ,bb.center.z );
		Vector3 c = new Vector3(bb.center.x -bb.size.x/2,bb.center.y -bb.size.y/2 ,bb.center.z );
		Vector3 d = new Vector3(bb.center.x +bb.size.x/2,bb.center.y -bb.size.y/2 ,bb.center.z );

		Debug.DrawLine(a, b,Color.red);
		Debug.DrawLine(a, c,Color.red);
		Debug.DrawLine(c, d,Color.red);
		Debug.DrawLine(d, b,Color.red);
	}
}
