/*
 * Chooses the next scene from PlayerPrefs flags: printer mode is cleared and leads to
 * PotteryShopMobile, and gallery mode leads to Galeria; otherwise the item is saved and handed to
 * Galeria through PlayerPrefs under id getSaveID - 1.
 */
using UnityEngine;

public class PhotoShoot : MonoBehaviour {

    private void onWlotEnd()
    {
        if (PlayerPrefs.GetInt("Printer Mode", 0) == 1)
        {
            PlayerPrefs.SetInt("Printer Mode", 0);
            Application.LoadLevel("PotteryShopMobile");
        }
        else if (PlayerPrefs.GetInt("Gallery Mode", 0) == 1)
        {
            Application.LoadLevel("Galeria");
        }
        else
        {
            SaveGame.instance.SaveDzbanek();
            int id = (SaveGame.getSaveID() - 1);

            PlayerPrefs.SetString("Gallery Dzban", PlayerPrefs.GetString("Dzban" + id.ToString()));
            PlayerPrefs.SetInt("Gallery Dzban ID", id);
            PlayerPrefs.SetInt("Gallery Mode", 0);

            Application.LoadLevel("Galeria");
        }
    }

}
