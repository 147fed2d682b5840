/*
 * Drives the gameplay result panels. The win and lose coroutines show their panel after two
 * seconds, and separate coroutines hide it again after six seconds while setting Time.timeScale
 * back to 1. Restart does the same at once. GameCompletedFunctionCustom counts a played match and
 * shows the results, and Continue returns to the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuHandler : MonoBehaviour
{
    public GameObject pausePanel;
    public GameObject WinPanel;
    public GameObject LoosePanel;
    public GameObject ResultPanel;
    public Text TotalRounds;
    public Text roundsWonText;
    public Text TotalCash;
    public GameObject netwokmanager;
    public Transform spawn;
    public static MenuHandler instance;
    int PlayersScore,playersDead;
    string pName;
    public static bool mCompleted;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // The flag is static, so it is reset here on each scene start to keep a completed state
        // from carrying over from an earlier match.
        mCompleted = false;
    }



    public void Restart()
    {
        Time.timeScale = 1;
        WinPanel.SetActive(false);
        LoosePanel.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator LooseFunction()
    {
        yield return new WaitForSeconds(2f);
        LoosePanel.SetActive(true);
    }
    public IEnumerator WinFunction()
    {
        yield return new WaitForSeconds(2f);
        WinPanel.SetActive(true);   
        
    }
    public void ResultFunction()
    {
        ResultPanel.SetActive(true);
    }
    public IEnumerator DisabLoose()
    {
        // WaitForSeconds counts scaled time, so the six seconds pass only while Time.timeScale is
        // above zero.
        yield return new WaitForSeconds(6f);
        Time.timeScale = 1;
        LoosePanel.SetActive(false);
    }

    public IEnumerator DisableWin()
    {
        yield return new WaitForSeconds(6f);
        Time.timeScale = 1;
        WinPanel.SetActive(false);
    }

    public void GameCompletedFunctionCustom()
    {
        // MatchesPlayed starts at 0 when absent, so the first completed match stores 1.
        PlayerPrefs.SetInt("MatchesPlayed", PlayerPrefs.GetInt("MatchesPlayed", 0) + 1);
        ResultPanel.SetActive(true);
        mCompleted = true;
    }
    public void Continue()
    {
        SceneManager.LoadScene("MainMenu");
    }


}
