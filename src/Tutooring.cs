using UnityEngine;

/// <summary>
/// Values of SaveGame.TutorialState. States 0..3 belong to the shaping tutorial (see Tutorial).
/// </summary>
public class Tutooring
{
	public const int showFingerMoveInGallery = 4;
}
