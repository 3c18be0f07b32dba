/*
 * Loads audio clips and runs background music and sound effects based on the active scene. Start
 * checks the scene name once. In "testScene" it loads effect clips into static fields, adds a
 * second AudioSource for effects, restores saved volumes and starts music. In "title" it plays
 * title music on the existing AudioSource. In testScene, Update then copies slider values to the
 * sources every frame, and the static PlaySound lets other code trigger effects by name once Start
 * has set audioSourceFX.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundManagerScript : MonoBehaviour
{
   //Fields

    //sounds
    private static AudioClip shortGunShotSound;
    /// <summary>
    /// Clips are static so the static PlaySound can reach them; they stay null until Start runs in
    /// testScene.
    /// </summary>
    private static AudioClip longGunShotSound;
    private static AudioClip emptyGunSound;
    private static AudioClip reloadGun;
    private static AudioClip pickupHealth;
    private static AudioClip titleBackGround;
    private static AudioClip backgroundMusic;

    public Button but;
    public Sprite OffSprite;
    public Sprite OnSprite;
    public Slider backVolume;
    public Slider effectVolume;
    private float vol = .5f;
    private float backVol = .5f;

    //sources
    public static AudioSource titleBackgroundMusic;
    /// <summary>
    /// Assigned only when Start runs in testScene; in the title scene only titleBackgroundMusic is
    /// set.
    /// </summary>
    public static AudioSource audioSourceFX;
    public static AudioSource playBackMusic;

    //scene manager
    private UnityEngine.SceneManagement.Scene activeScene;

    void Start()
    {
        activeScene = SceneManager.GetActiveScene();

        if (activeScene.name == "testScene")
        {
            shortGunShotSound = Resources.Load<AudioClip>("shortGunShotSound");
            longGunShotSound = Resources.Load<AudioClip>("longGunShotSound");
            emptyGunSound = Resources.Load<AudioClip>("emptyGunSound");
            reloadGun = Resources.Load<AudioClip>("reloadGunSound");
            pickupHealth = Resources.Load<AudioClip>("pickupHealthSound");
            // The game music uses the same "titleBackground" resource that the title scene plays.
            backgroundMusic = Resources.Load<AudioClip>("titleBackground");

            audioSourceFX = gameObject.AddComponent<AudioSource>();
            // Effects get their own AudioSource, so each slider sets its own volume.
            playBackMusic = GetComponent<AudioSource>();

            // sets volumes so they auto adjust when playing different scenes
            vol = PlayerPrefs.GetFloat("effectVolume", .5f);
            // When nothing has been saved yet, both volumes default to .5.
            backVol = PlayerPrefs.GetFloat("backVolume", .5f);
            // Restored values go to the sliders first, then are read back into the sources, so
            // slider and source agree from the first frame.
            backVolume.value = backVol;
            effectVolume.value = vol;
            audioSourceFX.volume = effectVolume.value;
            playBackMusic.volume = backVolume.value;
            playBackMusic.clip = backgroundMusic;
            playBackMusic.Play();
        }

        if (activeScene.name == "title")
        {
            titleBackGround = Resources.Load<AudioClip>("titleBackground");
            titleBackgroundMusic = GetComponent<AudioSource>();
            titleBackgroundMusic.clip = titleBackGround;
            titleBackgroundMusic.Play(0);
        }
    }

    void Update()
    {
        if (activeScene.name == "testScene")
        {
            volumeControl();
            backVolumeControl();
        }
    }

    public static void PlaySound (string sound)
   {
        // A name that matches no case plays nothing.
        switch (sound)
        {
            case "basicShot":
                audioSourceFX.PlayOneShot(shortGunShotSound);
                break;
            case "heavyShot":
                audioSourceFX.PlayOneShot(longGunShotSound);
                break;
            case "emptyGun":
                audioSourceFX.PlayOneShot(emptyGunSound);
                break;
            case "reloadGun":
                audioSourceFX.PlayOneShot(reloadGun);
                break;
            case "pickupHealth":
                audioSourceFX.PlayOneShot(pickupHealth);
                break;
        }
    }

    public void volumeControl()
    {
        audioSourceFX.volume = effectVolume.value;
        vol = effectVolume.value;
        // Called every frame from Update, so the saved value always follows the slider.
        PlayerPrefs.SetFloat("effectVolume", vol);
    }

    public void backVolumeControl()
    {
        playBackMusic.volume = backVolume.value;
        backVol = backVolume.value;
        PlayerPrefs.SetFloat("backVolume", backVol);
    }

    public void titleBackground()
    {
        // The button's sprite holds the on/off state: OnSprite pauses the music and shows
        // OffSprite, and any other sprite resumes it and shows OnSprite.
        if (but.image.sprite == OnSprite)
        {
            but.image.sprite = OffSprite;
            titleBackgroundMusic.Pause();
        }
        else
        {
            but.image.sprite = OnSprite;
            titleBackgroundMusic.UnPause();
        }
    }
}
