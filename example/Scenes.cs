/*
 * Builds each scene's objects in code and registers the builders with the stub engine under build
 * indices 0, 10, 11 and 12, the last two sharing the GamePlay builder. Each builder creates
 * objects through Obj, attaches the game's scripts and assigns their fields by name through Set,
 * while Panel and Btn add titled panels and buttons whose clicks call those scripts. At the end of
 * the MainMenu and GamePlay builders, Fill walks the finished tree and gives every public or
 * SerializeField field of a UnityEngine.Object type that is still null a placeholder object or
 * asset. Builders run while Engine.loading is set, so nothing made here reads as active, and no
 * Awake, OnEnable or Start runs until the build returns and the load activates the root objects.
 */
using System;
using System.Linq;
using System.Reflection;
using BombPlanting;
using LootBox;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The scenes, built in code as the engine's scene files would lay them out, with the game's own
/// classes wired by field name. A serialized field left empty gets a placeholder named after it.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene Commands.Start loads; LoadScene by name resolves through these
        // names, so "GamePlay" and "GamePlay_BackUp" build the same objects under different
        // indices.
        Engine.AddScene(0, "Splash", Splash);
        Engine.AddScene(10, "MainMenu", MainMenu);
        Engine.AddScene(11, "GamePlay", GamePlay);
        Engine.AddScene(12, "GamePlay_BackUp", GamePlay);
    }

    static void Splash()
    {
        // The Splash objects are all active roots, so they wake together once the build returns;
        // AdsManager's Awake marks its object to survive later scene loads.
        Obj("LoadMainMenu", null, true, typeof(LoadMainMenu));
        Obj("AdsManager", null, true, typeof(AdsManager));
        GameObject config = Obj("GameConfiguration", null, true, typeof(GameConfiguration));
        Obj("ButtonClick", config, true, typeof(AudioSource));
    }

    static void MainMenu()
    {
        GameObject canvas = Obj("MainMenuCanvas", null);
        MainMenuScript menu = canvas.AddComponent<MainMenuScript>();
        // Panel names double as MainMenuScript field names, so each call also assigns that field;
        // only MainMenu starts active, and the other panels stay hidden until a script shows them.
        Panel(menu, "MainMenu", canvas, true, ("Play", menu.Play), ("SettingButton", menu.SettingButton), ("MoreGames", menu.MoreGames),
            ("RateUs", menu.RateUs), ("PrivacyPolicyFunction", menu.PrivacyPolicyFunction), ("ExitFunction", menu.ExitFunction),
            ("ShowLb", menu.ShowLb), ("SelectLanguage", menu.SelectLanguage), ("Unlock_All", menu.Unlock_All),
            ("ChangeNameButton", menu.ChangeNameButton), ("NameBack", menu.NameBack), ("WatchVideoCash", menu.WatchVideoCash));
        // Each lambda passes a fixed index, so the Soldierbutton2 object calls Soldierbutton(2).
        Panel(menu, "soldierPanel", canvas, false, ("Soldierbutton0", () => menu.Soldierbutton(0)), ("Soldierbutton1", () => menu.Soldierbutton(1)),
            ("Soldierbutton2", () => menu.Soldierbutton(2)), ("Soldierbutton3", () => menu.Soldierbutton(3)), ("SoldierBack", menu.SoldierBack));
        GameObject guns = Panel(menu, "GunSelection", canvas, false, ("GunsBack", menu.GunsBack));
        GameObject levels = Panel(menu, "levelselection", canvas, false, ("LevelsBack", menu.LevelsBack));
        // Range(1, 3) yields 1, 2 and 3, giving buttons Level1 to Level3 that call
        // onLevelButtonClicked with their own number; they start non-interactable, so a click
        // command only prints that they are not interactable until a script turns them on.
        Set(menu, "levelButtons", Enumerable.Range(1, 3).Select(n => Locked(levels, "Level" + n, () => menu.onLevelButtonClicked(n), false)).ToArray());
        GameObject store = Panel(menu, "storePanel", canvas, false, ("StoreBack", menu.StoreBack));
        INappManager inApp = store.AddComponent<INappManager>();
        // The foreach variable is fresh on each iteration in C#, so each store button buys its own
        // product id.
        foreach (string product in new[] { "cp_1", "cp_2", "cp_3", "remove_ads", "unlock_all" }) Btn(store, product, () => inApp.PurchaseProduct(product));
        // Panel returns settingPanel after filling that field, and the slider child under it fills
        // mainSlider.
        Set(menu, "mainSlider", Add<Slider>(Obj("mainSlider", Panel(menu, "settingPanel", canvas, false))));
        Panel(menu, "ratePanel", canvas, false, ("RateYes", menu.RateYes), ("RateNo", menu.RateNo));
        Panel(menu, "MoreGamesPanel", canvas, false, ("MoreYes", menu.MoreYes), ("MoreNo", menu.MoreNo));
        Panel(menu, "Privacypanel", canvas, false, ("PrivacyYes", menu.PrivacyYes), ("PrivacyNo", menu.PrivacyNo));
        Panel(menu, "exitPanel", canvas, false, ("ExitYes", menu.ExitYes), ("ExitNo", menu.ExitNo));
        Set(menu, "nameValue", Add<InputField>(Obj("nameValue", Panel(menu, "NickNamePanel", canvas, false, ("NameNext", menu.NameNext)))));
        Panel(menu, "ConnectionLostPanel", canvas, false, ("ConnectionLostContinue", menu.ConnectionLostContinue));
        Panel(menu, "Unlock_AllPanel", canvas, false, ("Unlock_yes", menu.Unlock_yes), ("Unlock_No", menu.Unlock_No), ("Unlock_AllSuccess", menu.Unlock_AllSuccess));
        Panel(menu, "languagePopUp", canvas, false, ("LanguageBack", menu.LanguageBack));
        Panel(menu, "lbPanel", canvas, false);
        Panel(menu, "LoadingPanel", canvas, false);
        // The tag lets FindGameObjectWithTag("SoundController") find this object, but only while
        // the canvas is active.
        Obj("SoundController", canvas, true, typeof(AudioSource)).tag = "SoundController";

        GunSelectionScript shop = guns.AddComponent<GunSelectionScript>();
        GameObject inAppPanel = Obj("INAppPurchasePanel", guns, false);
        // The five arrays are parallel by index: index 2, for example, is Rifle with zoom 0.5,
        // grip 0.6, damage 0.6 and price 1000, and its button Gun2 calls SelectGunFunction(2).
        // InappPanels are InappPanel1 to InappPanel4, all hidden under INAppPurchasePanel.
        Add(shop, "GunSprite", Enumerable.Range(0, 5).Select(i => new Sprite { name = "Gun" + i + "Sprite" }).ToArray(),
            "GunNames", new[] { "Pistol", "SMG", "Rifle", "Shotgun", "Sniper" },
            "zoomValues", new[] { 0.1f, 0.3f, 0.5f, 0.4f, 1f }, "GripValues", new[] { 0.9f, 0.7f, 0.6f, 0.5f, 0.4f },
            "DamageValues", new[] { 0.2f, 0.4f, 0.6f, 0.8f, 1f }, "price", new[] { 0, 500, 1000, 1500, 2000 },
            "GunButtons", Enumerable.Range(0, 5).Select(i => Locked(guns, "Gun" + i, () => shop.SelectGunFunction(i), true).gameObject).ToArray(),
            "ContinueInputButton", Btn(guns, "ContinueButton", shop.ContinueButton),
            "PurchaseInputButton", Btn(guns, "UnlockGun", shop.UnlockGun).gameObject,
            "levelSelection", levels, "INAppPurchasePanel", inAppPanel,
            "InappPanels", Enumerable.Range(1, 4).Select(i => Obj("InappPanel" + i, inAppPanel, false)).ToArray());
        // Fill runs last so it sees only the fields the lines above left null; its placeholders
        // become children of each script's own object, inside hidden panels too.
        Fill(canvas);
    }

    static void GamePlay()
    {
        GameObject root = Obj("GamePlay", null);
        GameObject hud = Obj("HUD", root);
        Obj("ObjectPool", root, true, typeof(AzuObjectPool));

        GameObject player = Obj("Player", root);
        player.tag = "Player";
        // Pistol and Sniper are owned and Rifle is not; this array order is the weaponOrder slot
        // order, so slot 2 is the sniper that gets the zoom value and that GameManager receives
        // below.
        GameObject[] weapons = { Weapon(player, "Pistol", true, false), Weapon(player, "Rifle", false, false), Weapon(player, "Sniper", true, true) };
        weapons[2].GetComponent<WeaponBehavior>().arr_zoomFOV.Add(40);
        // FPSWalker gets the player's capsule collider and PlayerWeapons the weapon array, and
        // both components are then handed to FPSPlayer's fields.
        Add(player.AddComponent<FPSPlayer>(), "FPSWalkerComponent", Add<FPSWalker>(player, "capsule", player.AddComponent<CapsuleCollider>()),
            "PlayerWeaponsComponent", Add<PlayerWeapons>(player, "weaponOrder", weapons));
        player.AddComponent<BombPlantDiffuseHandler>();
        Add<BombPlantingController>(player, "bomb", Obj("Bomb", player, false));
        // The MainCamera tag is what Camera.main searches for; MotionBlur is attached but switched
        // off.
        GameObject view = Obj("MainCamera", player, true, typeof(Camera), typeof(MotionBlur));
        view.tag = "MainCamera";
        view.GetComponent<MotionBlur>().enabled = false;
        Add<CameraControl>(view, "playerObj", player);

        GameObject levels = Obj("Levels", root);
        // Level2 is built first, so it comes first under Levels, but the Levels array below lists
        // Level1 first, so index 0 is Level1.
        GameObject level2 = Level(levels, "Level2", true, "Pick up the bomb, plant it and kill every enemy", 2, new Vector3(2, 0, 2));
        GameObject pickup = Obj("BombPickUp", level2, true, typeof(BoxCollider), typeof(BombPickUp));
        // Stub positions are plain world values that do not follow the parent, so the Decal and
        // Arrow children stay at the origin while the pickup sits at (5, 0, 5).
        pickup.transform.position = new Vector3(5, 0, 5);
        GameObject decal = Obj("Decal", pickup);
        Add<FadeOutDecals>(decal, "parentObj", decal, "parentObjTransform", decal.transform);
        GameObject arrow = Obj("Arrow", pickup);
        Add<ArrowObject>(arrow, "myRigidbody", Add<Rigidbody>(arrow, "isKinematic", true), "myBoxCol", Add<BoxCollider>(arrow, "isTrigger", true));
        GameObject site = Obj("BombPlant", level2, true, typeof(MapMarker));
        site.tag = "BombPlant";
        // Under the stub's trigger rule, a collider touches this trigger only while its position
        // is less than 1 unit from (30, 0, 0).
        site.transform.position = new Vector3(30, 0, 0);
        Add<BoxCollider>(site, "isTrigger", true);

        GameController game = Obj("GameController", root).AddComponent<GameController>();
        // The materials are named Soldier0Material to Soldier3Material; the two meshes are Body
        // and Arms, created as children of the player.
        Add(game, "player", player, "Levels", new[] { Level(levels, "Level1", false, "Kill all 3 enemies", 3, new Vector3(1, 0, 1)), level2 },
            "playerMaterials", Enumerable.Range(0, 4).Select(i => new Material { name = "Soldier" + i + "Material" }).ToArray(),
            "playerMeshes", new[] { "Body", "Arms" }.Select(n => Add<SkinnedMeshRenderer>(Obj(n, player))).ToArray());
        // press pairs a button name with onButtonClicked of that same name, so Restart under both
        // pausePanel and overPanel sends "Restart"; if both were active, a click command would
        // pick the one created first.
        Func<string, (string, UnityAction)> press = v => (v, () => game.onButtonClicked(v));
        Btn(hud, "Pause", () => game.onButtonClicked("Pause"));
        Panel(game, "pausePanel", hud, false, press("Resume"), press("Restart"), press("Home"));
        Panel(game, "completedPanel", hud, false, press("Next"), press("Home"));
        Panel(game, "overPanel", hud, false, press("Restart"), press("Home"));
        GameObject objective = Panel(game, "objectivePanel", hud, true, press("Continue"));
        Add<playingTextUpdated>(objective, "letterPause", 0.05f);

        // Entry i of Zarrays holds 30 - i, 20 - i and 10 - i, so entry 2 is {28, 18, 8}.
        GameManager manager = Add<GameManager>(Obj("GameManager", root), "_sniper", weapons[2],
            "Zarrays", Enumerable.Range(0, 5).Select(i => new zoomArrays { zValues = new[] { 30f - i, 20f - i, 10f - i } }).ToArray());
        Btn(hud, "ZoomToggle", () => manager.ZoomToggle("Zoom"));
        Obj("GunsSelection", root, true, typeof(GunsSelection));
        Obj("MenuHandler", root, true, typeof(MenuHandler));

        GameObject screen = Obj("LootBoxScreen", hud);
        GameObject window = Obj("Window", Obj("Popup", screen, false));
        GameObject watch = Obj("pnl_WatchVideo", window, false), collect = Obj("pnl_CollectReward", window, false), noVideo = Obj("pnl_NoVideo", window, false);
        // Buttons made without a click action have an empty onClick, so clicking them does nothing
        // until a script adds a listener; OpenBox starts hidden.
        LootBoxScreen lootBoxScreen = Add<LootBoxScreen>(screen, "btn_OpenBox", Btn(screen, "OpenBox", null, false), "btn_Cancel", Btn(window, "Cancel"),
            "btn_WatchVideo", Btn(watch, "WatchVideo"), "btn_CollectReward", Btn(collect, "Collect"), "btn_OK", Btn(noVideo, "OK"),
            "img_Prize", Add<Image>(Obj("img_Prize", collect)), "pnl_WatchVideo", watch, "pnl_CollectReward", collect, "pnl_NoVideo", noVideo);
        Box(root, "LootBox1", new Vector3(10, 0, 0), GiftType.GameWeapon, lootBoxScreen);
        Box(root, "LootBox2", new Vector3(20, 0, 0), GiftType.Health, lootBoxScreen);

        // With sizeDelta 200 by 100, GetLocalCorners gives corners at x = ±100 and y = ±50 around
        // the centred pivot.
        GameObject map = Obj("InnerMap", hud, true, typeof(RectTransform), typeof(Image), typeof(InnerMap));
        ((RectTransform)map.transform).sizeDelta = new Vector2(200, 100);
        Obj("MapArrow", map, true, typeof(RectTransform), typeof(Image), typeof(MapArrow));
        Fill(root);
    }

    /// <summary>
    /// Each weapon gets an active model child named after it, such as PistolModel, as its
    /// weaponMesh.
    /// </summary>
    static GameObject Weapon(GameObject player, string name, bool owned, bool sniper)
    {
        GameObject weapon = Obj(name, player);
        Add<WeaponBehavior>(weapon, "haveWeapon", owned, "isSniper", sniper, "weaponMesh", Obj(name + "Model", weapon));
        return weapon;
    }

    /// <summary>
    /// The level starts hidden; its spawn point is placed at spawn, and its enemies Enemy1 to
    /// EnemyN are active children, so they appear once the level is shown.
    /// </summary>
    static GameObject Level(GameObject parent, string name, bool bombLevel, string objective, int enemies, Vector3 spawn)
    {
        GameObject level = Obj(name, parent, false);
        GameObject spawnPoint = Obj("SpawnPoint", level);
        spawnPoint.transform.position = spawn;
        Add<LevelController>(level, "spawnPoint", spawnPoint.transform, "isBombLevel", bombLevel, "ObjectiveText", objective,
            "enemies", Enumerable.Range(1, enemies).Select(i => Obj("Enemy" + i, level)).ToArray());
        return level;
    }

    /// <summary>
    /// A loot box at a position: its trigger, animator (off), particles and gifts.
    /// </summary>
    public static LootBoxController Box(GameObject parent, string name, Vector3 position, GiftType gift, LootBoxScreen screen)
    {
        // The Animator is added disabled and then passed to the controller as anim_Box.
        GameObject box = Obj(name, parent, true, typeof(Animator));
        box.transform.position = position;
        box.GetComponent<Animator>().enabled = false;
        Add<BoxCollider>(box, "isTrigger", true);
        Obj("Particles", box, true, typeof(ParticleSystem));
        // Every box gets this same gift table; only the gift kind, the prize sprite's name and the
        // position differ between calls.
        GameGifts gifts = new GameGifts
        {
            digitalCurrency = new GameCurrency { gameCurrencyKey = "CashEarned", min_CurrenyLimit = 100, max_CurrencyLimit = 200 },
            weapon = new GameWeapon { gameWeaponKey = "weapon", weaponIndex = 1 },
            grenade = new GameGrenade { gameGrenadeKey = GameConfiguration.grenadeAmo, min_GrenadeLimit = 1, max_GrenadeLimit = 4 },
            health = new PlayerHealth { playerHealthKey = "health", min_LimitHealth = 10, max_LimitHealth = 30 }
        };
        return Add<LootBoxController>(box, "gift", gift, "gifts", gifts, "spr_gift", new Sprite { name = name + "Prize" },
            "anim_Box", box.GetComponent<Animator>(), "looBoxScreen", screen);
    }

    static GameObject Obj(string name, GameObject parent, bool active = true, params Type[] components)
    {
        // The constructor attaches the listed component types in order; RectTransform among them
        // makes the transform itself a RectTransform rather than an extra component.
        GameObject g = new GameObject(name, components);
        if (parent) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    // A panel, titled with its name, with its buttons; it fills the owner's field of that name.
    static GameObject Panel(Component owner, string field, GameObject parent, bool active, params (string name, UnityAction click)[] buttons)
    {
        // The panel carries a Text titled with its own name, so Show lists an active panel as
        // "name: name". The owner must declare an instance field with exactly this name, because
        // Set hands GetField's result straight to SetValue.
        GameObject panel = Obj(field, parent, active);
        Add<Text>(panel, "text", field);
        foreach (var button in buttons) Btn(panel, button.name, button.click);
        Set(owner, field, panel);
        return panel;
    }

    static Button Btn(GameObject parent, string name, UnityAction click = null, bool active = true)
    {
        // The button takes its object's name, which is what the click command matches.
        Button button = Obj(name, parent, active).AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    // A button with its lock as child 1.
    static Button Locked(GameObject parent, string name, UnityAction click, bool interactable)
    {
        Button button = Btn(parent, name, click);
        button.interactable = interactable;
        Obj("Label", button.gameObject);
        // Creation order makes Label child 0 and Lock child 1, so GetChild(1) returns the lock.
        Obj("Lock", button.gameObject);
        return button;
    }

    static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        return Add(g.AddComponent<T>(), fields);
    }

    // Sets fields by name, serialized or public, as the engine does when it loads a scene.
    static T Add<T>(T component, params object[] fields)
    {
        // Arguments alternate field name and value. Values are stored as is by reflection, so each
        // must already have the field's exact type, such as int[] for price.
        for (int i = 0; i < fields.Length; i += 2) Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static void Set(object component, string field, object value)
    {
        // GetField with NonPublic does not return private fields declared in a base class, so only
        // fields of the type itself or non-private inherited ones can be set here.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    // Placeholders for empty serialized fields: a hidden object titled with its name, an object with the
    // component, or blank art.
    static void Fill(GameObject root)
    {
        // Inactive objects are included. A field is filled only if it is public or marked
        // SerializeField, its type derives from UnityEngine.Object and it is still null, so arrays
        // and value fields are left alone.
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.GetValue(mb) == null)
                    f.SetValue(mb, Placeholder(f, mb.gameObject));
    }

    static object Placeholder(FieldInfo f, GameObject owner)
    {
        // A missing GameObject becomes a hidden child whose Text holds the field name.
        if (f.FieldType == typeof(GameObject)) return Add<Text>(Obj(f.Name, owner, false), "text", f.Name).gameObject;
        if (f.FieldType == typeof(Transform)) return Obj(f.Name, owner).transform;
        // For any other component type, a new active child gets that component added.
        if (typeof(Component).IsAssignableFrom(f.FieldType)) return Obj(f.Name, owner).AddComponent(f.FieldType);
        // Anything else, such as a Sprite, Material or AudioClip, is created directly and named
        // after the field.
        UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
        art.name = f.Name;
        return art;
    }
}
