/*
 * A party member whose stats are derived from its level and job. Base HP, ATK and DEF grow
 * linearly between the first and last values of its database row. The job is chosen from a
 * level-gated job tree and supplies equippable categories, the active skill and stat modifiers.
 * The Total properties combine the base stats with the six equipment slots, the job effect and
 * active status-effect buffs. The constructor sets level 1 before reading the row and then adds
 * the starting experience, which can raise the level and recompute everything.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Player : Character {
    /// <summary>
    /// Rarity values start at 1, so Poor is 1 and Legend is 5.
    /// </summary>
    public enum Rarity { Poor = 1, Normal, Good, Great, Legend, }
    public Equip righthand;
    public Equip lefthand;
    public Equip head;
    public Equip body;
    public Equip foot;
    public Equip neck;
    public Job job;
    /// <summary>
    /// This list is replaced by the current job's categories whenever level-based attributes are
    /// recomputed.
    /// </summary>
    public List<Equip.Category> equippableCategory = new List<Equip.Category>();
    /// <summary>
    /// Filled in row order by SetFixedStats; CurrentJobId depends on this order.
    /// </summary>
    public List<JobTree> jobTrees = new List<JobTree>();
    /// <summary>
    /// When this level is reached, AddExp stops adding experience and reports no level-up.
    /// </summary>
    const int MAXLEVEL = 999;

    /// <summary>
    /// Slots start at 1; Unknown, or any value that is not a slot, makes FindEquipByBodyPart return
    /// null.
    /// </summary>
    public enum BodyParts { RightHand = 1, LeftHand, Head, Body, Foot, Neck, Unknown, };


    public Player() {
    }
    /// <summary>
    /// Level must be 1 before SetBaseStats so the first stat and job calculation uses level 1;
    /// AddExp may then move the level and recompute.
    /// </summary>
    public Player(Google2u.PlayerDBRow d, int position) {
        Position = position;
        Level = 1;
        SetBaseStats(d);
        AddExp(d._initialExp);
    }
    public int Level { get; set; }
    public double Exp { get; set; }
    public int Price { get; set; }
    public int HireEquipId { get; set; }
    public int AppearBlacksmithRank { get; set; }
    public int FirstHP { get; set; }
    public int FirstATK { get; set; }
    public int FirstDEF { get; set; }
    public int LastHP { get; set; }
    public int LastATK { get; set; }
    public int LastDEF { get; set; }

    public void SetBaseStats(Google2u.PlayerDBRow d) {
         SetFixedStats(d);
        SetPlayerAttributeByLevel();
    }

    private void SetFixedStats(Google2u.PlayerDBRow d) {
        if (LocalizeMgr.instance.IsJP)
            Name = d._name;
        else
            Name = d._nameEn;
        ID = d._playerId;
        Image = d._image;
        FirstHP = d._hp;
        FirstATK = d._atk;
        FirstDEF = d._def;
        LastHP = d._lastHp;
        LastATK = d._lastAtk;
        LastDEF = d._lastDef;
        Potential = d._strength;
        Price = d._hirePrice;
        int i = 0;
        // _jobLvs and _jobIds are paired by index, so _jobIds must have at least as many entries
        // as _jobLvs.
        foreach (int lv in d._jobLvs) {
            JobTree tree = new JobTree();
            tree.NeedLv = lv;
            tree.JobId = d._jobIds[i];
            jobTrees.Add(tree);
            i++;
        }
    }

    public void SetPlayerAttributeByLevel() {
        // Last values are gains per 1000 levels, and the result is truncated: with FirstHP 100,
        // LastHP 5000 and Level 10, HP is 100 + (int)(5 × 10) = 150.
        HP = FirstHP + (int)((LastHP / 1000f) * Level);
        ATK = FirstATK + (int)((LastATK / 1000f) * Level);
        DEF = FirstDEF + (int)((LastDEF / 1000f) * Level);
        // The job is looked up again on every recompute, so reaching a NeedLv in the job tree
        // switches the job, its equippable categories and its active skill.
        job = GameManager.instance.playerManager.FindJobById(CurrentJobId());
        if (job == null) {
            Debug.Log("ERROR:" + Name + " " + CurrentJobId());
        }
        equippableCategory = job.equipCategories;
        activeSkill = job.skill;
    }

    /// <summary>
    /// Returns the last entry, in list order, whose NeedLv is at most Level: with trees (1, a),
    /// (10, b), (30, c), level 15 gives b.
    /// </summary>
    private int CurrentJobId() {
        return jobTrees.Where(j => j.NeedLv <= Level).LastOrDefault().JobId;
    }
    /// <summary>
    /// Returns true only if the added experience changed the level; at MAXLEVEL the experience is
    /// discarded.
    /// </summary>
    public bool AddExp(int exp) {
        if (Level >= MAXLEVEL) {
            return false;
        }
        Exp += exp;
        return LevelUp();
    }
    /// <summary>
    /// Same as the int overload, for fractional experience such as amounts that have been scaled.
    /// </summary>
    public bool AddExp(double exp) {
        if (Level >= MAXLEVEL) {
            return false;
        }
        Exp += exp;
        return LevelUp();
    }
    /// <summary>
    /// The level is read from total Exp through the general database instead of being incremented,
    /// so one call can skip several levels. A result of -1 leaves the level unchanged.
    /// </summary>
    public bool LevelUp() {
        int lv = GameManager.instance.generalDB.GetLevel(Exp);
        if (lv == -1) {
            Debug.Log("Not found level");
            return false;
        }
        if (this.Level != lv) {
            this.Level = lv;
            SetPlayerAttributeByLevel();
            return true;
        }
        return false;
    }
    public float NextLevelPercent() {
        return (float)GameManager.instance.generalDB.NextLevelPercent(Exp);
    }

    /// <summary>
    /// Empty slots are null and are left out, so the list holds between zero and six items.
    /// </summary>
    public List<Equip> AllExistedEquips() {
        var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
        return list.Where(e => e != null).ToList();
    }
    public override int TotalHP {
        get {
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            int hp = HP + allList.Sum(e => e.EnhancedHP);
            // Equipment and job multipliers stack additively within each source: with base 100,
            // equipment enhanced HP 50, effect HP 0.1 and 0.2, and job 0.5, the result is
            // (int)(150 × 1.3 × 1.5) = 292. HP has no buff term.
            return (int)(hp * (1 + allList.Sum(e => (e.effect != null) ? e.effect.HP : 0)) * (1 + this.job.effect.HP));
        }
    }
    public override int TotalATK {
        get {
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            int atk = ATK + allList.Sum(e => e.EnhancedATK);
            // All ATK buffs add into one rate, so two +0.2 buffs multiply attack by 1.4.
            float plusRate = BuffValue(StatusEffect.Category.ATK);

            return (int)(atk * (1 + allList.Sum(e => (e.effect != null) ? e.effect.ATK : 0)) * (1 + job.effect.ATK) * (plusRate + 1));

        }
    }
    public override int TotalDEF {
        get {
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            int def = DEF + allList.Sum(e => e.EnhancedDEF);
            float plusRate = BuffValue(StatusEffect.Category.DEF);
            return (int)(def * (1 + allList.Sum(e => (e.effect != null) ? e.effect.DEF : 0)) * (1 + this.job.effect.DEF) * (plusRate + 1));
        }
    }
    public override float TotalGuard {
        get {
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            float guard = BuffValue(StatusEffect.Category.GUARD);
            // Guard is a plain sum of equipment, job and buff values, with no base value and no
            // cap.
            return allList.Sum(e => (e.effect != null) ? e.effect.Guard : 0) + job.effect.Guard + guard;
        }
    }
    public override float TotalEvade {
        get {
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            float evade = BuffValue(StatusEffect.Category.EVADE);
            var result = allList.Sum(e => (e.effect != null) ? e.effect.Evade : 0) + job.effect.Evade + evade;
            // Evade is capped at 0.7 however many sources add to it.
            if (result > 0.7f) {
                result = 0.7f;
            }
            return result;
        }
    }
    public override float TotalCritPercent {
        get {
            // Crit chance starts at 0.1 before equipment, job and buff additions.
            float base_rate = 0.1f;
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            float critPercent = BuffValue(StatusEffect.Category.CRITPERCENT);
            return base_rate + allList.Sum(e => (e.effect != null) ? e.effect.CritPercent : 0) + job.effect.CritPercent + critPercent;
        }
    }
    public override float TotalCritDmg {
        get {
            // Crit damage starts at a 2× multiplier, and the other sources add to it.
            float base_rate = 2f;
            var list = new List<Equip> { righthand, lefthand, head, body, foot, neck };
            List<Equip> allList = list.Where(e => e != null).ToList();
            float critDmg = BuffValue(StatusEffect.Category.CRITDMG);
            return base_rate + allList.Sum(e => (e.effect != null) ? e.effect.CritDmg : 0) + job.effect.CritDmg + critDmg;
        }
    }
    /// <summary>
    /// The experience, drop and money modifiers add job and equipment effects only; there is no
    /// base value and buffs do not count.
    /// </summary>
    public float TotalExpMod {
        get {
            return job.effect.Exp + AllExistedEquips().Sum(e => (e.effect != null) ? e.effect.Exp : 0);
        }
    }
    public float TotalDropMod {
        get {
            return job.effect.Drop + AllExistedEquips().Sum(e => (e.effect != null) ? e.effect.Drop : 0);
        }
    }
    public float TotalMoneyMod {
        get {
            return job.effect.Money + AllExistedEquips().Sum(e => (e.effect != null) ? e.effect.Money : 0);
        }
    }

    /// <summary>
    /// Adds the Value of every inherited status effect in the given category, so same-category
    /// effects stack, and a category with none gives 0.
    /// </summary>
    public float BuffValue(StatusEffect.Category category) {
        float sum = 0;
        foreach (var s in statusEffects) {
            if (s.category == category) {
                sum += s.Value;
            }
        }
        return sum;
    }

    public Equip FindEquipByBodyPart(BodyParts part) {
        if (part == BodyParts.RightHand) {
            return righthand;
        }
        if (part == BodyParts.LeftHand) {
            return lefthand;
        }
        if (part == BodyParts.Head) {
            return head;
        }
        if (part == BodyParts.Body) {
            return body;
        }
        if (part == BodyParts.Foot) {
            return foot;
        }
        if (part == BodyParts.Neck) {
            return neck;
        }
        Debug.Log("null part");
        return null;
    }
    /// <summary>
    /// Each empty slot returns a transparent placeholder icon instead of null, so slot images
    /// always have a sprite to show.
    /// </summary>
    public Sprite Sprite_Righthand() {
        if (righthand != null) {
            return righthand.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }
    public Sprite Sprite_Lefthand() {
        if (lefthand != null) {
            return lefthand.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }
    public Sprite Sprite_Head() {
        if (head != null) {
            return head.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }
    public Sprite Sprite_Body() {
        if (body != null) {
            return body.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }
    public Sprite Sprite_Foot() {
        if (foot != null) {
            return foot.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }
    public Sprite Sprite_Neck() {
        if (neck != null) {
            return neck.GetSprite;
        } else {
            return Resources.Load<Sprite>("Icon/transparent");
        }
    }

    public override bool IsPlayer {
        get {
            return true;
        }
    }

    /// <summary>
    /// Loads the sprite asset named by Image from the Player folder in Resources.
    /// </summary>
    public override Sprite GetSprite {
        get {
            return Resources.Load<Sprite>("Player/" + Image);
        }
    }

    /// <summary>
    /// Loads every sub-sprite in the player's sheet and returns the one named Image + "_1"; if
    /// there is none, the result is null.
    /// </summary>
    public Sprite GetFrontSprite {
        get {
            var all = Resources.LoadAll<Sprite>("Player/" + Image);
             return System.Array.Find(all, sprite => sprite.name.Equals(Image + "_1"));
        }
    }

    public AnimationClip GetWalkAnimationClip {
        get {
            return Resources.Load<AnimationClip>("Animator/" + Image);
        }
    }
    /// <summary>
    /// Player names are tinted cyan through Enhancer.
    /// </summary>
    public override string NameWithColor {
        get {
            return Enhancer.WithColor(Name, "cyan");
        }
    }

    /// <summary>
    /// Joins the display names of the equippable categories, each followed by a space, so the
    /// result has a trailing space and is empty when there are no categories.
    /// </summary>
    public string ToStringEquippable() {
        string str = string.Empty;
        foreach (var cat in equippableCategory) {
            str += Enhancer.DisplayName(cat) + " ";
        }
        return str;
    }
}
/// <summary>
/// One step of a job tree: the job JobId becomes current once the player's level reaches NeedLv.
/// </summary>
public class JobTree {
    public int NeedLv { get; set; }
    public int JobId { get; set; }
}
