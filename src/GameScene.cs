/*
 * Builds the whole scene in code: the GameManager with its managers and database tables, the
 * battle objects and their position grid, every prefab the game clones, the top menu and purchase
 * buttons, and the other screens. Objects are made by name through helper methods. Prefabs are
 * flagged through MakePrefab and kept unparented, and menu buttons switch which screen is active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The game's scene. In Unity the editor holds its objects and wired fields; here it is built in
/// code, by the host (example/) and by the tests alike.
/// </summary>
public static partial class GameScene {
    /// <summary>
    /// Parallel to menus: menu i shows screen i, so both arrays must keep the same order and
    /// length.
    /// </summary>
    static readonly string[] screens = { "BattleScreen", "MapScreen", "InventoryScreen", "StatusScreen", "FormationScreen", "SettingScreen" };
    static readonly string[] menus = { "MenuBattle", "MenuMap", "MenuItem", "MenuStatus", "MenuFormation", "MenuSetting" };

    //シーンを作る: オブジェクトとフィールドがそろってからAwake
    public static void Load() {
        Host.BeginScene();
        // The managers sit as components on the GameManager object itself.
        var gm = Make<GameManager>("GameManager");
        var g = gm.gameObject;
        gm.playerManager = g.AddComponent<PlayerManager>();
        gm.inventoryManager = g.AddComponent<InventoryManager>();
        gm.placeManager = g.AddComponent<PlaceManager>();
        gm.rebirthManager = g.AddComponent<RebirthManager>();
        var db = Make("GeneralDB", g);
        db.AddComponent<ActiveSkillDB>();
        db.AddComponent<EffectDB>();
        db.AddComponent<EnemyDB>();
        db.AddComponent<EquipDB>();
        db.AddComponent<JobDB>();
        db.AddComponent<LvDB>();
        db.AddComponent<PlaceDB>();
        db.AddComponent<PlayerDB>();
        db.AddComponent<PassiveSkillDB>();
        // GeneralDB shares its object with the table components added above.
        gm.generalDB = db.AddComponent<GeneralDB>();
        Make<DataMgr>("DataMgr");
        Make<LocalizeDB>("LocalizeDB", Make<LocalizeMgr>("LocalizeMgr").gameObject);
        Make<SoundManager>("SoundManager");

        var canvas = Make("Canvas");
        gm.canvas = canvas;
        // Made without MakeScreen, so the battle screen is the only one active at start.
        var battle = Make(screens[0], canvas);
        var bm = Make<BattleMgr>("BattleMgr");
        var b = bm.gameObject;
        var log = b.AddComponent<BattleLogManager>();
        var pos = b.AddComponent<PositionMgr>();
        pos.playerPosition = new List<GameObject>();
        pos.enemyPosition = new List<GameObject>();
        //3x3の位置、味方は右、敵は左
        for (int i = 0; i < 9; i++) {
            pos.playerPosition.Add(Make("PlayerPos" + (i + 1), b));
            pos.enemyPosition.Add(Make("EnemyPos" + (i + 1), b));
            // i / 3 is integer division: i = 0 gives (2, 1), i = 4 gives (3, 0) and i = 8 gives
            // (4, -1); enemies mirror the x value.
            pos.playerPosition[i].transform.localPosition = new Vector3(2f + i / 3, 1f - i % 3, 0f);
            pos.enemyPosition[i].transform.localPosition = new Vector3(-2f - i / 3, 1f - i % 3, 0f);
        }
        b.AddComponent<TargetMgr>();
        b.AddComponent<BattleResultMgr>();
        bm.adInitialize = b.AddComponent<MediationAdsInitializer>();
        var sem = b.AddComponent<StatusEffectManager>();

        bm.placeName = MakeText("PlaceName", battle);
        bm.expPerHour = MakeText("ExpPerHour", battle);
        bm.moneyPerHour = MakeText("MoneyPerHour", battle);
        log.logParent = Make("BattleLog", battle);
        var next = MakeText("PopupNext", battle).gameObject;
        next.AddComponent<CanvasGroup>();
        // popupNextPanel is non-public, so it is set by reflection; renaming that field breaks
        // this line at run time.
        typeof(BattleMgr).GetField("popupNextPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bm, next);
        bm.bossAppearPanel = Make<CanvasGroup>("BossAppear", battle).gameObject;
        bm.bossAppearPanel.SetActive(false);
        MakeButton("BossButton", battle, () => BattleMgr.instance.TapBoss());
        bm.cmBtn = MakeButton("AdButton", battle, () => BattleMgr.instance.TapDouga()).gameObject;
        bm.cmBtn.SetActive(false);
        bm.battleCam = Make<Camera>("BattleCamera", battle);
        bm.battleObjParent = Make("BattleField", battle);
        bm.battleBg = Make<SpriteRenderer>("BattleBG", bm.battleObjParent);
        bm.overlayParent = Make("Overlay", battle);

        //プレハブ
        bm.damagePopupPrefab = TextPrefab("DamagePopup", "Damage");
        bm.skillNamePopupPrefab = TextPrefab("SkillNamePopup", "SkillName");
        bm.levelupPopupPrefab = SelfDestroying(TextPrefab("LevelUpPopup", "LevelUp"), 1.0f);
        // The popup's text is localized through the RE_LVUP id.
        bm.levelupPopupPrefab.GetComponentInChildren<Text>().gameObject.AddComponent<TextLocalizer>().id = "RE_LVUP";
        var overlay = Make<OverLayPanel>("OverlayPanel");
        overlay.statusEffectContainer = Make("StatusEffects", overlay.gameObject);
        // The one overlay panel serves as overlayPanelPrefab for both character prefabs, and
        // CharacterScr.Init clones it for each character.
        bm.playerPrefab = CharacterPrefab("Player", overlay.gameObject);
        bm.enemyPrefab = CharacterPrefab("Enemy", overlay.gameObject);
        bm.hpbarPrefab = MakePrefab(MakeImage("HpBar", null).gameObject);
        // The numbers given to SelfDestroying are animation lengths in seconds: 1.0 for the
        // level-up popup, 0.5 for the attack and crit effects and 0.3 for the weapon move.
        bm.attackEffectPrefab = SelfDestroying(MakePrefab(Make("AttackEffect")), 0.5f);
        bm.critEffectPrefab = SelfDestroying(MakePrefab(Make("CritEffect")), 0.5f);
        bm.guardEffectPrefab = MakePrefab(MakeImage("GuardEffect", null).gameObject);
        bm.weaponMovePrefab = SelfDestroying(MakePrefab(MakeImage("WeaponMove", null).gameObject), 0.3f);
        var logLine = MakeText("Log", null);
        // Log lines carry the LogText tag.
        logLine.gameObject.tag = "LogText";
        log.logPrefab = MakePrefab(logLine.gameObject);
        var icon = Make<StatusEffectIcon>("StatusIcon");
        icon.img = icon.gameObject.AddComponent<Image>();
        sem.iconPrefab = MakePrefab(icon.gameObject);
        var confirm = Make<Confirmation>("Confirmation");
        confirm.message = MakeText("Message", confirm.gameObject);
        confirm.OK = MakeButton("OK", confirm.gameObject);
        confirm.Cancel = MakeButton("Cancel", confirm.gameObject);
        gm.confirmationPrefab = MakePrefab(confirm.gameObject);

        gm.inventoryManager.moneyTxt = MakeText("Money", canvas);
        gm.inventoryManager.diamondTxt = MakeText("Diamond", canvas);
        for (int i = 0; i < menus.Length; i++) {
            string screen = screens[i];
            // screen is copied on each pass. Without the copy, a lambda reading screens[i] would
            // see the shared loop index after the loop, where i is 6 and out of range.
            MakeButton(menus[i], canvas, () => ShowScreen(canvas, screen));
        }
        string[] dias = { IAPManager.Dia1, IAPManager.Dia2, IAPManager.Dia3, IAPManager.Dia4, IAPManager.DiaSP };
        string[] diaNames = { "Dia1", "Dia2", "Dia3", "Dia4", "DiaSP" };
        for (int i = 0; i < dias.Length; i++) {
            string id = dias[i];
            // iapManager is looked up at tap time because it is only assigned in
            // GameManager.Start; id is copied per pass for the same reason as screen above.
            MakeButton(diaNames[i], canvas, () => GameManager.instance.iapManager.controller.InitiatePurchase(id));
        }
        BuildScreens(canvas);
        Host.EndScene();
    }

    //メニュー: 選んだ画面だけを表示する
    static void ShowScreen(GameObject canvas, string screen) {
        SoundManager.instance.PlayButtonSE();
        foreach (Transform t in canvas.transform) {
            if (screens.Contains(t.name)) {
                t.gameObject.SetActive(t.name == screen);
            }
        }
    }

    /// <summary>
    /// Returns the same object after Host flags it, so calls can be chained.
    /// </summary>
    static GameObject MakePrefab(GameObject go) {
        Host.MarkPrefab(go);
        return go;
    }

    //アニメーションの終わりのイベントで消える
    static GameObject SelfDestroying(GameObject go, float length) {
        // SelfDestroy pairs with the animation's end event named Suicide, and length sets when
        // that event fires.
        go.AddComponent<SelfDestroy>();
        var anim = go.AddComponent<Animation>();
        anim.length = length;
        anim.eventFunction = "Suicide";
        return go;
    }

    static GameObject TextPrefab(string name, string textName) {
        var go = Make(name);
        MakeText(textName, go);
        return MakePrefab(go);
    }

    static GameObject CharacterPrefab(string name, GameObject overlayPanel) {
        var go = Make(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CharacterScr>().overlayPanelPrefab = MakePrefab(overlayPanel);
        return MakePrefab(go);
    }

    //名前付きのオブジェクトを作る
    public static GameObject Make(string name, GameObject parent = null) {
        var go = new GameObject(name);
        if (parent != null) {
            // worldPositionStays false keeps the local transform as it was made.
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    public static T Make<T>(string name, GameObject parent = null) where T : Component {
        return Make(name, parent).AddComponent<T>();
    }

    public static Text MakeText(string name, GameObject parent, string text = "") {
        var t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image MakeImage(string name, GameObject parent) {
        return Make<Image>(name, parent);
    }

    /// <summary>
    /// A null onClick adds no listener; the Confirmation OK and Cancel buttons are made this way
    /// and get their listeners in Confirmation.Init.
    /// </summary>
    public static Button MakeButton(string name, GameObject parent, UnityAction onClick = null) {
        var b = Make<Button>(name, parent);
        if (onClick != null) {
            b.onClick.AddListener(onClick);
        }
        return b;
    }
}
