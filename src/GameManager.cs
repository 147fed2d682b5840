/*
 * Drives the sniper scope and the loot-box video flow. Awake fills the sniper's zoom list from the
 * selected gun's zoom values and wires the zoom slider and focus button; SetCurrentWeapon must be
 * called before any zoom call, since they all read curr_Weapon. ZoomToggle hides the rifle and
 * shows the scope image after 0.3 s, after which the slider picks a field of view by index, and
 * the focus button jumps to the last zoom step and starts bullet time. Opening a loot box shows
 * either a watch-video panel or a no-video panel, and a successful LootBox rewarded video
 * completes the box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager> {

    #region Zoom
    [SerializeField] GameObject src_scope; // Scope image;
    [SerializeField] Slider sldr_Zoom; // Zoom Silder
    [SerializeField] Button btn_Focus; // Focus Button
    [SerializeField] zoomArrays[] Zarrays;

    private WeaponBehavior curr_Weapon;
    #endregion

	// Use this for initialization
	void Awake () {

        sldr_Zoom.onValueChanged.AddListener((a) => { OnValueChangeZoomSlider(); });
        btn_Focus.onClick.AddListener(OnFocus);

        // Appends one field of view per entry in the selected gun's zValues to whatever
        // arr_zoomFOV already holds.
        for (int i = 0; i < Zarrays[GunSelectionScript.SelectedGunIndex].zValues.Length; i++) {
                _sniper.GetComponent<WeaponBehavior>().arr_zoomFOV.Add(Zarrays[GunSelectionScript.SelectedGunIndex].zValues[i]);
        }
	
	}

    void Start () {
		
	}

    void Update () {

    }

    public void SetCurrentWeapon(WeaponBehavior weapon)
    {
        curr_Weapon = weapon;
    }

    #region ZoomFunc
    
    public void ZoomToggle(string val)
    {
        // Non-sniper weapons never zoom.
        if (curr_Weapon.isSniper == false)
            return;

        // A Sprint request can only zoom out, never zoom in.
        if (val.Equals("Sprint") && isZoomed == false)
            return;

        if (isZoomed == false) 
        {
            isZoomed = !isZoomed;
            // The rifle is hidden 0.3 s later rather than at once; Invoke counts scaled time.
            Invoke("DisableMesh", 0.3f);
           
        }
        else
        {
            isZoomed = !isZoomed;
            // A zoom-in less than 0.3 s ago must not hide the rifle any more.
            CancelInvoke("DisableMesh");
            EnableMesh();
            ResetZoomStats();
        }
    }

    /// <summary>
    /// Desable SniperRifle (model 3d) && Activate ScopeImage
    /// </summary>
    void DisableMesh()
    {
        curr_Weapon.weaponMesh.gameObject.SetActive(false);
        InitSliderValue();
        src_scope.SetActive(true);
    }

    /// <summary>
    /// Activate SniperRifle (model 3d) && Desable ScopeImage
    /// </summary>
   public void EnableMesh()
    {
        src_scope.SetActive(false);
        curr_Weapon.weaponMesh.gameObject.SetActive(true);
    }

    /// <summary>
    /// OnValueZoomSliderChange===> FOV incremtation
    /// </summary>
    void OnValueChangeZoomSlider()
    {
        // The slider acts as an index: value 2 selects arr_zoomFOV[2].
        int val = (int)sldr_Zoom.value;

        curr_Weapon.zoomFOV = curr_Weapon.arr_zoomFOV[val];
    }

    /// <summary>
    /// Init Slider zoom(value = 0/max= ScopeList.count-1)
    /// </summary>
    void InitSliderValue()
    {
        // With three zoom values the slider runs 0 to 2, so every index it gives stays inside
        // arr_zoomFOV.
        sldr_Zoom.maxValue = curr_Weapon.arr_zoomFOV.Count - 1;
        sldr_Zoom.value = 0;
    }
    #endregion zoom

    public void SetFocused(bool val)
    {
        isFocused = val;
    }

    #region Focus
    /// <summary>
    /// Focus: Zoom enabled/ Zoom disabled
    /// </summary>
    void OnFocus()
    {
        // Further presses are ignored until ResetZoomStats or SetFocused(false) clears isFocused.
        if (isFocused == true)
            return;

        isFocused = true;
        // Active bullet time + Activate game TimeSchale
        StartCoroutine(WaitBeforeSetTimeScale(2.0f));

        // Enable Camera Blur
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;

        // Focus=> Enablin Zoom Automaticly 
        curr_Weapon.zoomFOV = curr_Weapon.arr_zoomFOV[curr_Weapon.arr_zoomFOV.Count - 1];

        // Selder To max Value
        sldr_Zoom.value = sldr_Zoom.maxValue;
       
        
    }

    // Bullet time 
    IEnumerator WaitBeforeSetTimeScale(float sec)
    {

        // The bullet-time coroutine runs on the FPSPlayer found in the scene, not on this object.
        FindObjectOfType<FPSPlayer>().StartCoroutine(FindObjectOfType<FPSPlayer>().ActivateBulletTime(0.9f ));
        // Waits one second of scaled time, then turns the blur off and sets timeScale back to 1.
        yield return new WaitForSeconds(1.0f);
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
        Time.timeScale = 1;
    }
    #endregion Focus

    /// <summary>
    /// Fun Used to Reset Scope =0
    /// </summary>
    void ResetZoomStats()
    {
        sldr_Zoom.value = 0;
        // Clearing isFocused lets the focus button work again on the next zoom.
        SetFocused(false);
    }

    [SerializeField] GameObject _sniper;
    bool isZoomed;
    bool isFocused;

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable.
        LootBox.LootBoxScreen.OpenBoxButton += OnOpenBox;
    }

    void OnDisable()
    {
        LootBox.LootBoxScreen.OpenBoxButton -= OnOpenBox;
    }

    void OnOpenBox()
    {
        if (AdsManager.Instance.hasUnityAds_RewardedVideo())
        {
            FindObjectOfType<LootBox.LootBoxScreen>().InitWatchVideoPanel(true, OnWatchVideo);
        }
        else
        {
            FindObjectOfType<LootBox.LootBoxScreen>().InitNoVideoPanel(true);
        }
    }

    void OnWatchVideo()
    {
        // Removing before adding leaves exactly one subscription however often the video is
        // requested.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
        AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
	    AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.LootBox, 0);
    }
    
    void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_result == RewardVideoResults.Success && _rewardType.Equals(RewardType.LootBox))
        {
            FindObjectOfType<LootBox.LootBoxScreen>().VideoCompleted();
        }

        // The handler removes itself after any result, so later rewarded videos do not reach it.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
