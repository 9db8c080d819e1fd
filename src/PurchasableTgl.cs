/*
 * Purchasable equipment entry: Init stores an Equip and fills the image, name, stats text and
 * price from it; a click only plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PurchasableTgl : MonoBehaviour, IPointerClickHandler
{
    public Image img;
    public Text nameTxt;
    public Text stats;
    public Text price;
    public Equip equip;
    
    public void Init(Equip equip)
    {
        this.equip = equip;
        nameTxt.text = equip.Name;
        stats.text = equip.ToStringValue(true);
        price.text = equip.Price.ToString();
        img.sprite = equip.GetSprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
    }
}
