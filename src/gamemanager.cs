/*
 * Runs one level. Start reads the player's health from defenselevel, resets the static kill
 * counter and active flag, and chains Invoke calls that show "READY..." and "FIRE..." before
 * asking zombimng to spawn enemies. Update ends the level as a win once olendusmansayisi reaches
 * toplamdusmansayisi, while enemy collisions lower playercan and can end it as a loss. Both
 * outcomes add money to the "para" key and open the final panel two seconds later. Each ability
 * (wolf, thunder, mermiyagmuru) spawns objects and starts a one-second countdown that swaps its
 * active and passive images until it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class gamemanager : MonoBehaviour
{
    private Vector3 pos;

    private Animator soldierAnim;

    public GameObject fire1;
    public GameObject fire2;
    public GameObject bullet;
    public GameObject kol1;
    public GameObject wolf;
    public GameObject mermiyagmuru;
    public GameObject thunder;


    public GameObject wolfaktif;
    public GameObject wolfpasif;
    public GameObject thunderaktif;
    public GameObject thunderpasif;
    public GameObject mermiaktif;
    public GameObject mermipasif;
    public GameObject final;
    public GameObject finaluyari;

    /// <summary>
    /// Countdown lengths in seconds that each ability waits before it can be used again.
    /// </summary>
    public int wolfgerisayim;
    public int thundergerisayim;
    public int mermigersayim;

    /// <summary>
    /// Seconds left per ability; zero means the ability is ready.
    /// </summary>
    int wolfdeger;
    int thunderdeger;
    int mermideger;

    public Text wolftext;
    public Text thundertext;
    public Text mermitext;
    public Text starttext;
    public Text finalbasliktext;
    public Text kazanilanparatext;


    public Transform bulletpos;

    public AudioClip shoot1;
    public AudioClip shoot2;
    AudioSource ses;


    /// <summary>
    /// Static so enemies can increment it without a reference; Start resets it because static
    /// values outlive a scene reload.
    /// </summary>
    public static int olendusmansayisi;
    public int toplamdusmansayisi;
    
    
    /// <summary>
    /// Static flag read by every enemy to stop moving once the level has ended.
    /// </summary>
    public static bool oyunaktif;

    public int playercan;

    public GameObject[] bloodSplatter;

    public zombimanager zombimng;
    
    public Transform wolfpos1;
    public Transform wolfpos2;
    public Transform wolfpos3;

    public Transform mermiyagmurupos;

    public Slider canslider;

    void Start()
    {
        AdmobMIRETRA_Interstitial._isAdLoaded();
        
        finaluyari.SetActive(false);
        final.SetActive(false);
        // Defense level 1 gives 10 health, level 3 gives 30.
        playercan = PlayerPrefs.GetInt("defenselevel") * 10;
        
        starttext.text = string.Empty;
        
        wolfdeger = 0;
        thunderdeger = 0;
        mermideger = 0;
        
        oyunaktif = true;
        olendusmansayisi = 0;

        ses =  GetComponent<AudioSource>();
        soldierAnim = GetComponent<Animator>();
        
        fire1.SetActive(false);
        fire2.SetActive(false);

        // textbir fires after 2 s, textiki 2 s later, then zombicikar and textUc 2 s after that,
        // so enemies start spawning about 6 s after Start.
        Invoke("textbir",2f);
        
        

        // With all counters at zero, these calls only show the ability buttons as ready.
        wolfGerisayimKontrol();
        thundergerisayimKontrol();
        mermigerisayimKontrol();

        canslider.maxValue = playercan;
        canslider.value = playercan;

    }

    void textbir()
    {
        starttext.text = "READY...";
        Invoke("textiki",2f);
    }

    void textiki()
    {
        starttext.text = "FIRE...";
        Invoke("zombicikar",2f);
        Invoke("textUc",2f);
    }

    void textUc()
    {
        starttext.text = string.Empty;
    }

    /// <summary>
    /// Each call decrements the count and schedules itself one second later. With mermigersayim 3
    /// the text shows 2, 1, 0, then the next call clears it and restores the active image.
    /// </summary>
    void mermigerisayimKontrol()
    {
        if (mermideger > 0)
        {
            mermiaktif.SetActive(false);
            mermipasif.SetActive(true);

            mermideger--;
            Invoke("mermigerisayimKontrol", 1f);


            mermitext.text = "" + mermideger;
        }
        else
        {
            mermitext.text = string.Empty;
            
            mermiaktif.SetActive(true);
            mermipasif.SetActive(false);
        }
        
    }
    /// <summary>
    /// Same countdown pattern as the bullet ability, driven by thunderdeger.
    /// </summary>
    void thundergerisayimKontrol()
    {
        if (thunderdeger > 0)
        {
            thunderaktif.SetActive(false);
            thunderpasif.SetActive(true);

            thunderdeger--;
            Invoke("thundergerisayimKontrol", 1f);


            thundertext.text = "" + thunderdeger;
        }
        else
        {
            thundertext.text = string.Empty;
            
            thunderaktif.SetActive(true);
            thunderpasif.SetActive(false);
        }
        
    }
    /// <summary>
    /// Same countdown pattern, driven by wolfdeger.
    /// </summary>
    void wolfGerisayimKontrol()
    {
        if (wolfdeger > 0)
        {
            wolfaktif.SetActive(false);
            wolfpasif.SetActive(true);

            wolfdeger--;
            Invoke("wolfGerisayimKontrol", 1f);


            wolftext.text = "" + wolfdeger;
        }
        else
        {
            wolftext.text = string.Empty;
            
            wolfaktif.SetActive(true);
            wolfpasif.SetActive(false);
        }
        
    }

    void zombicikar()
    {
        zombimng.zombi_cikar();
    }

      void Update()
    {

        // Checked every frame; the oyunaktif guard in playerWin keeps the reward from being paid
        // more than once. A toplamdusmansayisi of zero or less ends the level on the first frame.
        if (olendusmansayisi >= toplamdusmansayisi )
        {
            Debug.Log("bolum tamamlandı");
            playerWin();
        }


        // The attack animation stays on while the left mouse button is held and turns off on
        // release.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            soldierAnim.SetBool("attack", true);
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            soldierAnim.SetBool("attack", false);
        }
    }

    /// <summary>
    /// Shows the muzzle flash for 0.05 s and fires a bullet whose direction is the screen-space
    /// vector from this object to the mouse pointer. fire2ac works the same way with the second
    /// flash and sound.
    /// </summary>
    public void fire1ac()
    {
        fire1.SetActive(true);
        Invoke("fire1kapat", 0.05f);
        
        GameObject inst = Instantiate(this.bullet, bulletpos.position, Quaternion.identity);
        pos = Camera.main.WorldToScreenPoint(this.transform.position);
        inst.GetComponent<bullet>().dir = Input.mousePosition - pos;
        ses.PlayOneShot(shoot1);
    }

    public void fire2ac()
    {
        fire2.SetActive(true);
        Invoke("fire2kapat", 0.05f);

        GameObject inst = Instantiate(this.bullet, bulletpos.position, Quaternion.identity);
        pos = Camera.main.WorldToScreenPoint(this.transform.position);
        inst.GetComponent<bullet>().dir = Input.mousePosition - pos;
        ses.PlayOneShot(shoot2);

    }

    void fire1kapat()
    {
        fire1.SetActive(false);
    }

    void fire2kapat()
    {
        fire2.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            
            // Each touch removes health equal to the current bolum, so on bolum 4 a player with 30
            // health survives seven touches and dies on the eighth.
            playercan -= PlayerPrefs.GetInt("bolum");
            if (playercan <= 0)
            {
                playercan = 0;
                playerDie();
            }

            // The enemy still counts as killed after a loss, but playerWin then does nothing
            // because playerDie has already cleared oyunaktif.
            coll.gameObject.GetComponent<enemy_kontrol>().colliderDie();

            // bloodSplatter must be non-empty; the chosen prefab is created at its own stored
            // position.
            int i = Random.Range(0, bloodSplatter.Length);
            Instantiate(bloodSplatter[i]);
            canslider.value = playercan;
        }
    }

    void playerDie()
    {
        if (oyunaktif == true)
        {
            oyunaktif = false;
            Debug.Log("player kaybetti");
            finalbasliktext.text = "mission failed";
            // A loss pays bolum times 100, a win bolum times 1000; on bolum 3 that is 300 or 3000.
            // Only the loss path shows finaluyari.
            int kazanilanpara = PlayerPrefs.GetInt("bolum") * 100;
            PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + kazanilanpara);

            finaluyari.SetActive(true);

            kazanilanparatext.text = "$" + kazanilanpara;

            Invoke("finalCik",2f);

            
        }
    }

    public void finalCik()
    {
        final.SetActive(true);
        AdmobMIRETRA_Interstitial._showInterstitial();
    }

    public void playerWin()
    {
        if (oyunaktif == true)
        {
            oyunaktif = false;
            Debug.Log("player kazandi");
            finalbasliktext.text = "mission completed";
            
            int kazanilanpara = PlayerPrefs.GetInt("bolum") * 1000;
            PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + kazanilanpara);
            
            
            
            kazanilanparatext.text = "$" + kazanilanpara;
            
            // Unlocks the next level only when the player beats the highest unlocked one;
            // replaying an earlier level leaves "level" unchanged.
            if (PlayerPrefs.GetInt("bolum") >= PlayerPrefs.GetInt("level"))
            {
                PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level") + 1);
            }
            
            
             Invoke("finalCik",2f);

            
            
        }
        
        
        
    }


    /// <summary>
    /// Restarts the wolf countdown, then spawns three wolves 0.7 s apart at the three positions
    /// through wolfCikar2 and wolfCikar3.
    /// </summary>
    public void wolfCikar()
    {
        wolfdeger = wolfgerisayim;
        wolfGerisayimKontrol();
        Instantiate(this.wolf, wolfpos1.position, Quaternion.identity);
        Invoke("wolfCikar2", 0.7f);
    }

    void wolfCikar2()
    {
        Instantiate(this.wolf, wolfpos2.position, Quaternion.identity);
        Invoke("wolfCikar3", 0.7f);

    }

    void wolfCikar3()
    {
        Instantiate(this.wolf, wolfpos3.position, Quaternion.identity);
    }

    public void mermiyagmurucikar()
    {
        mermideger = mermigersayim;
        mermigerisayimKontrol();
        Instantiate(this.mermiyagmuru,mermiyagmurupos.position, Quaternion.identity);
    }

    public void thundercikar()
    {
        thunderdeger = thundergerisayim;
        thundergerisayimKontrol();
        // The thunder prefab is created at its own stored position rather than at a marker.
        Instantiate(thunder);
    }

    public void menubuton()
    {
        Application.LoadLevel("Menu");
    }
    
    
}
