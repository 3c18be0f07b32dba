using UnityEngine;

public class obstacles : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Walls remove any bullet that touches them, from either side.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "playerBullet" || collision.gameObject.tag == "enemyBullet"){
            Destroy(collision.gameObject);
        }
    }

}
