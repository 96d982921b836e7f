/*
 * Drives one enemy. Start derives its health from the stored "bolum" value, doubles it when yavas
 * is set, and fills the health slider to match. LateUpdate moves it along x while the static
 * gamemanager.oyunaktif flag is true and the enemy is alive. enemyCandus applies damage and calls
 * die once health reaches zero. Both die and colliderDie add one to gamemanager.olendusmansayisi,
 * which the game manager compares with its total to end the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemy_kontrol : MonoBehaviour
{
    public float speed;
    public float can;
    public Slider canSlider;
    bool canli;
    private Animator anim;
    public ParticleSystem[] hit;
    public GameObject dieEffect;
    public bool yavas;

    public AudioClip[] olumses;
    public GameObject olumsesprefab;


    void Start()
    {

        // For bolum 1 through 9 health is bolum squared, so 3 gives 9. Any other value takes bolum
        // times 10, so 10 gives 100 and an unset 0 gives 0.
        if (PlayerPrefs.GetInt("bolum") == 1 )
        {
            can = PlayerPrefs.GetInt("bolum");
        }else if (PlayerPrefs.GetInt("bolum") == 2)
        {
            can = PlayerPrefs.GetInt("bolum") * 2 ;
        }else if (PlayerPrefs.GetInt("bolum") == 3)
        {
            can = PlayerPrefs.GetInt("bolum") * 3 ;
        }else if (PlayerPrefs.GetInt("bolum") == 4)
        {
            can = PlayerPrefs.GetInt("bolum") * 4 ;
        }else if (PlayerPrefs.GetInt("bolum") == 5)
        {
            can = PlayerPrefs.GetInt("bolum") * 5 ;
        }
        else if (PlayerPrefs.GetInt("bolum") == 6)
        {
            can = PlayerPrefs.GetInt("bolum") * 6 ;
        }
        else if (PlayerPrefs.GetInt("bolum") == 7)
        {
            can = PlayerPrefs.GetInt("bolum") * 7 ;
        }
        else if (PlayerPrefs.GetInt("bolum") == 8)
        {
            can = PlayerPrefs.GetInt("bolum") * 8 ;
        }
        else if (PlayerPrefs.GetInt("bolum") == 9)
        {
            can = PlayerPrefs.GetInt("bolum") * 9 ;
        }
        else
        {
            can = PlayerPrefs.GetInt("bolum") * 10 ;
        }
        anim = GetComponent<Animator>();
        canli = true;

        // Doubling comes after the level-based value, so a yavas enemy on bolum 3 starts with 18.
        if (yavas)
        {
            can = can * 2f;
        }
        
        
        canSlider.maxValue = can;
        canSlider.value = can;
    }

    
    public void enemyCandus(float guc)
    {
        // Picks one hit particle system at random, so hit must hold at least one entry.
        int i = Random.Range(0, hit.Length);
        hit[i].Play();
        can -= guc;
        canSlider.value = can;

        // can may go below zero here; die then sets it back to zero.
        if (can <= 0 )
        {
            die();
        }
        
        
        
    }

    public void die()
    {
        // canli stops the same enemy from being counted or given a death sound twice when hits
        // arrive during the five-second destroy delay.
        if (canli == true)
        {
            this.canli = false;
            anim.SetBool("die", true);
            can = 0;
            canSlider.value = can;
            // With the collider off, the dying body no longer collides with the player during the
            // delay.
            GetComponent<BoxCollider2D>().enabled = false;
            gamemanager.olendusmansayisi++;

            int i = Random.Range(0, olumses.Length);
            GameObject inst = Instantiate(olumsesprefab, transform.position, Quaternion.identity);

            inst.GetComponent<AudioSource>().clip = olumses[i];
            inst.GetComponent<AudioSource>().Play();
            GetComponent<enemy_kontrol>().enabled = false;
            // The object stays five seconds so the death animation can play before removal.
            Destroy(this.gameObject, 5f);
            

        }
    }
    
    
    
    private void LateUpdate()
    {
        if (gamemanager.oyunaktif == true && canli == true)
        {
            
            transform.Translate(speed, 0, 0);
        }
    }

    /// <summary>
    /// Called by the game manager when this enemy touches the player. It removes the enemy at once
    /// with an effect instead of the death animation and sound, but still counts it as killed.
    /// </summary>
    public void colliderDie()
    {
        Instantiate(dieEffect, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
        gamemanager.olendusmansayisi++;

    }
    
}
