/*
 * Runs the settings panel: switching language, spending rebirth skill points, rebirth, and
 * resetting skills. Each successful action saves through DataMgr and then calls Refresh, which
 * redraws the rebirth count, remaining points and the three skill levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingCtr : MonoBehaviour {
    public static SettingCtr instance;
    public Text pointTxt;
    public Text[] skillTxts;

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        Refresh();
    }

    public void TapLanguageTgl(LocalizeMgr.Lang lang) {
        LocalizeMgr.instance.ChangeLang(lang);
        Refresh();
    }

    public void TapRebirthTgl(int skillId) {
        // The int from the UI is cast to SkillType. A false result saves nothing and shows the
        // not-enough-points message.
        if (GameManager.instance.rebirthManager.Lvup((RebirthManager.SkillType)skillId)) {
            DataMgr.instance.SaveRebirth();
            Refresh();
        } else {
            GameManager.instance.Nortification(LocalizeMgr.instance.IsJP ? "スキルポイントが足りません" : "Not enough skill points");
        }
    }

    public void TapRebirth() {
        var gm = GameManager.instance;
        // If Rebirth returns false, nothing is saved and no message appears.
        if (gm.rebirthManager.Rebirth()) {
            DataMgr.instance.SaveRebirth();
            //クリア済みの場所をやり直す(初撃破は残す)
            gm.placeManager.clearedPlaceIds.Clear();
            DataMgr.instance.SaveClearPlace();
            // Uses the same Stop, SetPlace, Init order as MapCtr.TapIcon to send the battle back
            // to the first field.
            BattleMgr.instance.Stop();
            BattleMgr.instance.SetPlace(gm.FirstField());
            BattleMgr.instance.Init();
            Refresh();
        }
    }

    public void TapResetSkill() {
        GameManager.instance.rebirthManager.ResetSkillPoint();
        DataMgr.instance.SaveRebirth();
        Refresh();
    }

    void Refresh() {
        var rm = GameManager.instance.rebirthManager;
        var L = LocalizeMgr.instance;
        // For example, 3 rebirths and 2 points give the REVIRTH text followed by "3 SP 2".
        pointTxt.text = L.Get("REVIRTH") + " " + rm.totalRebirthNum + " SP " + rm.remainSkillPoint;
        skillTxts[0].text = L.Get("TC_EXP") + " Lv" + rm.expLv;
        skillTxts[1].text = L.Get("TC_MONEY") + " Lv" + rm.moneyLv;
        skillTxts[2].text = L.Get("TC_DROP") + " Lv" + rm.dropLv;
    }
}
