/*
 * Handles button clicks by loading a scene chosen by the name of the UI object just clicked; names
 * it does not know do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ChangeScene : MonoBehaviour
{
    GameObject playerSprite;
    
	public void ChangeGameScene() {
        string name = EventSystem.current.currentSelectedGameObject.name;
        playerSprite = GameObject.FindGameObjectWithTag("playerSprite");
        // Depending on the button click. We will change the scene
        if(name == "start")
        {
            SceneManager.LoadScene ("testScene");
        }
        else if(name == "Back")
        {
            SceneManager.LoadScene ("title");

        }
        else if(name == "Restart"){
            SceneManager.LoadScene ("testScene");
        }
        else if(name == "backToTitle")
        {
            // Leaving from the pause menu undoes inGameMenu's Pause, which had set timeScale to 0
            // and disabled Aiming; LoadScene does not end this method, so these lines still run.
            SceneManager.LoadScene ("title");
            Time.timeScale = 1;
            playerSprite.GetComponent<Aiming>().enabled = true;
        }
    }

    public void QuitGame() 
    {
        Application.Quit();
    }
}
