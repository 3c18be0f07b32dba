/*
 * Points the gun at the mouse every frame, fires on a held left click in LateUpdate, and refills
 * ammunition on the r key. One timer, firerateTimer, gates both firing and reloading: a shot
 * resets it to zero, a reload sets it below zero, and LateUpdate adds frame time to it. The ammo
 * text, its colour and the animator triggers follow from the ammo count and the timer, and expBar
 * changes the cap and fire rate through the setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class Aiming : MonoBehaviour {
    private Vector2 direction;
    private Transform playerHealth;
    public GameObject projectile;

    private Vector3 projectilePosition;

    [SerializeField] private float firerate;

    private float firerateTimer;

    [SerializeField] private int maxAmmo;

    [SerializeField] private int currentAmmo;

    private float reloadTimer;
    private bool reloading;

    [SerializeField] private Text ammoCounter;
    

    private Animator anim;

    void Start() {
        currentAmmo = maxAmmo;
        anim = gameObject.GetComponent<Animator>();
    }

    void Update() {
        Vector3 dif = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        direction = new Vector2(dif.x - gameObject.transform.position.x, dif.y - gameObject.transform.position.y);
        gameObject.transform.up = direction;

        // Reload is blocked while a shot or reload cooldown is running, and only allowed below
        // maxAmmo rounds.
        if (Input.GetKeyDown("r") && firerateTimer >= 0 && currentAmmo < maxAmmo) {
            // Starting below zero lengthens the lockout, because firing needs the timer above
            // firerate; with firerate 0.13 the next shot waits about 1.75 + 0.13 = 1.88 seconds.
            firerateTimer = -1.75f;
            SoundManagerScript.PlaySound("reloadGun");
            currentAmmo = maxAmmo;
            anim.SetTrigger("Active");
        }

        // The thresholds use integer division; with maxAmmo 35, below 17 rounds turns the text
        // yellow and below 8 turns it red, and the red check runs last so it wins.
        if (currentAmmo >= maxAmmo / 2 && firerateTimer > firerate)
        {
            ammoCounter.color = Color.white;
        }                         

        if (currentAmmo < (maxAmmo / 2))
        {
            ammoCounter.color = Color.yellow;
        }

        if (currentAmmo < (maxAmmo / 4))
        {
            ammoCounter.color = Color.red;
        }
    
    }

    private void LateUpdate()
    {   
        if (Input.GetMouseButton(0) && firerateTimer > firerate)
        {
            
            if (currentAmmo > 0)
            {
                Debug.Log(transform.position);
                Debug.Log(projectilePosition);
                // Child 0 marks the muzzle, and the bullet copies the gun's rotation so that it
                // flies along the aim.
                projectilePosition = gameObject.transform.GetChild(0).transform.position;

                var bullet = Instantiate(projectile, projectilePosition, Quaternion.identity);
               
                bullet.transform.eulerAngles = transform.eulerAngles;

                firerateTimer = 0;

                SoundManagerScript.PlaySound("basicShot");

                currentAmmo--;

                ammoCounter.text = currentAmmo.ToString();
            }
            else
            {
                SoundManagerScript.PlaySound("emptyGun");
                // An empty click also restarts the cooldown, so holding the button repeats the
                // empty sound at the fire rate.
                firerateTimer = 0;
                ammoCounter.text = "0";
            }
        }

        firerateTimer += Time.deltaTime;

        if (firerateTimer > firerate)
        {
            anim.SetTrigger("Idle");
            ammoCounter.text = currentAmmo.ToString();
        }

    }

    /// <summary>
    /// Only the cap changes here; currentAmmo keeps its value until the next reload fills it to the
    /// new cap.
    /// </summary>
    public void setMaxAmmo(int num)
    {
        maxAmmo = num;
    }

    public void setFireRate(float num)
    {
        firerate = num;
    }

}
