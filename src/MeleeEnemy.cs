/*
 * Chases the player until it is within attackDistance, then stands still and spawns its attack
 * prefab every fireRate seconds while in range.
 */
using UnityEngine;

public class MeleeEnemy : MonoBehaviour
{
    [SerializeField] private float speed = 3f;
    [SerializeField] private float attackDistance = 1f; // Distance from player to start attacking
    [SerializeField] private float fireRate = 2f;

	private float attackTimer;

    private bool withinRange;

    public GameObject projectile;
    private Transform player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("playerSprite").transform;
        // Starting the timer at fireRate delays the first attack by 2 seconds by default.
        attackTimer = fireRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(transform.position, player.position) > attackDistance)
        {
            withinRange = false;
            // Pursue player
            transform.position = Vector2.MoveTowards(transform.position,
            player.position, speed * Time.deltaTime);  
        }
        else if (Vector2.Distance(transform.position, player.position) <= attackDistance)
        {
            withinRange = true;
            // Assigning the position to itself leaves the enemy where it is.
            transform.position = transform.position;
        }

        // The timer keeps counting down while the player is out of range, so an enemy that has
        // waited long enough attacks on the first frame it gets close. After that it attacks every
        // 2 seconds by default.
        if (attackTimer <= 0 && withinRange == true)
        {
            Instantiate(projectile, transform.position, Quaternion.identity); 
            transform.up = transform.position - player.position;
            attackTimer = fireRate;
        }
        else
        {
            attackTimer -= Time.deltaTime;
        }
    }
}
