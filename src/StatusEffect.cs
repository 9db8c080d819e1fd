/*
 * A timed effect, such as a buff or a stun, created from an active skill. It copies the skill's
 * value, remaining turns and buff category, and picks an icon name from the category. GetSprite
 * loads the icon sheet and finds that name among its sprites.
 */
using UnityEngine;

public class StatusEffect {
    public enum Category { NONE, ATK, DEF, GUARD, EVADE, CRITDMG, CRITPERCENT, STUN, };
    public Category category;
    public int RemainTurn { get; set; }
    public float Value { get; set; }
    public string Image { get; set; }
    public GameObject icon;
    /// <summary>
    /// Loads every sprite in the Icon/icon sheet on each access and returns the one whose name
    /// equals Image, or null if none matches.
    /// </summary>
    public Sprite GetSprite {
        get {
            var all = Resources.LoadAll<Sprite>("Icon/icon");
            return System.Array.Find(all, sprite => sprite.name.Equals(Image));
        }
    }

    public StatusEffect(ActiveSkill s) {
        Value = s.Value;
        RemainTurn = s.EffectTurn;
        category = s.buffCategory;
        Image = ImageName(category);
    }
    /// <summary>
    /// Each category except NONE has its own sprite name in the icon sheet; NONE falls to the
    /// default branch and gets no name.
    /// </summary>
    private string ImageName(Category cat) {
        switch (cat) {
            case Category.STUN:
                return "icon_40";
            case Category.ATK:
                return "icon_160";
            case Category.CRITPERCENT:
                return "icon_44";
            case Category.CRITDMG:
                return "icon_45";
            case Category.DEF:
                return "icon_161";
            case Category.GUARD:
                return "icon_166";
            case Category.EVADE:
                return "icon_167";
            default:
                return string.Empty;
        }
    }
}
