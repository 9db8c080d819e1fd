/*
 * Gives the game one place to look up rows in the sheet tables on its own GameObject. Awake caches
 * each table component, and each Find method does a linear LINQ scan of that table's Rows. Lookups
 * of a single row return the first match or null. Some lookups wrap the row in a game object such
 * as ActiveSkill, Effect or Enemy, and the level helpers turn an experience total into a level and
 * a progress fraction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Google2u;

public class GeneralDB : MonoBehaviour {
    public ActiveSkillDB activeSkillDB;
    public EffectDB effectDB;
    public EnemyDB enemyDB;
    public EquipDB equipDB;
    public JobDB jobDB;
    public LvDB lvDB;
    public PlaceDB placeDB;
    public PlayerDB playerDB;

    /// <summary>
    /// Awake overwrites any references set in the inspector with the components on this GameObject;
    /// a missing table leaves its field null.
    /// </summary>
    void Awake() {
        activeSkillDB = GetComponent<ActiveSkillDB>();
        effectDB = GetComponent<EffectDB>();
        enemyDB = GetComponent<EnemyDB>();
        equipDB = GetComponent<EquipDB>();
        jobDB = GetComponent<JobDB>();
        lvDB = GetComponent<LvDB>();
        placeDB = GetComponent<PlaceDB>();
        playerDB = GetComponent<PlayerDB>();
    }

    public PlayerDBRow FindPlayerStatsById(int id) {
        return playerDB.Rows.FirstOrDefault(r => r._playerId == id);
    }
    public EquipDBRow FindEquipById(int id) {
        return equipDB.Rows.FirstOrDefault(r => r._equipId == id);
    }
    /// <summary>
    /// Both bounds are inclusive and rows keep sheet order; for example start 10 and end 12 gives
    /// ids 10, 11 and 12.
    /// </summary>
    public List<int> FindAllFindableEquipIds(int start, int end) {
        return equipDB.Rows.Where(r => r._equipId >= start && r._equipId <= end).Select(r => r._equipId).ToList();
    }
    public EffectDBRow FindEffectRowById(int id) {
        return effectDB.Rows.FirstOrDefault(r => r._effectId == id);
    }
    public ActiveSkill FindActiveSkillById(int id) {
        ActiveSkillDBRow row = activeSkillDB.Rows.FirstOrDefault(r => r._skillId == id);
        // An unknown skill id gives null, and Job stores that null as its skill.
        return row == null ? null : new ActiveSkill(row);
    }
    //ドロップ用のランダムな効果
    public Effect FindEquipEffectByRarity(Item.Rarity rarity) {
        // The rarity column is compared with the enum's number (Poor is 1). An empty match returns
        // null before Random is ever called.
        List<EffectDBRow> rows = effectDB.Rows.Where(r => r._isDrop && r._rarity == (int)rarity).ToList();
        return rows.Count == 0 ? null : new Effect(rows.Random());
    }
    //1~max体の敵を空いている位置にランダムに配置
    public List<Enemy> FindEnemiesByPlace(Place place, int max) {
        List<int> positions = Enumerable.Range(1, 9).ToList();
        List<Enemy> enemies = new List<Enemy>();
        // Random.Range with int arguments excludes the upper bound, so max 3 gives 1, 2 or 3
        // enemies.
        int num = Random.Range(1, max + 1);
        for (int i = 0; i < num; i++) {
            // Each chosen position is removed from the list, so no two enemies share one of the
            // positions 1 to 9.
            int pos = positions.Random();
            positions.Remove(pos);
            // Enemy ids are drawn independently, so the same enemy can appear more than once.
            enemies.Add(new Enemy(FindEnemyById(place.enemyIds.Random()), pos));
        }
        return enemies;
    }
    //bossIdsAndPositionは(敵ID, 位置)の組
    public List<Enemy> FindBossGroupByPlace(Place place) {
        List<int> list = place.bossIdsAndPosition;
        List<Enemy> enemies = new List<Enemy>();
        // The list is read in pairs; for example [5, 2, 7, 8] gives enemy 5 at position 2 and
        // enemy 7 at position 8. A lone trailing element fails the i + 1 bound and is skipped.
        for (int i = 0; i + 1 < list.Count; i += 2) {
            enemies.Add(new Enemy(FindEnemyById(list[i]), list[i + 1]));
        }
        return enemies;
    }
    EnemyDBRow FindEnemyById(int id) {
        return enemyDB.Rows.FirstOrDefault(r => r._enemyId == id);
    }
    public int GetLevel(double exp) {
        // Returns the largest _lv among rows whose _exp is at most exp, or -1 if exp is below
        // every threshold.
        return lvDB.Rows.Where(r => r._exp <= exp).Select(r => r._lv).DefaultIfEmpty(-1).Max();
    }
    //次のレベルまでの割合(0~1)
    public double NextLevelPercent(double exp) {
        LvDBRow next = lvDB.Rows.Where(r => r._exp > exp).OrderBy(r => r._exp).FirstOrDefault();
        // With no higher threshold the top level has been reached, and progress reports as full.
        if (next == null) return 1;
        // For example, a band from 100 to next 250 with exp 180 gives 80 / 150, about 0.53.
        double from = lvDB.Rows.Where(r => r._exp <= exp).Select(r => (double)r._exp).DefaultIfEmpty(0).Max();
        return (exp - from) / (next._exp - from);
    }
}
