/*
 * Runs the main menu. Button handlers switch panels on and off, and Update redraws the nickname,
 * cash and matches-won text from PlayerPrefs every frame. Awake unlocks level buttons up to the
 * saved completed count, grants 300 starting cash once, and reopens level selection when
 * GameController.isNext is set. Play opens the soldier panel, Soldierbutton stores the choice and
 * opens gun selection, and a level button stores its index and loads the gameplay scene. A
 * rewarded video adds its cash value to the saved cash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour {

    public Image profilepic;
    bool picVarCalled = false, nameVarCalled = false;
    string PlayerName;
    public Text playerNameText;
    public Text CashEarnedText;
    public Text MatchesWon;
    public Slider mainSlider;
    public Event sliderEvent;
    GameObject SoundController;
    public GameObject MainMenu;
    public GameObject GunSelection;
    public GameObject lbPanel;
    public GameObject settingPanel;
    public GameObject ratePanel;
    public GameObject MoreGamesPanel;
    public GameObject exitPanel;
    public GameObject NickNamePanel;
    public GameObject LoadingPanel;
    public GameObject ConnectionLostPanel;
    public GameObject soldierPanel;
    public GameObject levelselection;
    public GameObject storePanel;
    public GameObject Privacypanel;
    public InputField nameValue;
    /// <summary>
    /// These are static, so the chosen level and soldier outlive the scene change that
    /// onLevelButtonClicked starts.
    /// </summary>
    public static int levelIndex,soldierIndex;
    [SerializeField]
    private Button[] levelButtons;
    public static MainMenuScript instance;
    public static string PlayerType;
    bool isSettingOpen = false;

    public GameObject Unlock_AllPanel;
    public GameObject languagePopUp;
    void Awake()
    {
        
        // The loop runs up to and including LevelsCompleted. For example, a saved value of 2
        // enables buttons 0, 1 and 2 and hides child 1 of each. With no saved value, only button 0
        // is enabled.
        for (int i = 0; i <= PlayerPrefs.GetInt("LevelsCompleted"); i++)
        {
            levelButtons[i].interactable = true;
            levelButtons[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        instance = this;

        // This is a one-time grant. It sets CashEarned to 300 instead of adding to it, and the
        // GiftGiven flag stops it from running again on later launches.
        if (PlayerPrefs.GetInt("GiftGiven",0) == 0)
        {
            PlayerPrefs.SetInt("CashEarned", 300);
            PlayerPrefs.SetInt("GiftGiven", 1);
        }

        // Next on a completed level comes back to the level selection.
        if (GameController.isNext)
        {
            GameController.isNext = false;
            levelselection.SetActive(true);
        }
    }
	void Start ()
    {
        // The slider drives the volume only after Start, because the listener and the
        // SoundController lookup are both set up here.
        mainSlider.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        SoundController = GameObject.FindGameObjectWithTag("SoundController");
    }
    void ValueChangeCheck()
    {
        // The raw slider value is used as the AudioSource volume, so the slider's range decides
        // the loudness range.
        SoundController.GetComponent<AudioSource>().volume = mainSlider.value;
        print("Value is "+ mainSlider.value);
    }
    public void GunsBack()
    {
        GunSelection.SetActive(false);
        soldierPanel.SetActive(true);
    }
    public void LevelsBack()
    {
        GunSelection.SetActive(true);
        GunSelectionScript.instance.levelSelection.SetActive(false);
    }
    public void StoreBack()
    {
        storePanel.SetActive(false);
    }
    void Update ()
    {
        // Because the text is refreshed every frame, changes made elsewhere, such as rewarded
        // cash, appear without an explicit refresh call.
        playerNameText.text = PlayerPrefs.GetString("NickName");
        CashEarnedText.text = "$" + PlayerPrefs.GetInt("CashEarned", 0);
        MatchesWon.text = PlayerPrefs.GetInt("MatchesWon", 0).ToString();
    }
    public void Play()
    {
        soldierPanel.SetActive(true);
    }
    public void Soldierbutton(int val)
    {
        soldierIndex = val;
        GunSelection.SetActive(true);
    }
    public void SoldierBack()
    {
        soldierPanel.SetActive(false);
    }


    public void SettingButton()
    {
        // The same button opens and closes the panel. The settings ad hook fires only when the
        // panel opens.
        isSettingOpen = !isSettingOpen;
        settingPanel.SetActive(isSettingOpen);
        if(isSettingOpen)
        AdsManager.Instance.OnSettingsScreen();
    }
    public void ChangeNameButton()
    {
        AdsManager.Instance.ShowConsentPopup();
    }

    public void MoreGames()
    {
        MoreGamesPanel.SetActive(true);
    }

    public void MoreYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
        MoreGamesPanel.SetActive(false);
    }
    public void MoreNo()
    {
        MoreGamesPanel.SetActive(false);
    }


    public void RateUs()
    {
        ratePanel.SetActive(true);
    }

    public void RateYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        ratePanel.SetActive(false);
    }
    public void RateNo()
    {
        ratePanel.SetActive(false);
    }

    public void PrivacyPolicyFunction()
    {
        Privacypanel.SetActive(true);
    }

    public void PrivacyYes()
    {
        Application.OpenURL("http://studio.example/privacy/");
        Privacypanel.SetActive(false);
    }
    public void PrivacyNo()
    {
        Privacypanel.SetActive(false);
    }

    public void ExitFunction()
    {
        exitPanel.SetActive(true);
        AdsManager.Instance.OnExitScreen();
    }

    public void ExitYes()
    {
        Application.Quit();
    }
    public void ExitNo()
    {
        exitPanel.SetActive(false);
    }

    public void NameBack()
    {
        NickNamePanel.SetActive(true);
    }
    public void NameNext()
    {
        PlayerPrefs.SetString("NickName", nameValue.text);
        PlayerPrefs.SetInt("NameSet", 1);
        NickNamePanel.SetActive(false);
    }


    public void ShowLb()
    {
        // This toggles the leaderboard panel's visibility on each call.
        if (lbPanel.activeSelf)
        {
            lbPanel.SetActive(false);
        }
        else
        {
            lbPanel.SetActive(true);
        }
    }

    public void ConnectionLostContinue()
    {
        ConnectionLostPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        // Loading is shown before the scene change so that the panel covers the switch.
        SceneManager.LoadScene("GamePlay_BackUp");
        
    }
    public void Unlock_All()
    {
        Unlock_AllPanel.SetActive(true);
    }
    public void Unlock_yes()
    {
        Unlock_AllPanel.SetActive(false);
    }

    public void Unlock_No()
    {
        Unlock_AllPanel.SetActive(false);
    }

    public void Unlock_AllSuccess()
    {
        // This sets every gun unlock flag and the remove-ads flag to 1 in one step.
        PlayerPrefs.SetInt("UnlockGun1", 1);
        PlayerPrefs.SetInt("UnlockGun2", 1);
        PlayerPrefs.SetInt("UnlockGun3", 1);
        PlayerPrefs.SetInt("UnlockGun4", 1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Unlock_AllPanel.SetActive(false);
    }

    public void SelectLanguage()
    {
        languagePopUp.SetActive(true);
    }
    public void LanguageBack()
    {
        languagePopUp.SetActive(false);
    }

    public void onLevelButtonClicked(int val)
    {
        // The index is stored before LoadScene so the gameplay scene can read it. LoadScene
        // completes on the next frame, so the ad call below still runs.
        levelIndex = val;
        LoadingPanel.SetActive(true);
        SceneManager.LoadScene("GamePlay");
        AdsManager.Instance.OnLoading();
    }

    public void WatchVideoCash()
    {
        // One handler at a time, and it unsubscribes itself, so one video pays once.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
        AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
        // This requests 200 cash. The callback adds whatever _valueOfReward comes back, not a
        // fixed amount.
        AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 200);
    }

    private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        // Only a successful Cash result pays out. Failed or other reward types leave CashEarned
        // unchanged.
        if(_result == RewardVideoResults.Success && _rewardType == RewardType.Cash)
        {
            PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned", 0) + _valueOfReward);
        }
        // The handler unsubscribes on every result, including failures, so a later video needs a
        // new WatchVideoCash call.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
