/*
 * Persists game state through Easy Save (ES2), one key per value, and restores it at startup. Each
 * Save method reads its value from the live managers. Load writes the values back into them, falls
 * back to defaults for absent keys, and reports whether a player save exists. Awake keeps one
 * instance reachable through the static field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataMgr : MonoBehaviour {
    public static DataMgr instance = null;

    public const string CMVIEWDATE = "cmViewDate";
    const string PLACE = "currentPlace";
    const string ENHANCE = "enhanceStone";
    const string EQUIP = "equips";
    const string CLEARPLACE = "clearedPlaces";
    const string FIRSTCLEARPLACE = "firstClearedPlaces";
    const string DIAMOND = "diamond";
    const string PLAYERS = "players";
    const string MONEY = "money";
    const string BATTLERESULTS = "battleResults";
    const string LANGUAGE = "language";
    const string ONETIMEDIA = "oneTimeDiamond";
    const string REBIRTH = "rebirth";

    /// <summary>
    /// The first DataMgr to wake becomes the instance; any later one destroys its own GameObject.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    GameManager GM { get { return GameManager.instance; } }

    public void SaveCurrentPlace() {
        ES2.Save(BattleMgr.instance.currentPlace.ID, PLACE);
    }

    public void SaveCM() {
        // The DateTime is stored as its ToBinary long value.
        ES2.Save(BattleMgr.instance.cmLastView.ToBinary(), CMVIEWDATE);
    }

    public void SaveEnhance() {
        ES2.Save(GM.inventoryManager.enhanceStoneNum, ENHANCE);
    }

    public void SaveEquip() {
        ES2.Save(GM.inventoryManager.equips, EQUIP);
    }

    public void SaveClearPlace() {
        // The set is saved as a list; Load rebuilds the HashSet from it.
        ES2.Save(GM.placeManager.clearedPlaceIds.ToList(), CLEARPLACE);
    }

    public void SaveFirstClearPlace() {
        ES2.Save(GM.placeManager.firstClearedPlaceIds.ToList(), FIRSTCLEARPLACE);
    }

    public void SaveDiamond() {
        ES2.Save(GM.inventoryManager.diamond, DIAMOND);
    }

    //プレイヤー、所持金、戦闘記録
    public void SaveBattleInfo() {
        ES2.Save(GM.playerManager.players, PLAYERS);
        ES2.Save(GM.inventoryManager.money, MONEY);
        ES2.Save(BattleMgr.instance.battleResultMgr.battleResults.ToList(), BATTLERESULTS);
    }

    public void SaveLanguage() {
        ES2.Save(LocalizeMgr.instance.lang, LANGUAGE);
    }

    public void SaveOneTimeDiamond() {
        ES2.Save(GM.purchasedOneTimeDia, ONETIMEDIA);
    }

    public void SaveRebirth() {
        ES2.Save(GM.rebirthManager.ConvertSave(), REBIRTH);
    }

    public bool LoadLanguage() {
        if (!ES2.Exists(LANGUAGE)) {
            return false;
        }
        LocalizeMgr.instance.lang = ES2.Load<LocalizeMgr.Lang>(LANGUAGE);
        return true;
    }

    //セーブが無ければfalse(新規ゲーム)
    public bool Load() {
        InventoryManager inventory = GM.inventoryManager;
        //ダイヤは最初の戦闘が終わる前にも保存される
        inventory.diamond = Load(DIAMOND, 0);
        GM.purchasedOneTimeDia = Load(ONETIMEDIA, false);
        // No players key means no save. The diamond count and the one-time flag have already been
        // read by this point, so they carry over into a new game.
        if (!ES2.Exists(PLAYERS)) {
            return false;
        }
        PlaceManager placeMgr = GM.placeManager;
        //装備より先にプレイヤー
        GM.playerManager.players = ES2.LoadList<Player>(PLAYERS);
        inventory.money = Load(MONEY, 0);
        inventory.enhanceStoneNum = Load(ENHANCE, 0);
        // A missing place key passes id 0 to FindById.
        BattleMgr.instance.currentPlace = placeMgr.FindById(Load(PLACE, 0));
        placeMgr.clearedPlaceIds = new HashSet<int>(LoadList<int>(CLEARPLACE));
        placeMgr.firstClearedPlaceIds = new HashSet<int>(LoadList<int>(FIRSTCLEARPLACE));
        inventory.equips = LoadList<Equip>(EQUIP);
        // EquipFromSave and RemoveUnknownEquips work on the equips list just assigned, so they
        // must come after it.
        inventory.EquipFromSave();
        inventory.RemoveUnknownEquips();
        // Results go through the manager's Add one by one rather than replacing its collection.
        LoadList<BattleResult>(BATTLERESULTS).ForEach(BattleMgr.instance.battleResultMgr.Add);
        if (ES2.Exists(REBIRTH)) {
            GM.rebirthManager.Load(ES2.LoadList<int>(REBIRTH));
        }
        return true;
    }

    /// <summary>
    /// Returns defaultValue when the key is absent, so Load(MONEY, 0) gives 0 on a save without
    /// money.
    /// </summary>
    T Load<T>(string key, T defaultValue) {
        return ES2.Exists(key) ? ES2.Load<T>(key) : defaultValue;
    }

    /// <summary>
    /// An absent key yields an empty list, so the HashSet constructors and the ForEach call in Load
    /// never see null.
    /// </summary>
    List<T> LoadList<T>(string key) {
        return ES2.Exists(key) ? ES2.LoadList<T>(key) : new List<T>();
    }
}
