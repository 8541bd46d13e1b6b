using UnityEngine;

/// <summary>
/// Values of SaveGame.getCreateState; 0 means no pot in the making.
/// </summary>
public class CreateState
{
	public const int Create = 1;	// modeling
	public const int Edit = 2;		// painting
}
