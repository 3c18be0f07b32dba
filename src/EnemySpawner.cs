using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemy;
    public float spawnTime = 3.0f; // How fast will enemies come
    // Start is called before the first frame update
    void Start()
    {
        // First spawn comes after spawnTime seconds, then once every spawnTime seconds.
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }
 
    void Spawn () {
        // Checks active because InvokeRepeating keeps running on inactive objects.
        if(gameObject.active){
            Instantiate(enemy,transform.position, transform.rotation); // Use that instantiate enemy and position, rotation
        }
    }
}
