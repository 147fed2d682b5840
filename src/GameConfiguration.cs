using UnityEngine;
using UnityEngine.UI;

public class GameConfiguration : MonoBehaviour
{
    #region Public Variables

    public static GameConfiguration instance;

    #region PlayerPreferences

    public static string radarKey = "radar";

    public static string pistolKey = "pistol";
    public static string SMGKey = "smg";
    public static string SniperKey = "sniper";
    public static string grenade = "grenade";

    public static string selectedWeapon = "playerWeapon";
    public static string grenadeAmo = "Grenades";

    public static string pistolAmo = "pistolAmo";
    public static string smgAmo = "smgAmo";
    public static string sniperAmo = "sniperAmo";

    public static string selectedLastWeaponTypeKey = "weaponType";
    public static string selectedLastPrimaryWeaponKey = "primaryWeapon";
    public static string selectedLastSecondaryWeaponKey = "secondaryWeapon";

    public static string gameCashKey = "CashEarned";
    public static string selectedSecondaryWeapon = "playerSecondaryWeapon";

    public static string gameSoundKey = "sound";
    public static string gameMusicKey = "music";
    public static string selectedLevelKey = "selectedLevel";
    public static string levelKey = "level";

    public static string sensitivityKey = "sensitivity";

    #endregion

    #endregion

    #region Private Variables

    #region GameKeys

    private static string defaultValueKey = "default";

    #endregion

    #endregion

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own object.
        if (!instance)
        {
            instance = GetComponent<GameConfiguration>();
            DontDestroyOnLoad(this.gameObject);
          
        }
        
        else if (instance != this.GetComponent<GameConfiguration>())
        {
            Destroy(this.gameObject);
        }
        // This and the calls below still run on a duplicate that was just destroyed, since Destroy
        // takes effect at frame end.
        PlayerPrefs.SetString("isManualShoot", "YES");
        CheckForDefaultValues();
        // Resets the selected level to 1 on every launch, overwriting whatever was stored.
        SetIntegerGameKeyValue(selectedLevelKey, 1);
    }

    private void Start()
    {
    }

    private void CheckForDefaultValues()
    {
        // A missing key reads as 0, so this is true only on the very first run or after prefs are
        // cleared.
        if (GetIntegerGameKeyValue(defaultValueKey).Equals(0)) // By Default Stored Keys Value was Zero
        {
            // Set the flag before assigning defaults so later launches skip them and keep player
            // progress.
            SetIntegerGameKeyValue(defaultValueKey,1); // For Futrure Value Checking
            AssignDefaultValues();
        }
    }

    private void AssignDefaultValues() // Assgin values for first time
    {
        // For music and sound, 0 means on; PlayButtonSound plays only when the sound key is 0.
        SetIntegerGameKeyValue(selectedWeapon, 0); // pistol 
        SetIntegerGameKeyValue(grenadeAmo, 5); // five grenades
        SetIntegerGameKeyValue(gameMusicKey, 0); // Music on
        SetIntegerGameKeyValue(gameSoundKey, 0); // Sound on
        SetIntegerGameKeyValue(gameCashKey, 300); // Default Cash Given 300
        SetStringGameKeyValue(selectedLastWeaponTypeKey, "SideArms");

    }

    #region Global Function for Set and Get For Player Preferences

    #region GetFloatKeyValu&SetFloatKeyValu

    /*********************
  * GameConfiguration.GetFloatGameKeyValue(KeyName)
  * To Get Float Value From Player Prefs
  ********************/
    public static float GetFloatGameKeyValue(string keyName)
    {
        // A missing key returns 0.
        return PlayerPrefs.GetFloat(keyName, 0);
    }

    /**********************
     * GameConfiguration.SetFloatGameKeyValue(KeyName,value);
     * To Set Float GameKey Value in PLayer Prefs
     * 
     * */

    public static void SetFloatGameKeyValue(string keyName, float value)
    {
        PlayerPrefs.SetFloat(keyName, value);
    }

    #endregion

    #region GetStringKey&Set

    /************************
    * GameConfiguration.GetStringGameKeyValue(KeyName)
    * To Get String Value From Player Prefs
    *************************/
    public static string GetStringGameKeyValue(string keyName)
    {
        // A missing key returns the literal text "null", not a null reference, so callers must
        // compare against that string.
        return PlayerPrefs.GetString(keyName, "null");
    }


    /***********************
     * GameConfiguration.SetStringGameKeyValue(KeyName,value);
     * To Set String GameKey Value in PLayer Prefs
     * ********************/
    public static void SetStringGameKeyValue(string keyName, string value)
    {
        PlayerPrefs.SetString(keyName, value);
    }

    #endregion

    #region GetInt&SetInt

    /**********************
     * GameConfiguration.GetIntegerGameKeyValue(keyName);
     * To Get Integer GamerKey Value from Player Prefs
     * *********************/

    public static int GetIntegerGameKeyValue(string keyname)
    {
        // A missing key returns 0, which CheckForDefaultValues relies on to detect a first run.
        return PlayerPrefs.GetInt(keyname, 0);
    }

    /**********************
     * GameConfiguration.SetIntegerGameKeyValue(KeyName,value);
     * To Set Integer GameKey Value in PLayer Prefs
     * */

    public static void SetIntegerGameKeyValue(string keyName, int value)
    {
        PlayerPrefs.SetInt(keyName, value);
    }

    /************************
     * SetVariableIntegerGameKeyValue(keyName,value);
     * To Sets the Variable Integer for Various Common Keys as like Cash,Health and Grenades
     * */
    public static void SetVariableIntegerGameKeyValue(string keyName, int value)
    {
        // Adds the signed value to the stored one; a missing key starts from 0. Example: cash 100
        // plus -150 gives -50, then clamped to 0.
        PlayerPrefs.SetInt(keyName, GetIntegerGameKeyValue(keyName) + value); // add or substract key
        // Results at or below zero are clamped to 0, so a balance never goes negative, but there
        // is no upper cap.
        if (GetIntegerGameKeyValue(keyName) <= 0) // if current value of key is less than or equals to zero
        {

            SetIntegerGameKeyValue(keyName, 0); // zero

        }
    }


    #endregion

    #region SetGameObject

    /***********************************
     * GameConfiguration.SetGameObjectStatus(GameObject,val)
     * To Enable or Disable the Game Object Used 
     * ***********************************/
    public static void SetGameObjectStatus(GameObject obj, bool val)
    {
        // Throws if obj is null.
        obj.SetActive(val);
    }


    #endregion









    #region PlayButtonSound

    /********************
     * GameConfiguration.PlayButtonSound()
     * To Play Sound Effects
     * *****************/
    public static void PlayButtonSound()
    {
        if (GetIntegerGameKeyValue(gameSoundKey).Equals(0))
        {
            // Needs an active object named "ButtonClick" with an AudioSource in the scene,
            // otherwise Find returns null and this throws.
            GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play(); // ButtonClick in Canvas
        }
    }





    #endregion

    #endregion


}
