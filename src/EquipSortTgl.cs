/*
 * Sends the chosen sort order to whichever equipment screen is active: the inventory if it is
 * active in the hierarchy, otherwise the status screen; if neither is active, only the sound
 * plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipSortTgl : MonoBehaviour, IPointerClickHandler {
    public InventoryManager.SortType sort;

    public void OnPointerClick(PointerEventData eventData) {
        SoundManager.instance.PlayButtonSE();
        // The inventory is checked first, so if both screens are active in the hierarchy only the
        // inventory is re-sorted.
        if (InventoryCtr.instance != null && InventoryCtr.instance.gameObject.activeInHierarchy) {
            InventoryCtr.instance.selectedSortType = sort;
            InventoryCtr.instance.ShowEquips();
        } else if (StatusCtr.instance != null && StatusCtr.instance.gameObject.activeInHierarchy) {
            StatusCtr.instance.selectedSortType = sort;
            StatusCtr.instance.TapSortTgl();
        }
    }
}
