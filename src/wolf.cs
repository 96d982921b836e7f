using UnityEngine;

public class wolf : MonoBehaviour
{
    public float speed;
    public bool collisionDestroy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves speed units along local x every frame, so the travel rate depends on frame rate; a
        // negative speed sends it the other way.
        transform.Translate(speed,0f,0f);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            // When set, the attack is single use: it kills the enemy and destroys itself,
            // otherwise it stays and keeps hurting each enemy it touches.
            if(collisionDestroy)
            {
                // düşman ölür
                coll.gameObject.GetComponent<enemy_kontrol>().die();

                // mermi destroy olur
                Destroy(this.gameObject);           
            }
            else
            {
                // can gider
                coll.gameObject.GetComponent<enemy_kontrol>().enemyCandus(PlayerPrefs.GetInt("attacklevel"));
            }
             
        }
    }

    /// <summary>
    /// Repeats the collision handling so the attack works whether its collider is a trigger or
    /// solid.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            if(collisionDestroy)
            {
                // düşman ölür
                coll.gameObject.GetComponent<enemy_kontrol>().die();

                // mermi destroy olur
                Destroy(this.gameObject);   
            }
            else
            {
                // can gider
                coll.gameObject.GetComponent<enemy_kontrol>().enemyCandus(PlayerPrefs.GetInt("attacklevel"));
            }
            
        }
    }
}
