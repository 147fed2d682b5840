/*
 * Drives the game through text commands from GameTest and checks gameplay: a level starting with
 * the chosen soldier and gun, completion by kills or by kills plus a bomb plant, game over, the
 * pause menu and the result panels. Each test reaches a level with StartLevel, then alternates Run
 * steps that click, call methods or advance time with assertions on shown objects, PlayerPrefs and
 * logged console lines. A delay is checked by asserting just before and just after it, e.g. 2.9
 * and then 3.1 seconds for a three-second panel.
 */
using BombPlanting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this throws on null unless the named label
    /// is shown.
    /// </summary>
    static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void GamePlayStartsAtTheLevelWithTheChosenSoldierAndGun()
    {
        // Set before entering the level so that the level starts with the fly button shown, as
        // asserted below.
        PlayerPrefs.SetInt("CanFlyAchieved", 1);
        // The short wait lets the soldier choice settle before Gun3 is clicked; StartLevel then
        // clicks Play and the same soldier again.
        Run("click Play", "click Soldierbutton2", "wait 0.02", "click Gun3");
        // Level 2 with soldier 2, so the soldier material and gun index 3 chosen in the menu must
        // carry into the gameplay scene.
        StartLevel(2, 2);
        Assert.Equal(new Vector3(2, 0, 2), GameObject.Find("Player").transform.position);
        Assert.True(Shown("Level2"));
        Assert.False(Shown("Level1"));
        Assert.Equal("Soldier2Material", GameObject.Find("Arms").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.True(Shown("flyBUtton"));
        Assert.Equal(3, GunsSelection.__Instance.currentGunIndexCustom);

        // The health label refreshes on a later frame, hence the wait before it is read.
        Find<FPSPlayer>().hitPoints = 55;
        Run("wait 0.02");
        Assert.Equal("55", TextOf("healthText"));
        // The objective is typed out over time: shortly after start the label holds a non-empty
        // proper prefix, and three seconds later the whole sentence.
        string objective = "Pick up the bomb, plant it and kill every enemy", typed = TextOf("myText");
        Assert.True(typed.Length > 0 && typed != objective && objective.StartsWith(typed));
        Run("wait 3");
        Assert.Equal(objective, TextOf("myText"));
    }

    [Fact]
    public void KillingEveryEnemyCompletesAPlainLevelWithoutLoweringProgress()
    {
        // Progress is preset to 2, so completing level 1 must leave it at 2 and not lower it.
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        StartLevel(1);
        // Level 1 needs three kills: after two kills and four seconds the completed panel is still
        // hidden.
        Run("call GameController EnemyKilled", "call GameController EnemyKilled", "wait 4");
        Assert.False(Shown("completedPanel"));
        // The third kill shows the completed panel about three seconds later, bracketed by 2.9 and
        // 3.1 seconds.
        Run("call GameController EnemyKilled", "wait 2.9");
        Assert.False(Shown("completedPanel"));
        Run("wait 0.2");
        Assert.True(Shown("completedPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.Equal(700, PlayerPrefs.GetInt("CashEarned"));
        Assert.Contains("Ad: OnGameComplete", output.ToString());
    }

    [Fact]
    public void TheBombIsPickedUpAndPlantedAndCompletesTheLevelWithTheKills()
    {
        // Level 2 has a bomb, so completing it takes a pickup, a plant and the level's two kills.
        StartLevel(2);
        GameObject decal = GameObject.Find("Decal");
        ArrowObject arrow = Find<ArrowObject>();
        // The pickup detaches the arrow and lets it fall as a non-kinematic, non-trigger Usable
        // object, returns the decal inactive under the object pool and plays the pickup sound.
        Run("call BombPickUp PickUpItem");
        Assert.True(BombPlantingController.Instance.hasBomb);
        Assert.True(GameObject.Find("OneShotAudio pickupSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(decal.activeSelf);
        Assert.Equal(AzuObjectPool.instance.transform, decal.transform.parent);
        Assert.Null(arrow.transform.parent);
        Assert.False(arrow.myRigidbody.isKinematic);
        Assert.False(arrow.myBoxCol.isTrigger);
        Assert.Equal("Usable", arrow.tag);
        Assert.True(arrow.falling);
        // The pickup object disappears only on the next frame.
        Run("wait 0.02");
        Assert.False(Shown("BombPickUp"));

        MapMarker marker = Find<MapMarker>();
        // Moving the player onto the plant spot shows the bomb and turns the map marker off.
        Run("call Player set_position BombPlant", "wait 0.02");
        Assert.True(Shown("Bomb"));
        Assert.False(marker.isActive);
        Assert.False(marker.gameObject.activeSelf);
        // With the bomb planted but no kills, four seconds pass without completion.
        Run("wait 4");
        Assert.False(Shown("completedPanel"));
        // The two kills then finish the level, with the panel shown just over three seconds later.
        Run("call GameController EnemyKilled", "call GameController EnemyKilled", "wait 3.1");
        Assert.True(Shown("completedPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void ABombLevelWithEveryEnemyKilledWaitsForThePlant()
    {
        StartLevel(2);
        // Killing both enemies first is not enough; the panel appears only after the pickup and
        // plant.
        Run("call GameController EnemyKilled", "call GameController EnemyKilled", "wait 4");
        Assert.False(Shown("completedPanel"));
        Run("call BombPickUp PickUpItem", "call Player set_position BombPlant", "wait 3.1");
        Assert.True(Shown("completedPanel"));
    }

    [Fact]
    public void GameOverShowsTheOverPanelAfterThreeSeconds()
    {
        StartLevel(1);
        // Game over shows its panel after three seconds, bracketed by 2.9 and 3.1, and logs the
        // fail ad hook.
        Run("call GameController GameOver", "wait 2.9");
        Assert.False(Shown("overPanel"));
        Run("wait 0.2");
        Assert.True(Shown("overPanel"));
        Assert.Contains("Ad: OnGameFail", output.ToString());
    }

    [Fact]
    public void InGameButtonsPauseResumeRestartAndLeave()
    {
        // Continue closes the objective panel shown when the level starts.
        StartLevel(1);
        Run("click Continue");
        Assert.False(Shown("objectivePanel"));
        // Pause freezes time with timeScale 0 and Resume sets it back to 1.
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("pausePanel"));
        Assert.Contains("Ad: OnGamePause", output.ToString());
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("pausePanel"));

        GameController before = GameController.instance;
        // Restart from the paused state reloads the gameplay scene: a new GameController instance
        // exists and timeScale is 1 again.
        Run("click Pause", "click Restart", "wait 0.02");
        Assert.NotSame(before, GameController.instance);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        // Home returns to the menu with level selection closed, while Next below opens level
        // selection and leaves isNext false.
        Run("click Pause", "click Home", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("levelselection"));
        StartLevel(1);
        Run("call GameController onButtonClicked Next", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Shown("levelselection"));
        Assert.False(GameController.isNext);
    }

    [Fact]
    public void ResultScreensShowAndHideOnTime()
    {
        StartLevel(1);
        // The win and lose panels both appear about two seconds after their calls.
        Run("call MenuHandler WinFunction", "call MenuHandler LooseFunction", "wait 1.9");
        Assert.False(Shown("WinPanel") || Shown("LoosePanel"));
        Run("wait 0.2");
        Assert.True(Shown("WinPanel") && Shown("LoosePanel"));
        // With timeScale at 0.5, DisableWin hides the win panel between 11.9 and 12.1 seconds of
        // waiting and leaves timeScale at 1.
        Time.timeScale = 0.5f;
        Run("call MenuHandler DisableWin", "wait 11.9");
        Assert.True(Shown("WinPanel"));
        Run("wait 0.2");
        Assert.False(Shown("WinPanel"));
        Assert.Equal(1, Time.timeScale);
        // The lose panel is hidden within 6.1 seconds.
        Run("call MenuHandler DisabLoose", "wait 6.1");
        Assert.False(Shown("LoosePanel"));

        Run("call MenuHandler WinFunction", "wait 2.1");
        // Restart from a frozen timeScale must set it back to 1 and hide the win panel.
        Time.timeScale = 0;
        Run("call MenuHandler Restart", "call MenuHandler ResultFunction");
        Assert.False(Shown("WinPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("ResultPanel"));
        // Completing the match counts one match played and sets the static completion flag.
        Run("call MenuHandler GameCompletedFunctionCustom");
        Assert.Equal(1, PlayerPrefs.GetInt("MatchesPlayed"));
        Assert.True(MenuHandler.mCompleted);
        Run("call MenuHandler Continue", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
