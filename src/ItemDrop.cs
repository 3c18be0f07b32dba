/*
 * A pickup lying in the world that holds one Item. EnemyHealth spawns it and hands over the item
 * through setItem, and touching the player applies that item through PlayerHealth.use.
 */
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    private GameObject player;
    private Rigidbody2D rb;
    private Item thisItem;
    
    /// <summary>
    /// This is called by name through SendMessage, which also finds private methods, right after
    /// Instantiate. It sets the sprite and removes the pickup after the item's disappear time,
    /// which is 10 seconds by default for both shown items.
    /// </summary>
    private void setItem(Item item)
    {
        thisItem = item;
        this.GetComponent<SpriteRenderer>().sprite = item.getSprite();
        player = GameObject.FindGameObjectWithTag("playerSprite");
        rb = gameObject.GetComponent<Rigidbody2D>();
        Destroy(gameObject, thisItem.getDissappearTime());
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Collision enter");
        if (collision.gameObject.tag == "Enemy")
        {
            Physics2D.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider2D>());
        }
        if (collision.collider == player.GetComponent<Collider2D>())
        {
            Debug.Log("Collide with item pickup");
            collision.gameObject.GetComponent<PlayerHealth>().use(thisItem);
            Destroy(gameObject);
            // The same sound plays for every item type.
            SoundManagerScript.PlaySound("pickupHealth");
        }

    }

}
