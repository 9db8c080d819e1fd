/*
 * Toggle whose click plays the button sound and sends its inspector-set skillId to
 * SettingCtr.TapRebirthTgl.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RebirthSkillTgl : MonoBehaviour, IPointerClickHandler
{
    public int skillId;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
        SettingCtr.instance.TapRebirthTgl(skillId);
    }
}
