/*
 * Lists the inventory's equipment each time the panel is enabled. ShowEquips removes the old rows,
 * then passes the selected sort type and kind to InventoryManager.FindEquips. It creates one
 * numbered toggle row per equip returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryCtr : MonoBehaviour {
    public static InventoryCtr instance;
    public Item.Kind selectedKind = Item.Kind.Unknown;
    public InventoryManager.SortType selectedSortType;
    public GameObject listParent;
    public GameObject rowPrefab;
    List<GameObject> rows = new List<GameObject>();

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        ShowEquips();
    }

    public void ShowEquips() {
        var inv = GameManager.instance.inventoryManager;
        GameScene.Clear(rows);
        int n = 0;
        foreach (var e in inv.FindEquips(inv.equips, selectedSortType, selectedKind)) {
            // The pre-increment numbers the rows Equip_1, Equip_2 and so on.
            GameScene.Row(rowPrefab, listParent, "Equip_" + ++n, rows).GetComponent<PurchasableTgl>().Init(e);
        }
    }
}
