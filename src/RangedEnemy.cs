/*
 * Keeps the player at a middle distance: the enemy approaches beyond shootingDistance, holds
 * between the two distances, and backs away inside fallBackDistance. It fires whenever its timer
 * has run out and the player is within range.
 */
using UnityEngine;

public class RangedEnemy : MonoBehaviour
{
    [SerializeField] private float speed = 1.8f;
    [SerializeField] private float shootingDistance = 5;
    [SerializeField] private float fallBackDistance = 3;
    [SerializeField] private float fireRate = 1.6f;
    [SerializeField] private float range = 5;
    

	private float attackTimer;

    public GameObject projectile;
    private Transform player;
    
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("playerSprite").transform;
        attackTimer = fireRate;
    }

    // Update is called once per frame
    void Update()
    {
        // At exactly 5 or exactly 3 units, none of the three branches matches, so the enemy does
        // not move that frame.
        if (Vector2.Distance(transform.position, player.position) > shootingDistance)
        {
            
            // Pursue player
            transform.position = Vector2.MoveTowards(transform.position,
            player.position, speed * Time.deltaTime);
        } 
        else if (Vector2.Distance(transform.position, player.position) < shootingDistance && Vector2.Distance(transform.position, player.position) > fallBackDistance)
        {
                transform.position = transform.position;
               
        } 
        else if (Vector2.Distance(transform.position, player.position) < fallBackDistance)
        {
            // A negative step makes MoveTowards move away from the target; with the defaults the
            // enemy retreats at 1.8 units per second when closer than 3.
            transform.position = Vector2.MoveTowards(transform.position,
            player.position, -speed * Time.deltaTime);  
        }

        // With range 5 it fires in both the hold and the retreat bands, at most once every 1.6
        // seconds.
        if (attackTimer <= 0 && Vector2.Distance(transform.position, player.position) < range)
        {
            Instantiate(projectile, transform.position, Quaternion.identity);
            transform.up = transform.position - player.position;
            attackTimer = fireRate;
        }
        else{
            attackTimer -= Time.deltaTime;
        }
    }
}
