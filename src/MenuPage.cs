using UnityEngine;
/// <summary>
/// Per-page settings read by other menu code.
/// </summary>
public class MenuPage : MonoBehaviour 
{
	public MenuState IdentyfikatorMenu;
	public bool DzbanekCentrum;			// Ustaw na false jeśli montowanie ucha ma być inne niż w centrum.
	public bool PrzeniesInstant;
	public bool NieZapisujDzbanka;
}
