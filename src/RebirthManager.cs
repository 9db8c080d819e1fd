/*
 * Tracks the rebirth count and the skill points spent on three upgrades, exp, money and drop, each
 * adding 0.1 per level to the party modifiers in PlayerManager. Rebirth grants points once the
 * required place is cleared. Lvup spends points and ResetSkillPoint refunds them. ConvertSave and
 * Load move the five saved values in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RebirthManager : MonoBehaviour {
    //転生時に必ずもらえるスキルポイント
    private const int POINT_BORDER = 5;

    /// <summary>
    /// セーブ対象
    /// </summary>
    //総転生回数
    [HideInInspector]
    public int totalRebirthNum = 0;

    //スキルポイント
    [HideInInspector]
    public int remainSkillPoint = 0;

    //経験値アップ
    [HideInInspector]
    public int expLv;
    //お金アップ
    [HideInInspector]
    public int moneyLv;
    //ドロップアップ
    [HideInInspector]
    public int dropLv;


    //転生条件
    public bool CanRebirth() {
        return GameManager.instance.placeManager.clearedPlaceIds.Contains(MagicNum.CanRebirthPlaceId);
    }
    //総消費スキルポイントを取得
    //1,6,11,16,21で消費スキルポイントがそれぞれ上がる
    public int TotalSpentSkillPoints() {
        return TotalSpentSkillPoint(expLv) + TotalSpentSkillPoint(moneyLv) + TotalSpentSkillPoint(dropLv);
    }

    //lvに到達するまでに消費したスキルポイントを計算する
    //lvUpするのに必要なスキルポイントは(lv)/5 + 1
    private int TotalSpentSkillPoint(int lv) {
        // Sums NeedPoint(i) for every level below lv. Example: lv 7 costs 1+1+1+1+1+2+2 = 9.
        int total = 0;
        for(int i = 0; i < lv; i++) {
            total += (i / 5) + 1;
        }
        return total;
    }

    public void ResetSkillPoint() {
        // The refund is computed from the current levels before they are zeroed, so these lines
        // must stay in this order.
        this.remainSkillPoint += this.TotalSpentSkillPoints();
        this.expLv = 0;
        this.moneyLv = 0;
        this.dropLv = 0;
    }

    public List<int> ConvertSave() {
        // The order expLv, moneyLv, dropLv, totalRebirthNum, remainSkillPoint must match the
        // indices read in Load.
        return new List<int> { expLv, moneyLv, dropLv, totalRebirthNum, remainSkillPoint };
    }

    public void Load(List<int> data) {
        expLv = data[0];
        moneyLv = data[1];
        dropLv = data[2];
        totalRebirthNum = data[3];
        remainSkillPoint = data[4];
    }

    //アップグレード
    public enum SkillType { EXP = 1, MONEY = 2, DROP = 3 }
    //アップグレード成功可否を真偽で返す
    //lvupに必要なスキルポイントの分翌lvに到達する前に減算
    public bool Lvup(SkillType st) {
        // Any value other than EXP or MONEY, DROP included, upgrades the drop level.
        switch (st) {
            case SkillType.EXP:
                int needExp = NeedPoint(expLv);
                if (HavePoint(needExp)) {
                    expLv++;
                    remainSkillPoint -= needExp;
                    return true;
                }
                break;
            case SkillType.MONEY:
                int needMoney = NeedPoint(moneyLv);
                if (HavePoint(needMoney)) {
                    moneyLv++;
                    remainSkillPoint -= needMoney;
                    return true;
                }
                break;
            default:
                int needDrop = NeedPoint(dropLv);
                if (HavePoint(needDrop)) {
                    dropLv++;
                    remainSkillPoint -= needDrop;
                    return true;
                }
                break;
        }
        return false;
    }

    //lvに到達するために必要となるスキルポイント
    public int NeedPoint(int skillLv) {
        // Integer division makes the cost step up every five levels: levels 0 to 4 cost 1 and
        // levels 5 to 9 cost 2.
        return (skillLv / 5) + 1;
    }

    private bool HavePoint(int use) {
        return this.remainSkillPoint >= use;
    }

    //ステータス画面の表示用 ↓実際の計算ではPlayerManagerで修正してる
    public float ExpUp() {
        // Example: expLv 3 adds 0.3 to PartyExpModifier.
        return this.expLv * 0.1f;
    }
    public float MoneyUp() {
        return this.moneyLv * 0.1f;
    }
    public float DropUp() {
        return this.dropLv * 0.1f;
    }

    public int BonusRebirthPoint() {
        //clearedPlaceIdsのうち最大のものをintで取得
        int max = GameManager.instance.placeManager.clearedPlaceIds.Max();
        // Example: a highest cleared id 3 above CanRebirthPlaceId gives a bonus of 3, so
        // AllRebirthPoint returns 8. Ids at or below it give 0.
        int bonus = max - MagicNum.CanRebirthPlaceId;
        if(bonus < 0) {
            return 0;
        }
        return bonus;
    }

    public int AllRebirthPoint() {
        return POINT_BORDER + BonusRebirthPoint();
    }

    public bool Rebirth() {
        if (CanRebirth()) {
            totalRebirthNum++;
            // Points are added on top of any unspent ones; levels are not reset here.
            remainSkillPoint += AllRebirthPoint();
            return true;
        } else {
            if (LocalizeMgr.instance.IsJP) {
                GameManager.instance.Nortification("転生条件を満たしていません");
            } else {
                GameManager.instance.Nortification("You need to clear 'Chaos Place'");
            }
            return false;
        }

    }
}
