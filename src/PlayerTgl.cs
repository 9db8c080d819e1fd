/*
 * Player tile: Init sets the sprite and shows the party background only when
 * playerManager.IsPartyMember is true; a click plays the sound and hands the player to
 * StatusCtr.TapPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerTgl : MonoBehaviour, IPointerClickHandler
{
    public Image img;
    public GameObject partyBG;

    Player player;

    public void Init(Player p)
    {
        player = p;

        img.sprite = p.GetSprite;

        if(GameManager.instance.playerManager.IsPartyMember(p))
        {
            partyBG.SetActive(true);
        }
        else
        {
            partyBG.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
        StatusCtr.instance.TapPlayer(player);
    }
}
