/*
 * Language toggle: a click plays the button sound and passes its inspector-set language to
 * SettingCtr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LocalizeTgl : MonoBehaviour, IPointerClickHandler
{
    public LocalizeMgr.Lang lang;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
        SettingCtr.instance.TapLanguageTgl(lang);
    }
}
