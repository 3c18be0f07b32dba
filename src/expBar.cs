/*
 * Drives the experience bar and the level. getExp adds experience and scales the bar to currentExp
 * / MaxExp, and Update levels up once the bar is full. levelUp shows a banner for 0.7 seconds,
 * enables more enemy spawners and strengthens Aiming. Level 3 is the cap, after which the bar
 * stays full and new experience is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class expBar : MonoBehaviour
{
    [SerializeField] private float MaxExp = 100f;
    private float currentExp;
    private Transform XpBar;
    [SerializeField] private GameObject levelUpSprite;
    private int levelCount = 1;
    [SerializeField] private Aiming aiming;
    [SerializeField] private GameObject spawn1;
    [SerializeField] private GameObject spawn2;
    [SerializeField] private GameObject spawn3;
    [SerializeField] private GameObject spawn4;
    [SerializeField] private GameObject spawn5;
    private float scaleNum;
    private float timer;
    private Text levelCounter;
    void Start()
    {
        currentExp = 0;
        XpBar = gameObject.GetComponent<Transform>();
        XpBar.localScale = new Vector3(0.01f, 1, 1);
        levelCounter = GameObject.FindGameObjectWithTag("levelCount").GetComponent<Text>();
        // Only spawners 1 and 2 run at level 1; levelUp switches on the others.
        spawn3.SetActive(false);
        spawn4.SetActive(false);
        spawn5.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        timer -= Time.deltaTime;

        if (timer < 0)
        {
            levelUpSprite.SetActive(false);
        }
        if (currentExp >= MaxExp && levelCount != 3)
        {
            // Extra experience is dropped, so at 110 of 100 the bar restarts from 0; with 10
            // experience per kill, each level takes 10 kills.
            currentExp = 0;
            XpBar.localScale = new Vector3(0, 1, 1);
            levelUp();
        }
        if (levelCount == 3)
        {
            XpBar.localScale = new Vector3(1, 1, 1);
        }
    }

    public void levelUp(){

        timer = 0.7f;

        levelUpSprite.SetActive(true);
        // Below level 2 the level is read back from the UI text, so that text must hold a number;
        // going to level 3 writes "3" directly and turns it red.
        if(levelCount < 2) {
            levelCount = int.Parse(levelCounter.text);
            levelCount ++;
            levelCounter.text = levelCount.ToString();
            
        }else{
            levelCount ++;
            levelCounter.text = "3";
            levelCounter.color = Color.red;
            
        }

        if (levelCount == 2){
            spawn3.SetActive(true);
            
            // Level 2 gives 35 rounds and a 0.13 second fire rate, and level 3 gives 50 rounds and
            // 0.08.
            aiming.setMaxAmmo(35);
            aiming.setFireRate(.13f);
        }
        else if (levelCount == 3){
            spawn4.SetActive(true);
            spawn5.SetActive(true);
            aiming.setMaxAmmo(50);
            aiming.setFireRate(.08f);
        }
        
    }

    public void getExp(float exp){
        if(levelCount != 3){
                Debug.Log("IN THE getExp FUNCTION");
            if (currentExp >= 0){
                currentExp += exp;
                scaleNum = currentExp /MaxExp;
                Debug.Log(scaleNum);
                       
                XpBar.localScale = new Vector3(scaleNum, 1, 1);
            }

        }

    }

}
