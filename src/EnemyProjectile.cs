/*
 * An enemy shot aimed at where the player stands when it starts. It lives at most 2 seconds, stops
 * colliding with enemies and player bullets after first contact, and damages the player once on a
 * hit.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    [SerializeField] private float damage = 20f;
    [SerializeField] private float speed = 100f;
    private GameObject player;
    private Rigidbody2D rb;
    private Vector2 moveVelocity;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("playerSprite");
        rb = gameObject.GetComponent<Rigidbody2D>();
        // The direction is fixed at spawn, so the shot does not follow the player afterwards.
        transform.up = player.transform.position - transform.position;
        rb.AddForce(transform.up * speed, ForceMode2D.Impulse);
        Destroy(gameObject, 2);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy"){
            Physics2D.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider2D>());
        }

        if (collision.gameObject.tag == "playerBullet"){
            Physics2D.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider2D>());
        }
        
        // The comparison uses the player found in Start, so an object tagged playerSprite must
        // exist when the shot spawns.
        if (collision.collider == player.GetComponent<Collider2D>()){
            collision.gameObject.GetComponent<PlayerHealth>().hurt(damage);
            Destroy(gameObject);
        }
    }
}
