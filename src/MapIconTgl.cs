/*
 * Map icon for one placeId: a click plays the button sound and sends that id to MapCtr.TapIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapIconTgl : MonoBehaviour, IPointerClickHandler
{
    public int placeId;

    public GameObject cleared;
    public GameObject current;

    public void Init()
    {
        // Only ever shows the marker; an uncleared place leaves it as set in the scene.
        if (GameManager.instance.placeManager.clearedPlaceIds.Contains(placeId))
        {
            cleared.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
        MapCtr.instance.TapIcon(placeId);
    }
}
