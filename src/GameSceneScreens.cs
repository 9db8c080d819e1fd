/*
 * Builds the map, inventory, status, formation and settings screens under the canvas, each
 * starting hidden, and wires each controller to its list parents, texts and row prefabs. Row
 * clones a prefab under a parent, names it and can record it in a list that Clear later destroys
 * and empties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//マップ、持ち物、ステータス、編成、設定の画面
public static partial class GameScene {
    static void BuildScreens(GameObject canvas) {
        // One equip row prefab is shared by the inventory and status lists.
        var row = EquipRow("EquipRow");

        var map = MakeScreen("MapScreen", canvas);
        var mc = map.AddComponent<MapCtr>();
        mc.iconParent = Make("PlaceList", map);
        mc.listParent = Make("ShopList", map);
        var icon = Make<MapIconTgl>("MapIcon");
        icon.cleared = MakeText("Cleared", icon.gameObject).gameObject;
        icon.current = MakeText("Current", icon.gameObject).gameObject;
        // The cleared and current markers start hidden.
        icon.cleared.SetActive(false);
        icon.current.SetActive(false);
        Make<Text>("PlaceLabel", icon.gameObject);
        mc.iconPrefab = MakePrefab(icon.gameObject);
        var hire = Make<HirePlayerSelectTgl>("HireRow");
        hire.img = MakeImage("Img", hire.gameObject);
        Make<Text>("HireName", hire.gameObject);
        mc.hirePrefab = MakePrefab(hire.gameObject);
        var buy = EquipRow("BuyRow");
        // The buy row reuses the equip row layout, adds a toggle of kind Equip, and points that
        // toggle's img at the same image.
        var buyTgl = buy.AddComponent<HirePlayerSelectTgl>();
        buyTgl.kind = HirePlayerSelectTgl.Kind.Equip;
        buyTgl.img = buy.GetComponent<PurchasableTgl>().img;
        mc.buyPrefab = buy;

        var inv = MakeScreen("InventoryScreen", canvas);
        var ic = inv.AddComponent<InventoryCtr>();
        string[] cats = { "Weapon", "Shield", "Helm", "Armor", "Boots", "Accessory", "All" };
        for (int i = 0; i < cats.Length; i++) {
            // Kinds are i + 1, so Weapon is 1 and All is 7; the order of cats decides the mapping.
            Make<EquipCategoryTgl>("Cat_" + cats[i], inv).kind = (Item.Kind)(i + 1);
        }
        SortTgls("Sort_", inv);
        ic.listParent = Make("EquipList", inv);
        ic.rowPrefab = row;

        var st = MakeScreen("StatusScreen", canvas);
        var sc = st.AddComponent<StatusCtr>();
        sc.playerParent = Make("PlayerList", st);
        var pt = Make<PlayerTgl>("PlayerRow");
        pt.img = MakeImage("Img", pt.gameObject);
        pt.partyBG = Make("PartyBG", pt.gameObject);
        Make<Text>("PlayerName", pt.gameObject);
        sc.playerPrefab = MakePrefab(pt.gameObject);
        sc.nameTxt = Make<Text>("StatusName", st);
        sc.lvTxt = Make<Text>("StatusLv", st);
        sc.jobTxt = Make<Text>("StatusJob", st);
        sc.statsTxt = Make<Text>("StatusStats", st);
        SortTgls("StatusSort_", st);
        sc.equipParent = Make("StatusEquipList", st);
        sc.rowPrefab = row;
        // Button labels are localized by id rather than set as text.
        MakeText("EquipLabel", MakeButton("Equip", st, () => StatusCtr.instance.TapEquip()).gameObject).gameObject.AddComponent<TextLocalizer>().id = "EQUIP";
        MakeText("RemoveLabel", MakeButton("Remove", st, () => StatusCtr.instance.TapRemove()).gameObject).gameObject.AddComponent<TextLocalizer>().id = "EQUIP_REMOVE";

        var fm = MakeScreen("FormationScreen", canvas);
        var fc = fm.AddComponent<FormationCtr>();
        for (int i = 1; i <= 9; i++) {
            var b = Make<FormationBtn>("Formation_" + i, fm);
            // Slots are numbered 1 to 9 to match player Position values; -1 lies off the grid.
            b.position = i;
            b.img = MakeImage("img", b.gameObject);
            Make<Text>("FormationName_" + i, b.gameObject);
            fc.buttons.Add(b);
        }
        fc.playerParent = Make("FormationPlayers", fm);
        var fp = Make<FormationPlayerBtn>("FormationPlayerRow");
        fp.img = MakeImage("Img", fp.gameObject);
        fp.isParty = Make("IsParty", fp.gameObject);
        Make<Text>("FormationPlayerName", fp.gameObject);
        fc.playerPrefab = MakePrefab(fp.gameObject);
        fc.power = Make<Text>("Power", fm);

        var se = MakeScreen("SettingScreen", canvas);
        var sec = se.AddComponent<SettingCtr>();
        Make<LocalizeTgl>("Lang_JA", se).lang = LocalizeMgr.Lang.JAPANESE;
        Make<LocalizeTgl>("Lang_EN", se).lang = LocalizeMgr.Lang.ENGLISH;
        string[] skills = { "EXP", "MONEY", "DROP" };
        sec.skillTxts = new Text[skills.Length];
        for (int i = 0; i < skills.Length; i++) {
            // Skill ids run from 1 to 3 while skillTxts is indexed 0 to 2, both in the order of
            // skills.
            Make<RebirthSkillTgl>("Rebirth_" + skills[i], se).skillId = i + 1;
            sec.skillTxts[i] = Make<Text>("RebirthLv_" + skills[i], se);
        }
        MakeButton("Rebirth", se, () => SettingCtr.instance.TapRebirth());
        MakeButton("ResetSkill", se, () => SettingCtr.instance.TapResetSkill());
        sec.pointTxt = Make<Text>("SkillPoint", se);
    }

    static GameObject MakeScreen(string name, GameObject canvas) {
        var s = Make(name, canvas);
        // The screen starts hidden until its menu button calls ShowScreen.
        s.SetActive(false);
        return s;
    }

    static GameObject EquipRow(string name) {
        var r = Make<PurchasableTgl>(name);
        r.img = MakeImage("Img", r.gameObject);
        r.nameTxt = Make<Text>("EquipName", r.gameObject);
        r.stats = Make<Text>("EquipStats", r.gameObject);
        r.price = Make<Text>("EquipPrice", r.gameObject);
        return MakePrefab(r.gameObject);
    }

    static void SortTgls(string prefix, GameObject parent) {
        string[] sorts = { "New", "Power", "Rare" };
        for (int i = 0; i < sorts.Length; i++) {
            // SortType is cast from the index: New is 0, Power is 1 and Rare is 2.
            Make<EquipSortTgl>(prefix + sorts[i], parent).sort = (InventoryManager.SortType)i;
        }
    }

    //一覧の行: プレハブから作って名前を付ける
    public static GameObject Row(GameObject prefab, GameObject parent, string name, List<GameObject> rows = null) {
        // Instantiate copies the prefab; worldPositionStays false keeps the copy's local layout
        // under the new parent.
        var go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.name = name;
        if (rows != null) {
            rows.Add(go);
        }
        return go;
    }

    public static void Clear(List<GameObject> rows) {
        // Destroys every listed object, then empties the list so the next Row calls start from
        // zero.
        rows.ForEach(go => Object.Destroy(go));
        rows.Clear();
    }
}
