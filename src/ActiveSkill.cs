/*
 * Builds a battle skill from one database row, choosing the Japanese or English name by the
 * current language and converting the range and buff type codes.
 */
using Google2u;

public class ActiveSkill {
    public string Name { get; set; }
    public float Value { get; set; }
    public int ActiveTurn { get; set; }
    public TargetMgr.Range Range { get; set; }
    public StatusEffect.Category buffCategory;
    public int EffectTurn { get; set; }

    public ActiveSkill(ActiveSkillDBRow r) {
        Name = LocalizeMgr.instance.IsJP ? r._name : r._nameEn;
        Value = r._value;
        ActiveTurn = r._activeTurn;
        Range = TargetMgr.ConvertRange(r._range);
        buffCategory = (StatusEffect.Category)r._buffType;
        EffectTurn = r._effectTurn;
    }
}
