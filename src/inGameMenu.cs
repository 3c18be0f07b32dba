/*
 * Shows either the death panel or the pause menu. Each frame it first checks for death, and if the
 * player has died it copies the kill count into the score once and shows the panel. Otherwise,
 * escape toggles the menu and Pause. After death the dead flag skips all checks, so escape does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class inGameMenu : MonoBehaviour
{
    
    public GameObject menuPanel;
    public GameObject died;
    public GameObject player;
    public Text scoring;
    private bool isShowing;
    private bool dead;
    private Text killCounter;
    
    private GameObject playerSprite;
  
    // Start is called before the first frame update
    void Start()
    {

        killCounter = GameObject.FindGameObjectWithTag("killcount").GetComponent<Text>();
        playerSprite = GameObject.FindGameObjectWithTag("playerSprite");

    }

    // Update is called once per frame
    void Update()
    {
        if (dead == false)
        {
            if (player.GetComponent<PlayerHealth>().getKilled() == true)
            {
                dead = !dead;
                scoring.text = killCounter.text;
                died.SetActive(dead);
            }
            else if (Input.GetKeyDown("escape"))
            {
                isShowing = !isShowing;
                menuPanel.SetActive(isShowing);
                Pause();
            }
        }
    }

    private void Pause(){
        if (isShowing == false)
        {
            Time.timeScale = 1;
            playerSprite.GetComponent<Aiming>().enabled = true;
        }
        else
        {
            // Disabling Aiming stops both its Update and its LateUpdate, so the gun neither turns
            // nor fires while time is frozen.
            Time.timeScale = 0;
            playerSprite.GetComponent<Aiming>().enabled = false;
        }
    }
}
