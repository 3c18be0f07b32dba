/*
 * Holds the player's health and shows it on a bar by scaling the bar's x axis to currentHealth /
 * MaxHealth. Enemy attacks call hurt, item pickups call use, and Update checks for death every
 * frame. killPlayer then disables movement and aiming and sets the flag that inGameMenu reads
 * through getKilled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField] private float MaxHealth = 100f;
    private float currentHealth;
    private Transform playerHealthBar;
    private bool killed;
    private float scaleNum;
    // Start is called before the first frame update
    void Start()
    {
        currentHealth = MaxHealth;
        // The bar is found by its place in the hierarchy (child 1, then its child 0, then that
        // object's child 2), so reordering those children breaks this lookup.
        playerHealthBar = gameObject.transform.GetChild(1).GetChild(0).GetChild(2);
        playerHealthBar.localScale = new Vector3(1, 1, 1);
        killed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHealth <= 0)
        {
            killPlayer();
        }
    }

    public void hurt(float damage)
    {
        if(currentHealth > 0) {
            // Health can drop below zero: 10 minus 20 leaves -10 and a scale of -0.1 until Update
            // calls killPlayer, which sets the scale to 0.
            currentHealth -= damage;
            scaleNum = currentHealth /MaxHealth;
            Debug.Log(scaleNum);
            playerHealthBar.localScale = new Vector3(scaleNum, 1, 1);
        }
    }

    public void use(Item item)
    {
        switch (item.type())
        {
            case "heal":
                heal(item.getPower());
                break;
            case "speed":
                // The speed item goes through SendMessage to Movement's setSpeedMult on the same
                // GameObject; unknown item types do nothing.
                SendMessage("setSpeedMult", item);
                break;
            default:
                break;
        }
    }
    private void heal(float health)
    {
        if (currentHealth + health > MaxHealth)
        {
            currentHealth = MaxHealth;
        }
        else
        {
            currentHealth += health;
        }
        scaleNum = currentHealth /MaxHealth;
        Debug.Log(scaleNum);
        playerHealthBar.localScale = new Vector3(scaleNum, 1, 1);
    }

    private void killPlayer(){
        gameObject.GetComponent<Movement>().enabled = false;
        gameObject.transform.GetChild(0).GetComponent<Aiming>().enabled = false;
        gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255, 0, 0);
        playerHealthBar.localScale = new Vector3(0, 1, 1);
        Debug.Log("YOU'RE DEAD");
        killed = true;
    }


    public bool getKilled()
    {
        return killed;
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
