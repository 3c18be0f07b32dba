/*
 * A melee strike: it is spawned at the attacker, turned toward the player, pushed by one impulse,
 * and removed after 0.02 seconds unless it hits something first.
 */
using UnityEngine;

public class EnemyMelee : MonoBehaviour
{
    [SerializeField] private float damage = 20f;
    [SerializeField] private float speed;
    private GameObject player;
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("playerSprite");
        rb = gameObject.GetComponent<Rigidbody2D>();
        transform.up = player.transform.position - transform.position;
        rb.AddForce(transform.up * speed, ForceMode2D.Impulse);
        Destroy(gameObject, 0.02f);
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy"){
            // Ignoring an enemy's collider stops later contacts with it, so the strike can pass
            // the enemy it left from.
            Physics2D.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider2D>());
        }
        // Only the player's collider counts; the player's PlayerHealth takes the damage and the
        // strike disappears at once.
        if (collision.collider == player.GetComponent<Collider2D>()){
            collision.gameObject.GetComponent<PlayerHealth>().hurt(damage);
            Destroy(gameObject);
        }
        
    }
}
