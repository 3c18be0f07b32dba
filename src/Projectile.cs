/*
 * A player bullet: Start pushes it along the up axis that Aiming copied from the gun, makes it
 * ignore the player's collider, and removes it after 2 seconds. When it hits an enemy it applies
 * damage and disappears; if the enemy's health is then zero or less, it counts a kill and grants
 * experience.
 */
using UnityEngine;
using UnityEngine.UI;

public class Projectile : MonoBehaviour
{
    [SerializeField] private float exp = 10f;
    [SerializeField] private float damage = 20f;
    [SerializeField] private float speed = 100f;
    private GameObject playerSprite;
    private Rigidbody2D rb;
    private Vector2 moveVelocity;

    private Text killCounter;

    private int killCount;

    private GameObject xpBar;
    // Start is called before the first frame update
    void Start()
    {
        killCounter = GameObject.FindGameObjectWithTag("killcount").GetComponent<Text>();
        playerSprite = GameObject.FindGameObjectWithTag("playerSprite");
        Physics2D.IgnoreCollision(playerSprite.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        
        xpBar = GameObject.FindGameObjectWithTag("XpBar");
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.up * speed, ForceMode2D.Impulse);
        Destroy(gameObject, 2);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "enemyBullet" || collision.gameObject.tag == "playerBullet"){
            Physics2D.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider2D>());
        }
        if (collision.gameObject.tag == "Enemy"){
            collision.gameObject.GetComponent<EnemyHealth>().hurt(damage);
            Destroy(gameObject);

            // EnemyHealth destroys the enemy only in its own Update, so health can be read right
            // after hurt; with 100 health and 20 damage, the fifth hit counts the kill.
            if(collision.gameObject.GetComponent<EnemyHealth>().getCurrentHealth() <= 0){
                // The kill count lives only in the UI text, so it is parsed, raised and written
                // back; the field is scratch space for each bullet.
                killCount = int.Parse(killCounter.text);
                killCount ++;
                killCounter.text = killCount.ToString();

                xpBar.GetComponent<expBar>().getExp(exp);
            }
        }
    }
}
