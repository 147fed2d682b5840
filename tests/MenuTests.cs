/*
 * Checks the main menu through the same command runner: level unlocking from saved progress, the
 * profile and sound settings, the opening and closing of each panel, the gun shop, store purchases
 * and rewarded videos. Tests set PlayerPrefs and click named buttons, then assert on button state,
 * shown panels, saved prefs and logged lines such as the ad hooks and purchase messages. A
 * purchase takes effect only once AdsManager.AnswerPurchase reports it as paid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Throws when the named object is hidden, because GameObject.Find skips inactive objects.
    /// </summary>
    static Button Button(string name)
    {
        return GameObject.Find(name).GetComponent<Button>();
    }

    [Fact]
    public void MenuUnlocksCompletedLevelsGivesTheGiftOnceAndFollowsPrefs()
    {
        // With one level completed, level 2 is interactable with its second child hidden, while
        // level 3 stays non-interactable with that child shown.
        PlayerPrefs.SetInt("LevelsCompleted", 1);
        PlayerPrefs.SetInt("CashEarned", 50);
        // Reloading the menu makes it read the prefs that were just set.
        SceneManager.LoadScene("MainMenu");
        // Cash stays at the preset 50 along this path, so no gift is added again.
        Run("wait 0.02", "click Play", "click Soldierbutton0", "click ContinueButton");
        Assert.True(Button("Level2").interactable);
        Assert.False(Button("Level2").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Button("Level3").interactable);
        Assert.True(Button("Level3").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt("CashEarned"));

        PlayerPrefs.SetString("NickName", "Ace");
        PlayerPrefs.SetInt("MatchesWon", 4);
        // Settings show the saved nickname, the cash with a dollar sign and the matches won, and
        // the slider sets the volume of the tagged sound source.
        Run("wait 0.02", "click SettingButton", "set mainSlider 0.25");
        Assert.Equal("Ace", GameObject.Find("playerNameText").GetComponent<Text>().text);
        Assert.Equal("$50", GameObject.Find("CashEarnedText").GetComponent<Text>().text);
        Assert.Equal("4", GameObject.Find("MatchesWon").GetComponent<Text>().text);
        Assert.Equal(0.25f, GameObject.FindGameObjectWithTag("SoundController").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void MenuPanelsOpenAndClose()
    {
        // Soldier button 3 stores index 3 in the static soldier index and opens gun selection.
        Run("click Play", "click Soldierbutton3");
        Assert.Equal(3, MainMenuScript.soldierIndex);
        Assert.True(Shown("GunSelection"));
        Run("wait 0.02", "click GunsBack");
        Assert.False(Shown("GunSelection"));
        Run("click SoldierBack", "click SettingButton");
        Assert.False(Shown("soldierPanel"));
        Assert.True(Shown("settingPanel"));
        // Each panel's close or answer button hides it again; Unlock_AllSuccess also grants gun 4
        // and removes ads.
        Run("click SettingButton", "click MoreGames", "click MoreYes", "click RateUs", "click RateNo", "click PrivacyPolicyFunction", "click PrivacyYes");
        Assert.False(Shown("settingPanel") || Shown("MoreGamesPanel") || Shown("ratePanel") || Shown("Privacypanel"));
        Run("click ShowLb", "click SelectLanguage");
        Assert.True(Shown("lbPanel") && Shown("languagePopUp"));
        Run("click ShowLb", "click LanguageBack", "click Unlock_All", "click Unlock_AllSuccess", "click ChangeNameButton", "click NameBack");
        Assert.False(Shown("lbPanel") || Shown("languagePopUp") || Shown("Unlock_AllPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockGun4"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        // The typed name is saved as NickName when Next is clicked.
        Run("set nameValue Ace", "click NameNext", "click ExitFunction", "click ExitNo");
        Assert.Equal("Ace", PlayerPrefs.GetString("NickName"));
        Assert.False(Shown("NickNamePanel") || Shown("exitPanel"));
        // Only ExitYes quits the engine.
        Run("click ExitFunction", "click ExitYes");
        Assert.True(Engine.quit);
        string said = output.ToString();
        // Settings was opened once (the second SettingButton click closes it) and the exit screen
        // twice, so the hooks are logged once and twice.
        Assert.Equal(1, Count(said, "Ad: OnSettingsScreen"));
        Assert.Contains("OpenURL http://studio.example/privacy/", said);
        Assert.Contains("Ad: ShowConsentPopup", said);
        Assert.Equal(2, Count(said, "Ad: OnExitScreen"));
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches, e.g. "aXbXc" split on "X" gives 3
    /// pieces, so 2 matches.
    /// </summary>
    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void LevelButtonsStartTheGamePlayAndConnectionLostTheBackUp()
    {
        // A level button shows the loading panel first, and the scene switches one frame later.
        Run("call MainMenuScript onLevelButtonClicked 2");
        Assert.True(Shown("LoadingPanel"));
        Assert.Contains("Ad: OnLoading", output.ToString());
        Run("wait 0.02");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.True(Shown("Level2"));
        // After going home, ConnectionLostContinue loads the backup gameplay scene instead of the
        // usual one.
        Run("call GameController onButtonClicked Home", "wait 0.02", "call MainMenuScript ConnectionLostContinue");
        Assert.True(Shown("LoadingPanel"));
        Run("wait 0.02");
        Assert.Equal("GamePlay_BackUp", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GunShopShowsAGunAndBuysItWithEnoughCashOrOpensTheStore()
    {
        Run("click Play", "click Soldierbutton0", "wait 0.02");
        // Gun 0 is unlocked as soon as the gun selection opens.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockGun0"));
        // Selecting locked gun 2 shows its sprite, name, stat bars and price, and Continue stays
        // disabled until it is bought.
        Run("click Gun2");
        Assert.Equal("Gun2Sprite", GameObject.Find("GunImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Rifle", GameObject.Find("GunName").GetComponent<Text>().text);
        Assert.Equal(0.5f, GameObject.Find("Zoom").GetComponent<Image>().fillAmount);
        Assert.Equal(0.6f, GameObject.Find("Grip").GetComponent<Image>().fillAmount);
        Assert.Equal(0.6f, GameObject.Find("DamageCustom").GetComponent<Image>().fillAmount);
        Assert.Equal("$1000", GameObject.Find("priceText").GetComponent<Text>().text);
        Assert.False(Button("ContinueButton").interactable);

        // Without enough cash, UnlockGun opens the store and unlocks nothing.
        Run("click UnlockGun");
        Assert.True(Shown("storePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockGun2"));
        // After four videos there is enough cash: the gun unlocks, its unlock button hides,
        // Continue is enabled and 100 cash remains.
        Run("click StoreBack", "click WatchVideoCash", "click WatchVideoCash", "click WatchVideoCash", "click WatchVideoCash", "click UnlockGun");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockGun2"));
        Assert.Equal(100, PlayerPrefs.GetInt("CashEarned"));
        Assert.True(Button("ContinueButton").interactable);
        Assert.False(Shown("UnlockGun"));
        Run("click ContinueButton");
        Assert.True(Shown("levelselection"));
        Run("click LevelsBack");
        Assert.False(Shown("levelselection"));

        Run("click Gun3");
        // The in-app panels are opened directly so that the success callback can be seen closing
        // panel 2 and enabling Continue.
        GunSelectionScript.instance.INAppPurchasePanel.SetActive(true);
        GunSelectionScript.instance.InappPanels[2].SetActive(true);
        Run("call GunSelectionScript InAppSuccessCustom UnlockGun3");
        Assert.False(GunSelectionScript.instance.InappPanels[2].activeSelf);
        Assert.True(Button("ContinueButton").interactable);
        Run("call GunSelectionScript InAppPanelBack");
        Assert.False(GunSelectionScript.instance.INAppPurchasePanel.activeSelf);
    }

    [Fact]
    public void StorePurchasesGrantNothingUnpaidAndTheProductWhenPaid()
    {
        // Buying cp_1 only logs an unpaid request; cash and RemoveAds stay unchanged until an
        // answer arrives.
        Run("click Play", "click Soldierbutton0", "wait 0.02", "click Gun1", "click UnlockGun", "click cp_1");
        Assert.Contains("Purchase cp_1: unpaid", output.ToString());
        Assert.Equal(300, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));

        // A paid answer for cp_1 adds 4000 cash (300 to 4300) and sets RemoveAds to the string
        // "true".
        AdsManager.Instance.AnswerPurchase(true, "cp_1");
        Assert.Equal(4300, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Run("click unlock_all");
        // A paid unlock_all grants the last gun and the last soldier.
        AdsManager.Instance.AnswerPurchase(true, "unlock_all");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockGun4"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSoldier3"));
        // A paid answer for cp_3, which was never requested here, leaves cash at 4300.
        AdsManager.Instance.AnswerPurchase(true, "cp_3");
        Assert.Equal(4300, PlayerPrefs.GetInt("CashEarned"));
    }

    [Fact]
    public void EachWatchedVideoPaysItsRewardOnce()
    {
        // Two videos give 700 cash in total, so each watched video pays its reward once.
        Run("click WatchVideoCash", "click WatchVideoCash");
        Assert.Equal(700, PlayerPrefs.GetInt("CashEarned"));
    }
}
