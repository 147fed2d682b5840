/*
 * Three xUnit tests check GameConfiguration and its PlayerPrefs-backed settings, using the
 * GameTest harness and its Run commands. The first launches the game and checks when the scene
 * changes, which first-run values are stored, and that a second GameConfiguration is removed while
 * the existing instance survives. The second checks which stored values survive a new
 * GameConfiguration and that adding to a value stops at zero. The third covers the get and set
 * helpers, their fallbacks for missing keys, hiding a panel, and whether the button click plays
 * depending on the sound key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheMenuAfterOneSecondWithTheFirstRunDefaults()
    {
        Engine.Reset();
        Commands.Start();
        // After 0.9 seconds the menu must not have loaded yet, so build index 0 is still active.
        Run("wait 0.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Another 0.2 seconds brings the total to 1.1, past the one-second mark, so build index 10
        // is expected.
        Run("wait 0.2");
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find<GameConfiguration>());
        // With a fallback of -1, the check fails if the key was never written, instead of passing
        // on the int default of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("playerWeapon", -1));
        Assert.Equal(5, PlayerPrefs.GetInt("Grenades"));
        Assert.Equal(0, PlayerPrefs.GetInt("music", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("sound", -1));
        Assert.Equal(300, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal("SideArms", PlayerPrefs.GetString("weaponType"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
        Assert.Equal("YES", PlayerPrefs.GetString("isManualShoot"));

        // After a short wait, this second GameConfiguration must be destroyed while the static
        // instance remains.
        GameObject copy = new GameObject("Copy", typeof(GameConfiguration));
        Run("wait 0.02");
        Assert.False(copy);
        Assert.True(GameConfiguration.instance);
    }

    [Fact]
    public void DefaultsAreSetOnceAndAVariableValueNeverDropsBelowZero()
    {
        PlayerPrefs.SetInt("CashEarned", 100);
        PlayerPrefs.SetInt("selectedLevel", 3);
        new GameObject("Copy", typeof(GameConfiguration));
        // CashEarned keeps its earlier 100, but selectedLevel is written back to 1 even though it
        // held 3.
        Assert.Equal(100, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));

        // The amount is added to the stored value: 100 + 50 gives 150.
        GameConfiguration.SetVariableIntegerGameKeyValue("CashEarned", 50);
        Assert.Equal(150, GameConfiguration.GetIntegerGameKeyValue("CashEarned"));
        // 150 - 200 would be -50, which is held at 0.
        GameConfiguration.SetVariableIntegerGameKeyValue("CashEarned", -200);
        Assert.Equal(0, GameConfiguration.GetIntegerGameKeyValue("CashEarned"));
    }

    [Fact]
    public void SettingsHelpersReadWriteAndPlayTheButtonSoundOnlyWithSoundOn()
    {
        // Missing keys fall back to 0, 0f and the text "null".
        Assert.Equal(0, GameConfiguration.GetIntegerGameKeyValue("missing"));
        Assert.Equal(0f, GameConfiguration.GetFloatGameKeyValue("missing"));
        Assert.Equal("null", GameConfiguration.GetStringGameKeyValue("missing"));
        GameConfiguration.SetFloatGameKeyValue("sensitivity", 0.5f);
        GameConfiguration.SetStringGameKeyValue("name", "Ace");
        Assert.Equal(0.5f, GameConfiguration.GetFloatGameKeyValue("sensitivity"));
        Assert.Equal("Ace", GameConfiguration.GetStringGameKeyValue("name"));

        GameObject panel = GameObject.Find("MainMenu");
        GameConfiguration.SetGameObjectStatus(panel, false);
        Assert.False(panel.activeSelf);

        AudioSource click = GameObject.Find("ButtonClick").GetComponent<AudioSource>();
        // A sound value of 1 keeps the click silent, while 0 lets it play.
        GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSoundKey, 1);
        GameConfiguration.PlayButtonSound();
        Assert.False(click.isPlaying);
        GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSoundKey, 0);
        GameConfiguration.PlayButtonSound();
        Assert.True(click.isPlaying);
    }
}
