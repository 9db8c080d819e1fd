/*
 * Shows a player or equipment sprite; a click plays the button sound and sends the item to MapCtr
 * to hire it or purchase it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HirePlayerSelectTgl : MonoBehaviour, IPointerClickHandler
{
    public Kind kind;
    public enum Kind
    {
        Player,
        Equip
    };

    public Image img;

    Equip equip;
    Player player;

    public void Init(Equip e)
    {
        equip = e;

        img.sprite = e.GetSprite;
    }

    public void Init(Player p)
    {
        player = p;

        img.sprite = p.GetSprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
        // Player wins if both were set; with neither set, only the sound plays.
        if (player != null)
        {
            MapCtr.instance.TapHirePlayer(player);
        }
        else if(equip != null)
        {
            MapCtr.instance.TapPurchase(equip);
        }
    }
}
