/*
 * On click, plays the button sound, sets the inventory's selected item kind to this toggle's kind
 * and redraws the equipment list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipCategoryTgl : MonoBehaviour, IPointerClickHandler {
    public Item.Kind kind;

    public void OnPointerClick(PointerEventData eventData) {
        SoundManager.instance.PlayButtonSE();
        InventoryCtr.instance.selectedKind = kind;
        InventoryCtr.instance.ShowEquips();
    }
}
