/*
 * Builds a job from its sheet row. The name follows the current language, the skill and effect are
 * looked up by id, and the equip-type numbers are cast to Equip.Category. GameManager and
 * LocalizeMgr instances must already exist.
 */
using System.Collections.Generic;
using System.Linq;
using Google2u;

public class Job {
    public int ID { get; set; }
    public string Name { get; set; }
    public ActiveSkill skill;
    public Effect effect;
    public List<Equip.Category> equipCategories;

    public Job(JobDBRow r) {
        ID = r._jobId;
        Name = LocalizeMgr.instance.IsJP ? r._name : r._nameEn;
        skill = GameManager.instance.generalDB.FindActiveSkillById(r._activeSkillId);
        effect = GameManager.instance.FindEffectById(r._effectId);
        equipCategories = r._equipType.Select(t => (Equip.Category)t).ToList();
    }
}
