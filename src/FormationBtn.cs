/*
 * A formation slot that shows a character sprite, or hides its image when none is given, and on
 * click plays the button sound and passes itself to the formation controller.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class FormationBtn : MonoBehaviour, IPointerClickHandler {
    public Image img;
    public int position;

    /// <summary>
    /// A null sprite, which is also the default, hides the image object instead of clearing its
    /// sprite.
    /// </summary>
    public void Init(Sprite spr=null) {
        if (spr == null) {
            img.gameObject.SetActive(false);
            return;
        }
        img.gameObject.SetActive(true);
        img.sprite = spr;
    }

    public void OnPointerClick(PointerEventData eventData) {
        SoundManager.instance.PlayButtonSE();
        FormationCtr.instance.TapFormation(this);
    }
}
