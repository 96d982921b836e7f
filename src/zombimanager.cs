/*
 * Spawns random zombie prefabs at random spawn points, one every zombiCikmaaralik seconds: each
 * zombi_cikar call schedules the next through Invoke until cikanzombiSayisi reaches
 * etapbasinaZombiSayisi, so one call runs the whole stage.
 */
using UnityEngine;

public class zombimanager : MonoBehaviour
{
    public  GameObject[] zombi;
    public int etapbasinaZombiSayisi;
    public int etapsayisi;
    public float zombiCikmaaralik;
    private int cikanzombiSayisi;
    public Transform[] zombiPos;
    


    // Start is called before the first frame update
    void Start()
    {
       cikanzombiSayisi = 0; 
    }

    public void zombi_cikar()
    {
        if(cikanzombiSayisi < etapbasinaZombiSayisi)
        {
            cikanzombiSayisi++;
            Invoke("zombi_cikar",zombiCikmaaralik);
            

            int pos = Random.Range(0,zombiPos.Length);
            int zombicin = Random.Range(0,zombi.Length);

    
            GameObject zmb = Instantiate(zombi[zombicin],zombiPos[pos].position,Quaternion.identity);

            // A higher spawn-point index draws on top, so zombies from later points overlap those
            // from earlier ones.
            zmb.GetComponent<SpriteRenderer>().sortingOrder = pos;
            
        }
        
    }

   
}
