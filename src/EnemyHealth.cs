/*
 * Tracks an enemy's health, which Projectile lowers through hurt. Update detects death, may spawn
 * an item pickup, and then removes the enemy.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField] private float MaxHealth = 100;
    [SerializeField] private DropTable table;
    [SerializeField] private float exp = 10;
    public GameObject ItemPickup;
    private float currentHealth;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = MaxHealth;
        // The drop table is replaced here every time, so any serialized value is overwritten.
        table = new DropTableGeneric();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHealth <= 0)
        {
            if (table.rollTable() == true)
            {
                var item = Instantiate(ItemPickup, transform.position, Quaternion.identity);
                // SendMessage reaches ItemDrop's private setItem, which gives the new pickup its
                // item.
                item.SendMessage("setItem", table.rollItem());
            }
            Destroy(gameObject);
        }
    }

    public void hurt(float damage)
    {
        currentHealth -= damage;
    }

    public void heal(float health)
    {
        // Healing clamps at MaxHealth, so 90 plus 20 gives 100, not 110.
        if (currentHealth + health >= MaxHealth)
        {
            currentHealth = MaxHealth;
        }
        else
        {
            currentHealth += health;
        }
    }

    public float getCurrentHealth()
    {
        return currentHealth;
    }

    public float getMaxHealth()
    {
        return MaxHealth;
    }

}
