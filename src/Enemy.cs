/*
 * Builds an enemy from a database row and a grid position, looks up its skill and starts it at
 * full HP.
 */
using UnityEngine;
using Google2u;

public class Enemy : Character {
    public int EXP { get; set; }
    public int Money { get; set; }
    public float ScaleX { get; set; }
    public float ScaleY { get; set; }

    public Enemy(EnemyDBRow row, int position) {
        ID = row._enemyId;
        Name = LocalizeMgr.instance.IsJP ? row._name : row._nameEn;
        Image = row._image;
        HP = row._hp;
        ATK = row._atk;
        DEF = row._def;
        EXP = row._exp;
        Money = row._money;
        ScaleX = row._scaleX;
        ScaleY = row._scaleY;
        Position = position;
        activeSkill = GameManager.instance.generalDB.FindActiveSkillById(row._skillId);
        // This is set last, after HP, because TotalHP reads HP.
        CurrentHP = TotalHP;
    }
    public override bool IsPlayer { get { return false; } }
    /// <summary>
    /// The sprite is loaded from Resources under Enemy/ on every access.
    /// </summary>
    public override Sprite GetSprite { get { return Resources.Load<Sprite>("Enemy/" + Image); } }
    public override string NameWithColor { get { return Enhancer.WithColor(Name, "red"); } }
}
