/*
 * Exercises the sniper scope, the loot boxes and the minimap in level 1. Weapons are read by slot
 * from PlayerWeapons.weaponOrder, with slot 2 the sniper, whose zoom steps, mesh visibility and
 * focus effect are checked against the sldr_Zoom slider, the motion blur and timeScale. Loot boxes
 * are opened by moving the player onto them, watching a video and collecting, while extra boxes
 * built with Scenes.Box check the bounds of each gift type directly.
 */
using System.Linq;
using LootBox;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class ScopeLootMapTests : GameTest
{
    static GameObject Weapon(int slot)
    {
        return Find<PlayerWeapons>().weaponOrder[slot];
    }

    static WeaponBehavior Sniper()
    {
        return Weapon(2).GetComponent<WeaponBehavior>();
    }

    static Slider Zoom()
    {
        return GameObject.Find("sldr_Zoom").GetComponent<Slider>();
    }

    [Fact]
    public void TheSniperScopeZoomsFocusesAndZoomsOut()
    {
        // Gun 4 is chosen first, yet zooming before the sniper is equipped must not show the
        // scope.
        Run("click Play", "click Soldierbutton0", "wait 0.02", "click Gun4");
        StartLevel(1);
        // Zoom steps run from widest to narrowest field of view, and slider values 0 to 3 index
        // them, e.g. slider 2 gives 16.
        Assert.Equal(new[] { 40f, 26f, 16f, 6f }, Sniper().arr_zoomFOV);
        Run("click ZoomToggle", "wait 0.5");
        Assert.False(Shown("src_scope"));

        // Two quick toggles zoom in and back out, which leaves the mesh shown and no scope.
        Run("call PlayerWeapons SelectWeapon 2 false false", "click ZoomToggle", "wait 0.1", "click ZoomToggle", "wait 0.5");
        Assert.True(Sniper().weaponMesh.activeSelf);
        Assert.False(Shown("src_scope"));
        // Zooming in hides the weapon mesh and shows the scope only after about 0.3 seconds,
        // bracketed by 0.28 and 0.32.
        Run("click ZoomToggle", "wait 0.28");
        Assert.True(Sniper().weaponMesh.activeSelf);
        Run("wait 0.04");
        Assert.False(Sniper().weaponMesh.activeSelf);
        Assert.True(Shown("src_scope"));
        Assert.Equal(3, Zoom().maxValue);
        Run("set sldr_Zoom 2");
        Assert.Equal(16, Sniper().zoomFOV);

        // Focus jumps to the narrowest step, 6 at slider 3, sets timeScale to 0.9 and enables
        // motion blur, which ends within 1.2 seconds.
        Run("click btn_Focus");
        MotionBlur blur = Find<MotionBlur>();
        Assert.True(blur.enabled);
        Assert.Equal(0.9f, Time.timeScale);
        Assert.Equal(6, Sniper().zoomFOV);
        Assert.Equal(3, Zoom().value);
        Run("wait 1.2");
        Assert.False(blur.enabled);
        Assert.Equal(1, Time.timeScale);

        // Zooming out restores the mesh, hides the scope and resets the slider to 0.
        Run("click ZoomToggle");
        Assert.True(Sniper().weaponMesh.activeSelf);
        Assert.False(Shown("src_scope"));
        Assert.Equal(0, Zoom().value);
    }

    [Fact]
    public void SprintOnlyZoomsOutAndFocusWorksOncePerZoomIn()
    {
        StartLevel(1);
        // A sprint toggle while unzoomed leaves the weapon unscoped, because sprint only zooms
        // out.
        Run("call PlayerWeapons SelectWeapon 2 false false", "call GameManager ZoomToggle Sprint", "wait 0.5");
        Assert.True(Sniper().weaponMesh.activeSelf);
        // Focus works once per zoom-in: a second click after the effect ends leaves the blur off,
        // and a fresh zoom-in after sprinting allows it again.
        Run("click ZoomToggle", "wait 0.5", "click btn_Focus", "wait 1.2", "click btn_Focus");
        MotionBlur blur = Find<MotionBlur>();
        Assert.False(blur.enabled);
        Run("call GameManager ZoomToggle Sprint");
        Assert.True(Sniper().weaponMesh.activeSelf);
        Run("click ZoomToggle", "wait 0.5", "click btn_Focus");
        Assert.True(blur.enabled);
    }

    [Fact]
    public void LootBoxesOpenWithAVideoAndGiveTheirGiftOneAfterAnother()
    {
        StartLevel(1);
        // Standing at a box shows OpenBox, and walking away hides it.
        Run("call Player set_position LootBox1", "wait 0.02");
        Assert.True(Shown("OpenBox"));
        Run("call Player set_position SpawnPoint", "wait 0.02");
        Assert.False(Shown("OpenBox"));
        Run("call Player set_position LootBox1", "wait 0.02", "click OpenBox");
        Assert.True(Shown("pnl_WatchVideo"));
        Run("click WatchVideo");
        Assert.True(Shown("pnl_CollectReward"));
        Assert.Equal("LootBox1Prize", GameObject.Find("img_Prize").GetComponent<Image>().sprite.name);
        GameObject box = GameObject.Find("LootBox1");
        // Collecting box 1's weapon gift switches from slot 0 to slot 1, starts the box animator,
        // turns its particles off and closes the loot screen.
        Run("click Collect");
        Assert.True(Weapon(1).GetComponent<WeaponBehavior>().haveWeapon && Weapon(1).activeSelf);
        Assert.False(Weapon(0).activeSelf);
        Assert.True(box.GetComponent<Animator>().enabled);
        Assert.False(box.GetComponentsInChildren<ParticleSystem>(true)[0].gameObject.activeSelf);
        Assert.False(Shown("LootBoxScreen"));

        // Box 2 gives health: from 50, hit points land between 60 and 79.
        Find<FPSPlayer>().hitPoints = 50;
        Run("call Player set_position SpawnPoint", "wait 0.02", "call Player set_position LootBox2", "wait 0.02", "click OpenBox", "click WatchVideo");
        Assert.Equal("LootBox2Prize", GameObject.Find("img_Prize").GetComponent<Image>().sprite.name);
        Run("click Collect");
        Assert.InRange(Find<FPSPlayer>().hitPoints, 60, 79);
    }

    [Fact]
    public void EachGiftIsGivenWithinItsRules()
    {
        StartLevel(1);
        LootBoxScreen screen = Find<LootBoxScreen>();
        GameObject root = GameObject.Find("GamePlay");
        // Five extra boxes, placed 100 units apart, cover each gift type, with health twice to
        // reach the cap.
        LootBoxController[] boxes = new[] { GiftType.DigitalCurrency, GiftType.GameGrenade, GiftType.Health, GiftType.Health, GiftType.GameWeapon }
            .Select((gift, i) => Scenes.Box(root, "Extra" + i, new Vector3(100 * i, 50, 0), gift, screen)).ToArray();
        Run("wait 0.02");
        FPSPlayer player = Find<FPSPlayer>();

        // Each gift is given right after InitScreen, without the video or collect clicks.
        screen.InitScreen();
        boxes[0].GiveGiftToUser();
        Assert.InRange(PlayerPrefs.GetInt("CashEarned"), 400, 499);
        screen.InitScreen();
        boxes[1].GiveGiftToUser();
        Assert.InRange(PlayerPrefs.GetInt("Grenades"), 6, 8);

        int cash = PlayerPrefs.GetInt("CashEarned");
        // Health stops at 100: from 95 the first health gift reaches the cap, and a gift at full
        // health pays 10 to 29 cash instead.
        player.hitPoints = 95;
        screen.InitScreen();
        boxes[2].GiveGiftToUser();
        Assert.Equal(100, player.hitPoints);
        screen.InitScreen();
        boxes[3].GiveGiftToUser();
        Assert.Equal(100, player.hitPoints);
        Assert.InRange(PlayerPrefs.GetInt("CashEarned") - cash, 10, 29);

        // With slot 1 owned and the sniper equipped, a weapon gift switches to slot 1.
        Weapon(1).GetComponent<WeaponBehavior>().haveWeapon = true;
        Run("call PlayerWeapons SelectWeapon 2 false false");
        screen.InitScreen();
        boxes[4].GiveGiftToUser();
        Assert.True(Weapon(1).activeSelf);
        Assert.False(Weapon(2).activeSelf);
    }

    [Fact]
    public void WithNoVideoReadyTheBoxShowsTheNoVideoPanelUntilOk()
    {
        StartLevel(1);
        // With no rewarded video ready, OpenBox shows the no-video panel without the watch panel
        // or Cancel, and OK closes it along with the popup.
        AdsManager.Instance.isRewardedVideoReady = false;
        Run("call Player set_position LootBox1", "wait 0.02", "click OpenBox");
        Assert.True(Shown("pnl_NoVideo"));
        Assert.False(Shown("pnl_WatchVideo") || Shown("Cancel"));
        Run("click OK");
        Assert.False(Shown("pnl_NoVideo") || Shown("Popup"));
        // A later VideoCompleted must not reveal Collect; the search includes inactive children
        // because the button may be hidden.
        Find<LootBoxScreen>().VideoCompleted();
        Assert.False(GameObject.Find("LootBoxScreen").GetComponentsInChildren<Button>(true).First(b => b.name == "Collect").gameObject.activeInHierarchy);
    }

    [Fact]
    public void MinimapRadiusIsTheSmallerHalfExtentAndTheArrowTurns()
    {
        StartLevel(1);
        // The radius is half the smaller of the map's width and height, which is 50 for this
        // level.
        Assert.Equal(50, Find<InnerMap>().getMapRadius());
        // (0, 0, 0.6, 0.8) is a unit quaternion, since 0.36 + 0.64 = 1, and it is applied
        // unchanged.
        Find<MapArrow>().rotate(new Quaternion(0, 0, 0.6f, 0.8f));
        Assert.Equal(new Quaternion(0, 0, 0.6f, 0.8f), GameObject.Find("MapArrow").transform.rotation);

        // A bare MapArrow has no RectTransform, so rotate logs an error and then throws.
        MapArrow plain = new GameObject("Plain", typeof(MapArrow)).GetComponent<MapArrow>();
        Assert.Throws<System.NullReferenceException>(() => plain.rotate(new Quaternion(0, 0, 0, 1)));
        Assert.Contains("Error: RectTransform not found", output.ToString());
    }
}
