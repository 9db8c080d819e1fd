/*
 * Copies one effect database row into fractional bonuses for stats, guard, evade, crits, drop,
 * money and experience; Equip.ToStringValue shows each one as a percentage.
 */
using Google2u;

public class Effect {
    public int ID { get; set; }
    public float HP { get; set; }
    public float ATK { get; set; }
    public float DEF { get; set; }
    public float Guard { get; set; }
    public float Evade { get; set; }
    public float CritDmg { get; set; }
    public float CritPercent { get; set; }
    public float Drop { get; set; }
    public float Money { get; set; }
    public float Exp { get; set; }

    public Effect(EffectDBRow r) {
        ID = r._effectId;
        HP = r._hp;
        ATK = r._atk;
        DEF = r._def;
        Guard = r._guard;
        Evade = r._evade;
        CritDmg = r._critDmg;
        CritPercent = r._critPercent;
        // Drop and Money come from the row's drop-equip and drop-money columns.
        Drop = r._dropEquip;
        Money = r._dropMoney;
        Exp = r._exp;
    }
}
