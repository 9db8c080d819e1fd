/*
 * Shared base for players and enemies: it holds base stats and current HP, derives totals by
 * adding the summed values of matching status effects, and keeps the linked HP bar's fill in step
 * with damage. Subclasses supply the sprite, the coloured name and the side.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public abstract class Character {
    public int ID { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public int Position { get; set; } = -1;
    public int BattlePosition { get; set; } = -1;
    public int HP { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }
    public int Potential { get; set; }
    public int CurrentHP { get; set; }
    public ActiveSkill activeSkill;
    public int morale;
    public GameObject go;
    public GameObject hpBar;
    public List<StatusEffect> statusEffects = new List<StatusEffect>();

    public virtual int TotalHP { get { return HP; } }
    /// <summary>
    /// Every ATK effect is summed as a fraction: ATK 100 with effects 0.2 and 0.1 gives 100 × 1.3 =
    /// 130, truncated toward zero by the int cast.
    /// </summary>
    public virtual int TotalATK { get { return (int)(ATK * (1 + Buff(StatusEffect.Category.ATK))); } }
    public virtual int TotalDEF { get { return (int)(DEF * (1 + Buff(StatusEffect.Category.DEF))); } }
    public virtual float TotalGuard { get { return Buff(StatusEffect.Category.GUARD); } }
    public virtual float TotalEvade { get { return Buff(StatusEffect.Category.EVADE); } }
    /// <summary>
    /// Crit chance starts at 0.1 and crit damage at 2, with effect values added on top.
    /// </summary>
    public virtual float TotalCritPercent { get { return 0.1f + Buff(StatusEffect.Category.CRITPERCENT); } }
    public virtual float TotalCritDmg { get { return 2f + Buff(StatusEffect.Category.CRITDMG); } }
    float Buff(StatusEffect.Category category) {
        return statusEffects.Where(s => s.category == category).Sum(s => s.Value);
    }
    public abstract bool IsPlayer { get; }
    public abstract Sprite GetSprite { get; }
    public abstract string NameWithColor { get; }

    public bool IsAlive { get { return CurrentHP > 0; } }
    public bool IsStun { get { return statusEffects.Any(s => s.category == StatusEffect.Category.STUN); } }
    /// <summary>
    /// A character without a skill never reaches its skill turn; otherwise morale must reach the
    /// skill's ActiveTurn.
    /// </summary>
    public bool IsSkillTurn { get { return activeSkill != null && morale >= activeSkill.ActiveTurn; } }
    //パーティーの攻撃力
    public int Strength { get { return TotalATK; } }

    public void ChangeHp(int damage) {
        // HP floors at 0, so overkill damage leaves exactly 0 and IsAlive turns false.
        CurrentHP = Mathf.Max(0, CurrentHP - damage);
        ChangeHpbar();
    }
    public void ChangeHpbar() {
        // The fill is the fraction of HP left, so 30 of 120 gives 0.25; hpBar must carry an Image.
        hpBar.GetComponent<Image>().fillAmount = CurrentHP / (float)TotalHP;
    }
    public void SetOverlayPanelParent(GameObject obj) {
        obj.transform.SetParent(go.GetComponent<CharacterScr>().overlayPanel.transform, false);
    }
}
