/*
 * Runs the map panel. Opening it rebuilds one icon per place row and marks the current battle
 * place. Tapping an icon either lists a town's hires and shop equipment or moves the battle there.
 * A place whose prerequisite is not yet cleared only shows a notice. The hire and purchase
 * handlers check first, then charge money, add the player or equip, and save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapCtr : MonoBehaviour {
    public static MapCtr instance;
    public GameObject iconParent;
    public GameObject listParent;
    public GameObject iconPrefab;
    public GameObject hirePrefab;
    public GameObject buyPrefab;
    List<MapIconTgl> icons = new List<MapIconTgl>();
    List<GameObject> rows = new List<GameObject>();

    void Awake() {
        instance = this;
    }

    //開くたびにアイコンを作り直す(転生でクリア済みが消える)
    void OnEnable() {
        // Emptying the list is what makes Show rebuild, because Show creates icons only when none
        // exist.
        icons.ForEach(i => Destroy(i.gameObject));
        icons.Clear();
        Show();
    }

    //マップアイコン: クリア済みと現在地
    public void Show() {
        // Calls from TapIcon find icons present and only refresh them.
        if (icons.Count == 0) {
            foreach (var r in GameManager.instance.generalDB.placeDB.Rows) {
                var go = GameScene.Row(iconPrefab, iconParent, "Place_" + r._placeId);
                var icon = go.GetComponent<MapIconTgl>();
                icon.placeId = r._placeId;
                string name = GameManager.instance.placeManager.FindById(r._placeId).Name;
                // The true argument includes inactive Text children, so every state of the icon
                // gets the name.
                foreach (var t in go.GetComponentsInChildren<Text>(true)) {
                    t.text = name;
                }
                icons.Add(icon);
            }
        }
        icons.ForEach(i => i.Init());
        // Requires BattleMgr.instance.currentPlace to be set, since ChangeBattlePlace reads its
        // ID.
        ChangeBattlePlace(BattleMgr.instance.currentPlace);
    }

    public void ChangeBattlePlace(Place place) {
        // Only the icon whose placeId equals the place's ID shows its current marker; all others
        // hide it.
        icons.ForEach(i => i.current.SetActive(i.placeId == place.ID));
    }

    public void TapIcon(int placeId) {
        var gm = GameManager.instance;
        var place = gm.placeManager.FindById(placeId);
        // OpenPlaceId 0 means there is no prerequisite. Otherwise the prerequisite must be in
        // clearedPlaceIds, which SettingCtr.TapRebirth empties, so places lock again after a
        // rebirth.
        if (place.OpenPlaceId != 0 && !gm.placeManager.clearedPlaceIds.Contains(place.OpenPlaceId)) {
            gm.Nortification(LocalizeMgr.instance.Get("NEEDWIN"));
            return;
        }
        // Old rows are removed here, so tapping a battle place leaves the list empty.
        GameScene.Clear(rows);
        if (place.IsTown) {
            //雇える仲間と買える装備
            foreach (int id in place.hirePlayerIds) {
                var p = new Player(gm.generalDB.FindPlayerStatsById(id), -1);
                var go = GameScene.Row(hirePrefab, listParent, "Hire_" + id, rows);
                go.GetComponent<HirePlayerSelectTgl>().Init(p);
                go.GetComponentInChildren<Text>().text = p.Name + " " + p.Price.WithComma();
            }
            foreach (int id in place.purchaseIds) {
                // Shop entries are shown at Normal rarity, the same rarity TapPurchase gives the
                // copy that is bought.
                var e = new Equip(gm.generalDB.FindEquipById(id), Item.Rarity.Normal, null);
                var go = GameScene.Row(buyPrefab, listParent, "Buy_" + id, rows);
                go.GetComponent<HirePlayerSelectTgl>().Init(e);
                go.GetComponent<PurchasableTgl>().Init(e);
            }
            return;
        }
        // The battle is stopped before the place changes and then started again. Show then moves
        // the current marker to the new place.
        BattleMgr.instance.Stop();
        BattleMgr.instance.SetPlace(place);
        BattleMgr.instance.Init();
        Show();
    }

    public void TapHirePlayer(Player player) {
        var gm = GameManager.instance;
        bool jp = LocalizeMgr.instance.IsJP;
        // Membership is checked first, so a refused hire never reaches SpentMoney.
        if (gm.playerManager.IsAlreadyMember(player)) {
            gm.Nortification(jp ? "すでに仲間です" : "Already hired");
            return;
        }
        if (!gm.inventoryManager.SpentMoney(player.Price)) {
            gm.Nortification(jp ? "お金が足りません" : "Not enough money");
            return;
        }
        gm.playerManager.AddPlayer(player);
        gm.Nortification(jp ? player.Name + "が仲間になりました" : player.Name + " joined");
        DataMgr.instance.SaveBattleInfo();
    }

    public void TapPurchase(Equip equip) {
        var gm = GameManager.instance;
        var inv = gm.inventoryManager;
        bool jp = LocalizeMgr.instance.IsJP;
        // A full inventory is rejected before SpentMoney is called.
        if (inv.IsMax()) {
            gm.Nortification(jp ? "持ち物がいっぱいです" : "Inventory is full");
            return;
        }
        if (!inv.SpentMoney(equip.Price)) {
            gm.Nortification(jp ? "お金が足りません" : "Not enough money");
            return;
        }
        // A new Equip is built from the sheet row instead of adding the displayed one, so each
        // purchase is a separate item.
        inv.AddEquip(new Equip(gm.generalDB.FindEquipById(equip.ID), Item.Rarity.Normal, null));
        gm.Nortification(jp ? equip.Name + "を購入しました" : "Bought " + equip.Name);
        DataMgr.instance.SaveEquip();
        DataMgr.instance.SaveBattleInfo();
    }
}
