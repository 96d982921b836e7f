/*
 * Splash scene: restores normal time scale, seeds starting PlayerPrefs on the first run, and loads
 * the Menu scene after three seconds.
 */
using UnityEngine;

public class intro : MonoBehaviour
{

    void Start()
    {
        Time.timeScale = 1;

        Invoke("yukle",3f);


        // An unset "intro" key reads as 0, so seeding happens once; the menu's deleteall clears it
        // and makes this run again.
        if (PlayerPrefs.GetInt("intro") == 0)
        {
            PlayerPrefs.SetInt("intro", 10);
            PlayerPrefs.SetInt("para", 100);
            PlayerPrefs.SetInt("attacklevel",1);
            PlayerPrefs.SetInt("defenselevel",1);
            PlayerPrefs.SetInt("level",1);
            
            Debug.Log("ilk giriş");
        }
    }

    void yukle()
    {
        Application.LoadLevel("Menu");
    }



    
}
