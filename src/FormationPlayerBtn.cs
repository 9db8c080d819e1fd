/*
 * Button that shows a player's sprite, flags party membership, and on click hands that player to
 * FormationCtr.instance.TapSetPlayerPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class FormationPlayerBtn : MonoBehaviour, IPointerClickHandler
{
    public Image img;
    public GameObject isParty;
    Player player;

    public void Init(Player p)
    {
        player = p;

        img.sprite = p.GetSprite;
        // A Position of 1 or more shows the party marker; 0 or below hides it.
        if(p.Position >= 1)
        {
            isParty.SetActive(true);
        }
        else
        {
            isParty.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FormationCtr.instance.TapSetPlayerPosition(player);
    }
}
