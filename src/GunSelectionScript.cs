/*
 * Shows the stats of one gun at a time and handles unlocking it. Guns are identified by an index
 * that is shared by all the per-gun arrays. The chosen index is kept in the static
 * SelectedGunIndex. Each gun's unlock state is stored in PlayerPrefs under "UnlockGun" plus the
 * index, where 1 means unlocked. Buying a gun deducts its price from the "CashEarned" key. Every
 * action ends by calling UpdateGunStatsCustom, which redraws the stats and sets whether Continue
 * or Purchase is available.
 */
using UnityEngine.UI;
using UnityEngine;

public class GunSelectionScript : MonoBehaviour {

    public Sprite[] GunSprite;
    public Image GunImage;
    public Image Zoom;
    public Image Grip;
    public Image DamageCustom;
    public Text GunName;
    /// <summary>
    /// Read by gun index, parallel to GunSprite, GunNames, GripValues, DamageValues and price. Each
    /// entry is written to Image.fillAmount, which Unity clamps to the 0..1 range.
    /// </summary>
    public float[] zoomValues;
    public float[] GripValues;
    public float[] DamageValues;
    public string[] GunNames;
    public GameObject[] GunButtons;
    public GameObject loadingBar;
    /// <summary>
    /// Static, so the value outlives this component. GunsSelection copies it in its Awake. It
    /// defaults to 0 until a gun is picked.
    /// </summary>
    public static int SelectedGunIndex;
    public int[] price;
    public Text priceText;
    public Button ContinueInputButton;
    public GameObject PurchaseInputButton;
    public GameObject INAppPurchasePanel;
    public GameObject levelSelection;
    public GameObject[] InappPanels;

    public static   GunSelectionScript instance;




    // Use this for initialization
    void Start ()
    {
        instance = this;
        // Makes gun 0 count as unlocked from the first run, so at least one gun can always
        // continue.
        if (PlayerPrefs.GetInt("UnlockGun0", 0) == 0)
        {
          PlayerPrefs.SetInt("UnlockGun0", 1);
        }

        UpdateGunStatsCustom(SelectedGunIndex);

        for (int i = 0; i < GunButtons.Length; i++)

        {

            // GetInt without a default returns 0 for a missing key, so only guns explicitly stored
            // as 1 have their button's second child hidden.
            if (PlayerPrefs.GetInt("UnlockGun" + i) == 1)
            {
                
                GunButtons[i].transform.GetChild(1).gameObject.SetActive(false);

            }
        }



    }
   
    public void SelectGunFunction(int index)
    {
        UpdateGunStatsCustom(index);
    }
    /// <summary>
    /// Sets SelectedGunIndex before anything else, because the price lookup and the unlock check
    /// below read the static field rather than the parameter.
    /// </summary>
    void UpdateGunStatsCustom(int index)
    {
     

        SelectedGunIndex = index;
      

        GunImage.sprite = GunSprite[index];
        GunName.text = GunNames[index];
        Zoom.fillAmount = zoomValues[index]; 
        Grip.fillAmount = GripValues[index];
        DamageCustom.fillAmount = DamageValues[index];
        priceText.text = "$" + price[SelectedGunIndex].ToString();

        // Continue is interactable only for an unlocked gun. A locked gun shows the purchase
        // button instead.
        if (PlayerPrefs.GetInt("UnlockGun" + SelectedGunIndex, 0) == 1)
        {
            GunButtons[SelectedGunIndex].transform.GetChild(1).gameObject.SetActive(false);
           
           

                ContinueInputButton.interactable = true;

            


            PurchaseInputButton.gameObject.SetActive(false);
                
        }
        else
        {
            
        ContinueInputButton.interactable = false ;
            PurchaseInputButton.gameObject.SetActive(true);

        }
	
    }

  

    public void ContinueButton()
    {
        levelSelection.SetActive(true);
    }

    public void UnlockGun()
    {
        // With CashEarned 500 and a price of 300, the gun is unlocked and CashEarned becomes 200.
        // With CashEarned 250, the store panel opens and nothing is stored.
        if (PlayerPrefs.GetInt("CashEarned", 0) >= price[SelectedGunIndex] )
        {
            PlayerPrefs.SetInt("UnlockGun" + SelectedGunIndex, 1);
            PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned")- price[SelectedGunIndex]);

            // Redraws the view so that Continue becomes interactable and the purchase button
            // hides.
            UpdateGunStatsCustom(SelectedGunIndex);
            print("Unlocked");
        }
        else
        {
            MainMenuScript.instance.storePanel.SetActive(true);
        }
    }
    public void InAppPanelBack()
    {
        INAppPurchasePanel.SetActive(false);
        // InappPanels is offset by one: gun index 1 uses element 0.
        InappPanels[SelectedGunIndex - 1].SetActive(false);
    }
    public void InAppSuccessCustom(string name)
    {
        // The given key is set to 1. The following refresh shows the gun as unlocked only if that
        // key is "UnlockGun" plus SelectedGunIndex.
        PlayerPrefs.SetInt(name, 1);
        InappPanels[SelectedGunIndex - 1].SetActive(false);
        UpdateGunStatsCustom(SelectedGunIndex);
    }
}
