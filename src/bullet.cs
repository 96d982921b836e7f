using UnityEngine;

public class bullet : MonoBehaviour
{
    public float speed;
    public Vector3 dir;

    void Start()
    {
        // hiçbir şeye çarpmayan mermi birkaç saniye sonra yok olur
        Destroy(this.gameObject, 3f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(dir.normalized * speed);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            // can gider
            coll.gameObject.GetComponent<enemy_kontrol>().enemyCandus(PlayerPrefs.GetInt("attacklevel"));

            // mermi destroy olur
            Destroy(this.gameObject);
        }
    }
}
