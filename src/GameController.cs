/*
 * Runs one level of play: on load it activates the level object picked by the menu's level index,
 * moves the player to that level's spawn point, applies the chosen soldier material and shows the
 * fly button if it was earned. EnemyKilled counts kills against the level's enemy list; a normal
 * level finishes at once, while a bomb level only lets Update start watching isObjectiveCompleted.
 * Finishing shows the completed panel after three seconds, records progress and cash in
 * PlayerPrefs and notifies AdsManager. Pause-menu buttons arrive as strings through
 * onButtonClicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
    int enemieskilled=0;

    public GameObject[] Levels;


    [SerializeField]
    private GameObject pausePanel;
    [SerializeField]
    private GameObject completedPanel;
    [SerializeField]
    private GameObject overPanel;
    [SerializeField]
    private GameObject objectivePanel;

    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject flyBUtton;

    [SerializeField]
    private Material[] playerMaterials;
    [SerializeField]
    private SkinnedMeshRenderer[] playerMeshes;

    [SerializeField]
    private Text ammoText;
    [SerializeField]
    private Text healthText;

    public GameObject upButton;

    public static bool isNext = false;
    public bool isObjectiveCompleted = false;

    /// <summary>
    /// Set in Awake, so the GameController that woke last is the one other scripts reach.
    /// </summary>
    public static GameController instance;

    bool canCheck = false;

    private void Awake() 
    {
        instance = this;
        // MainMenuScript.levelIndex is used one-based here: index 1 selects Levels[0].
        player.transform.position = Levels[MainMenuScript.levelIndex - 1].GetComponent<LevelController>().spawnPoint.position;
        Levels[MainMenuScript.levelIndex - 1].SetActive(true);
        for (int i = 0; i < playerMeshes.Length; i++)
        {
            // Every mesh gets the same material, picked by the menu's soldier index.
            playerMeshes[i].material = playerMaterials[MainMenuScript.soldierIndex];
        }

        isObjectiveCompleted = false;
        if (PlayerPrefs.GetInt("CanFlyAchieved") == 1)
        {
            flyBUtton.SetActive(true);

        }


    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // canCheck stays false until all of a bomb level's enemies are dead, so a finished
        // objective waits here until then; both flags are cleared so the coroutine starts once.
        if (canCheck )
        {
            if (isObjectiveCompleted)
            { 

                StartCoroutine(GameCompleted());
                isObjectiveCompleted = false;
                canCheck = false;

            }
        }

            
        healthText.text = player.GetComponent<FPSPlayer>().hitPoints.ToString("F0");
    
       
    }


    public void EnemyKilled()
    {
        enemieskilled++;
        // With 5 enemies in the level, the fifth call ends a normal level, while on a bomb level
        // it only enables the check in Update.
        if (enemieskilled >= Levels[MainMenuScript.levelIndex-1].GetComponent<LevelController>().enemies.Length && !Levels[MainMenuScript.levelIndex - 1].GetComponent<LevelController>().isBombLevel)
        {
            StartCoroutine(GameCompleted());
        }
        else if (enemieskilled >= Levels[MainMenuScript.levelIndex - 1].GetComponent<LevelController>().enemies.Length && Levels[MainMenuScript.levelIndex - 1].GetComponent<LevelController>().isBombLevel)
        {
            canCheck = true;
        }
    }

	IEnumerator GameCompleted()
	{
		// WaitForSeconds uses scaled time, so pausing with timeScale 0 also delays the panel.
		yield return new WaitForSeconds(3.0f);
        completedPanel.SetActive(true);
        UnlockNextLevel();
        GiveReward();
        AdsManager.Instance.OnGameComplete();
	}

	public IEnumerator GameOver()
	{
		yield return new WaitForSeconds(3.0f);
		overPanel.SetActive(true);
        AdsManager.Instance.OnGameFail();
    }

    private void UnlockNextLevel() {
        // Keeps the highest level reached: with 3 stored, finishing level 2 leaves it at 3.
        if (PlayerPrefs.GetInt("LevelsCompleted", 0) < MainMenuScript.levelIndex)
        {
            PlayerPrefs.SetInt("LevelsCompleted", MainMenuScript.levelIndex);
        }

    }


    void GiveReward()
    {
        // Adds 400 per completion, so 1200 becomes 1600.
        PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned", 0) + 400);
    }

    public void onButtonClicked(string val)
    {
        switch (val)
        {
            case "Continue":

                objectivePanel.SetActive(false);

                break;

            case "Pause":

                // With timeScale at 0, scaled-time movement and WaitForSeconds waits stop until
                // Resume, Restart or Home sets it back to 1.
                Time.timeScale = 0.0f;
                pausePanel.SetActive(true);
                AdsManager.Instance.OnGamePause();

                break;


            case "Resume":

                Time.timeScale = 1.0f;
                pausePanel.SetActive(false);
                break;

            case "Restart":

                // Restart this level, unpaused.
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;

            case "Home":

                Time.timeScale = 1.0f;
                SceneManager.LoadScene("MainMenu");
                break;

            case "Next":
                // A static field, so its value survives loading the MainMenu scene.
                isNext = true;
                SceneManager.LoadScene("MainMenu");
                break;


        }
    }
    
}
