/*
 * Runs the status panel. On enable it lists a toggle per party member, then shows the selected
 * member's stats and, part by part, the equipment they can wear. Clicking an equipment row records
 * it as chosen, and the equip and remove handlers act on that choice, save the equipment and
 * redraw. The selected member persists between openings; chosen is cleared only when a player is
 * tapped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatusCtr : MonoBehaviour {
    public static StatusCtr instance;
    public InventoryManager.SortType selectedSortType;
    public GameObject playerParent;
    public GameObject equipParent;
    public GameObject playerPrefab;
    public GameObject rowPrefab;
    public Text nameTxt;
    public Text lvTxt;
    public Text jobTxt;
    public Text statsTxt;
    Player selected;
    Equip chosen;
    List<GameObject> players = new List<GameObject>();
    List<GameObject> equips = new List<GameObject>();

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        var pm = GameManager.instance.playerManager;
        GameScene.Clear(players);
        foreach (var p in pm.players) {
            var go = GameScene.Row(playerPrefab, playerParent, "PlayerTgl_" + p.ID, players);
            go.GetComponent<PlayerTgl>().Init(p);
            go.GetComponentInChildren<Text>().text = p.Name;
        }
        // Returns to the last selected member, or else the first; an empty party makes players[0]
        // throw.
        TapPlayer(selected ?? pm.players[0]);
    }

    public void TapPlayer(Player p) {
        selected = p;
        chosen = null;
        Show();
    }

    void Show() {
        var L = LocalizeMgr.instance;
        var p = selected;
        nameTxt.text = p.NameWithColor;
        lvTxt.text = "Lv " + p.Level;
        jobTxt.text = L.Get("STATUS_JOB") + " " + p.job.Name;
        // Crit chance, guard and evade are fractions passed through Percent. Crit damage shows as
        // a multiplier with one decimal, for example x1.5.
        statsTxt.text = "HP " + p.TotalHP + " ATK " + p.TotalATK + " DEF " + p.TotalDEF
            + "\n" + L.Get("ST_CRITPER") + " " + Percent(p.TotalCritPercent) + " " + L.Get("ST_CRIT") + " x" + p.TotalCritDmg.ToString("0.0")
            + "\n" + L.Get("ST_GUARD") + " " + Percent(p.TotalGuard) + " " + L.Get("ST_EVADE") + " " + Percent(p.TotalEvade);
        TapSortTgl();
    }

    static string Percent(float f) {
        // Rounds to a whole percent; for example 0.237 shows as 24%.
        return Mathf.RoundToInt(f * 100) + "%";
    }

    //装備できるもの(部位ごと)
    public void TapSortTgl() {
        var inv = GameManager.instance.inventoryManager;
        GameScene.Clear(equips);
        int n = 0;
        // Each part is cast to Item.Kind as the filter, and TapEquip casts the kind back to
        // BodyParts, so the two enums' numbers must line up.
        for (var part = Player.BodyParts.RightHand; part < Player.BodyParts.Unknown; part++) {
            foreach (var e in inv.FindEquips(inv.EquippablePlayerFromBodyParts(part, selected), selectedSortType, (Item.Kind)part)) {
                // n keeps counting across all parts, so row names stay unique.
                var go = GameScene.Row(rowPrefab, equipParent, "Status_Equip_" + ++n, equips);
                go.GetComponent<PurchasableTgl>().Init(e);
                // The Button is added at runtime. Its lambda captures this iteration's e, so
                // clicking records this equip as chosen.
                go.AddComponent<Button>().onClick.AddListener(() => chosen = e);
            }
        }
    }

    //選んだ装備を部位に付ける(未選択なら通知)
    public void TapEquip() {
        // With nothing chosen it passes a null equip and Unknown as the part, and it still saves
        // and redraws.
        GameManager.instance.inventoryManager.Equip(selected, chosen, chosen == null ? Player.BodyParts.Unknown : (Player.BodyParts)chosen.kind);
        SaveAndShow();
    }

    public void TapRemove() {
        // Only an equip worn by the selected player is removed; otherwise the tap does nothing,
        // and no message appears.
        if (chosen != null && chosen.equippedPlayerId == selected.ID) {
            GameManager.instance.inventoryManager.UnEquip(selected, chosen.equippedBody);
            SaveAndShow();
        }
    }

    void SaveAndShow() {
        DataMgr.instance.SaveEquip();
        // Show redraws the stats and rows but keeps chosen as it was.
        Show();
    }
}
