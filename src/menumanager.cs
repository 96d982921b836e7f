/*
 * Main menu. It shows money and upgrade prices from PlayerPrefs, enables level buttons up to the
 * unlocked "level", and stores the chosen level in "bolum" before loading the Level scene. Attack
 * and defense upgrades cost the current level times 1000 and raise it by one, and a finished
 * rewarded video adds 1000 money.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class menumanager : MonoBehaviour
{
    public Text paratext;
    public Text atakupgradeText;
    public Text defansupgradeText;
    public Text atakleveltext;
    public Text defansleveltext;
    public Text videparatext1;
    public Text videoparatext2;
    public GameObject parayok;
    public GameObject loading;
    
    public Sprite aktif;
    public Sprite pasif;
    public GameObject[] leveller;
    
    void Start()
    {
        loading.SetActive(false);
        parayok.SetActive(false);
        
        textkontrol();
        levelKontrol();
        
    }

    public void levelKontrol()
    {
        // The loop starts at 1, so leveller[0] is never changed, and each button's label equals
        // its index; with level 3, buttons 1 to 3 are enabled.
        for (int i = 1; i < leveller.Length; i++)
        {
            if (i <= PlayerPrefs.GetInt("level"))
            {
               
                leveller[i].GetComponent<Image>().sprite = aktif;
                leveller[i].GetComponent<Button>().enabled = true;
                leveller[i].GetComponentInChildren<Text>().text = "" + i;
                
            }
            else
            {
                leveller[i].GetComponent<Image>().sprite = pasif;
                leveller[i].GetComponent<Button>().enabled = false;
                leveller[i].GetComponentInChildren<Text>().text = "";
            }
            
            
        }
    }

    /// <summary>
    /// The level scene reads "bolum" for enemy health, contact damage and rewards.
    /// </summary>
    public void LevelYukleButon(int bolum)
    {
        PlayerPrefs.SetInt("bolum", bolum);
        loading.SetActive(true);
        Application.LoadLevel("Level");

    }

    public void textkontrol()
    {
        paratext.text = "$" + PlayerPrefs.GetInt("para");
        atakupgradeText.text = "$" + PlayerPrefs.GetInt("attacklevel") * 1000;
        
        defansupgradeText.text = "$" + PlayerPrefs.GetInt("defenselevel") * 1000;
        
        atakleveltext.text = "Lv." + PlayerPrefs.GetInt("attacklevel");
        
        defansleveltext.text = "Lv." + PlayerPrefs.GetInt("defenselevel");
        
        
        
        
        
        videparatext1.text = "+$1000";
        videoparatext2.text = "+$1000";

    }

    public void atakyukselt()
    {
        // At attacklevel 2 the price is 2000; with 2500 money the player keeps 500, reaches level
        // 3, and the next price is 3000.
        int fiyat = PlayerPrefs.GetInt("attacklevel") * 1000;

        if (PlayerPrefs.GetInt("para") >= fiyat)
        {
            PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") - fiyat);

            PlayerPrefs.SetInt("attacklevel", PlayerPrefs.GetInt("attacklevel") + 1);
            
            
            textkontrol();
        }
        else
        {
            // Only shows the parayok panel; nothing in this class hides it again.
            parayok.SetActive(true);
        }
    }
    
    /// <summary>
    /// Same rule as the attack upgrade, applied to defenselevel, which sets the player's health in
    /// the level.
    /// </summary>
    public void defansyukselt()
    {
        int fiyat = PlayerPrefs.GetInt("defenselevel") * 1000;

        if (PlayerPrefs.GetInt("para") >= fiyat)
        {
            PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") - fiyat);

            PlayerPrefs.SetInt("defenselevel", PlayerPrefs.GetInt("defenselevel") + 1);
            
            
            textkontrol();
        }
        else
        {
            parayok.SetActive(true);
        }
    }




    /// <summary>
    /// With every key cleared, the intro scene finds "intro" at 0 and seeds the starting values
    /// again.
    /// </summary>
    public void deleteall()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("intro");
        
        
     
    }

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// Only a Finished result grants the 1000 money and refreshes the texts; Skipped and Failed
    /// just log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            PlayerPrefs.SetInt("para",PlayerPrefs.GetInt("para") + 1000);
            textkontrol();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
