/*
 * Represents one owned piece of equipment. Identity, rarity, effect and enhance level are stored
 * fields, while name, image, base stats, price, kind and category are filled from the equip
 * database row, either when the item is created or after a save is loaded by ID. Enhanced stats,
 * coloured names, stat text and the stone yield from breaking the item down are all computed from
 * those fields.
 */
using UnityEngine;
using Google2u;

public class Equip : Item {
    public enum Category { Sword = 1, Axe, Hammer, Staff, Shield, Helm, Armor, Robe, Boots, Accessory, }
    public int ID;
    public string Name;
    public string Image;
    public int HP;
    public int ATK;
    public int DEF;
    public int Enhance;
    public int Price;
    public Effect effect;
    /// <summary>
    /// Starts at -1, with equippedBody at BodyParts.Unknown, until assigned.
    /// </summary>
    public int equippedPlayerId = -1;
    public Player.BodyParts equippedBody = Player.BodyParts.Unknown;
    public Rarity rarity;
    public bool favorite;
    public Kind kind;
    public Category category;

    public Sprite GetSprite { get { return Resources.Load<Sprite>("Equip/" + Image); } }

    //Easy Save用
    public Equip() {
    }
    public Equip(EquipDBRow row, Rarity rarity, Effect effect) {
        ID = row._equipId;
        this.rarity = rarity;
        this.effect = effect;
        SetRow(row);
    }
    //セーブから読んだIDを元に残りを設定
    public void GenerateFromSave() {
        // SetRow leaves rarity, effect and Enhance untouched, so those values must come from the
        // save itself.
        SetRow(GameManager.instance.generalDB.FindEquipById(ID));
    }
    void SetRow(EquipDBRow row) {
        Name = LocalizeMgr.instance.IsJP ? row._name : row._nameEn;
        Image = row._image;
        HP = row._hp;
        ATK = row._atk;
        DEF = row._def;
        Price = row._price;
        kind = (Kind)row._kind;
        category = (Category)row._category;
    }

    public int EnhancedHP { get { return Enhanced(HP); } }
    public int EnhancedATK { get { return Enhanced(ATK); } }
    public int EnhancedDEF { get { return Enhanced(DEF); } }
    int Enhanced(int v) {
        // With Enhance 0 the stat is unchanged; each level adds EnhanceVal times the base before
        // truncation.
        return (int)(v * (1 + MagicNum.EnhanceVal * Enhance));
    }

    public string NameWithColor() {
        // Enhance 3 on "Sword" shows "Sword+3"; level 0 adds no suffix.
        string name = Enhance > 0 ? Name + "+" + Enhance : Name;
        switch (rarity) {
            case Rarity.Good:
                return Enhancer.WithColor(name, MagicNum.RARE_1);
            case Rarity.Great:
                return Enhancer.WithColor(name, MagicNum.RARE_2);
            case Rarity.Legend:
                return Enhancer.WithColor(name, MagicNum.RARE_3);
            default:
                return name;
        }
    }

    public string ToStringValue(bool withEffect) {
        string str = "HP:" + EnhancedHP + " ATK:" + EnhancedATK + " DEF:" + EnhancedDEF;
        if (withEffect && effect != null) {
            LocalizeMgr l = LocalizeMgr.instance;
            str += Bonus("HP", effect.HP) + Bonus("ATK", effect.ATK) + Bonus("DEF", effect.DEF)
                + Bonus(l.Get("EF_GUARD"), effect.Guard) + Bonus(l.Get("EF_EVADE"), effect.Evade)
                + Bonus(l.Get("EF_CRITDMG"), effect.CritDmg) + Bonus(l.Get("EF_CRIT"), effect.CritPercent)
                + Bonus(l.Get("EF_DROP"), effect.Drop) + Bonus(l.Get("EF_EXP"), effect.Exp)
                + Bonus(l.Get("EF_MONEY"), effect.Money);
        }
        return str;
    }
    string Bonus(string label, float value) {
        // Zero bonuses are skipped; an ATK bonus of 0.15 becomes " ATK+15%".
        return value == 0 ? string.Empty : " " + label + "+" + System.Math.Round(value * 100) + "%";
    }

    //装備を分解したときのエンハンス素材の数
    public int EnhanceStoneFromEquipRemove() {
        // The yield grows with both rarity and level: a rarity valued 2 at Enhance 3 gives 2 × 4 ×
        // the multiplier.
        return (int)rarity * (1 + Enhance) * MagicNum.EnhanceStoneNeedMultiplier;
    }
}
