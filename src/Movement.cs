/*
 * Player movement: Update turns input into a velocity, FixedUpdate applies it with MovePosition,
 * and a speed item scales the velocity for a limited time.
 */
using UnityEngine;

public class Movement: MonoBehaviour
{
    [SerializeField] public float speed = 10;
    private Rigidbody2D rb;
    private Vector2 moveVelocity;
    public float speedMult = 1;
    public float speedMultDuration;

    void Start() 
    {
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Reached through SendMessage from PlayerHealth.use; a new pickup replaces both the power and
    /// the remaining time instead of adding to them.
    /// </summary>
    public void setSpeedMult(Item item) 
    {
        speedMultDuration = item.getDuration();
        speedMult = item.getPower();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonal speed equal to straight speed; with speed 10 and an active
        // 1.5 multiplier, the player moves 15 units per second.
        moveVelocity = moveInput.normalized * (speed * speedMult);
        if (speedMultDuration > 0)
        {
            speedMultDuration -= Time.deltaTime;
            if (speedMultDuration <= 0)
            {
                speedMult = 1;
            }
        }

    }

    void FixedUpdate()
    {
        rb.MovePosition(rb.position + moveVelocity * Time.fixedDeltaTime);
    }
}
