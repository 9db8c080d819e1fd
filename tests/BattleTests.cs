/*
 * Drives the battle loop through the shared GameTest host: each test loads the scene, advances
 * simulated time with Host.Run or single frames with Host.Frame, and checks both the battle
 * manager's state and the text the scene writes to the captured console (Screen). State that is
 * not public, such as the enemy list, is read by reflection, and status-effect icons are counted
 * as the children of each character's overlay container. LoadWithToughEnemies rewrites every enemy
 * row right after loading so fights last long, and RunUntil steps frames until a condition holds,
 * then asserts it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest {
    static BattleMgr Bm => BattleMgr.instance;
    static Player Hero => Game.playerManager.players[0];
    static InventoryManager Inv => Game.inventoryManager;
    /// <summary>
    /// Reads the non-public "enemies" field by reflection; if the field is renamed GetField returns
    /// null and the GetValue call throws, and a changed field type makes the cast fail.
    /// </summary>
    static List<Enemy> Enemies => (List<Enemy>)typeof(BattleMgr).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bm);
    /// <summary>
    /// ToList builds a new list on every access, so a test sees the results as they were at that
    /// moment.
    /// </summary>
    static List<BattleResult> Results => Bm.battleResultMgr.battleResults.ToList();
    /// <summary>
    /// The child count of this transform is used as the number of status-effect icons shown on the
    /// character.
    /// </summary>
    static Transform Icons(Character c) => c.go.GetComponent<CharacterScr>().overlayPanel.GetComponent<OverLayPanel>().statusEffectContainer.transform;

    /// <summary>
    /// Edits the enemy rows in place right after loading, before any Host.Run step. HP 100000 keeps
    /// the fights going, and each row gets the given ATK and DEF and skill id 0.
    /// </summary>
    static void LoadWithToughEnemies(int atk, int def) {
        GameScene.Load();
        foreach (var r in Game.generalDB.enemyDB.Rows) { r._hp = 100000; r._atk = atk; r._def = def; r._skillId = 0; }
    }

    /// <summary>
    /// Checks done before each frame and stops as soon as it holds. A condition that never comes
    /// true fails the assert after the frame budget (2000 by default) instead of looping forever.
    /// done is called once more inside the assert, so a lambda that assigns a variable runs again
    /// there.
    /// </summary>
    static void RunUntil(System.Func<bool> done, int frames = 2000) {
        for (int i = 0; i < frames && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    // A new game starts at the first field with the first player and battles (DataTests resumes).
    [Fact]
    public void NewGameStartsAtFirstFieldAndBattles() {
        // Twenty seconds of simulated time lets at least one battle end and write its EXP log
        // line.
        Start(20);
        Assert.Contains("PlaceName: Meadow", Screen);
        Assert.Equal(new[] { 1 }, Game.playerManager.players.Select(p => p.Position));
        Assert.Contains("Log(Clone): EXP:", Screen);
        Assert.True(Hero.Level > 1);
    }

    // Wins pay exp and money times the party's modifiers, level up, and the next battle follows; log keeps 5.
    [Fact]
    public void AutoBattlePaysWithModifiersAndGoesOn() {
        Start();
        // Both levels are set before Host.Run, so every win in the 30 seconds is paid with them.
        Game.rebirthManager.expLv = 90;
        Game.rebirthManager.moneyLv = 90;
        Host.Run(30);
        var wins = Results.Where(r => r.IsWin).ToList();
        Assert.NotEmpty(wins);
        Assert.All(wins, r => Assert.True(r.exp >= 30 && r.money >= 50, r.exp + "/" + r.money));
        // Two or more EXP lines show that a second battle followed the first.
        Assert.True(Regex.Matches(Screen, "Log\\(Clone\\): EXP:").Count >= 2);
        Assert.True(Hero.Level > 1);
        Assert.Contains("LevelUp: Level Up", Screen);
        Assert.True(Inv.money >= 100);
        // The expected text uses the same CalcBattleResultsFromSec(3600) and WithComma formatting
        // as the display. Several ExpPerHour lines are written during the run, so only the last
        // one is compared.
        string avg = Bm.battleResultMgr.CalcBattleResultsFromSec(3600).exp.WithComma() + "/h";
        Assert.EndsWith("ExpPerHour: " + avg, Regex.Matches(Screen, "ExpPerHour: .*").Last().Value.TrimEnd());
        // Both the log's list and the LogText-tagged scene objects are capped at five.
        Assert.Equal(5, Bm.log.logs.Count);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("LogText").Length);
        // Battles are stopped first so that no new log line appears after DeleteLogText.
        Bm.Stop();
        Bm.log.DeleteLogText();
        var popup = Object.Instantiate(Bm.levelupPopupPrefab);
        popup.GetComponent<SelfDestroy>().Suicide();
        // Unity destroys objects at the end of the frame, so one frame is needed before the
        // checks. popup == null relies on Unity's equality override, which reports a destroyed
        // object as null.
        Host.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("LogText"));
        Assert.True(popup == null);
    }

    // A lost battle is recorded and the next one starts by itself; all losses average to 0/h.
    [Fact]
    public void LossIsRecordedAndBattleRestarts() {
        Start();
        // These three added results must be replaced by later losses before AllLose can hold, so
        // the wait below proves that losses at the new place were recorded.
        for (int i = 0; i < 3; i++) Bm.battleResultMgr.Add(new BattleResult(5, 5, 2f));
        // The place is set first, then the running battle is stopped and Init starts a fresh one
        // there.
        Bm.SetPlace(Game.placeManager.FindById(31));
        Bm.Stop();
        Bm.Init();
        RunUntil(() => Bm.battleResultMgr.AllLose);
        Assert.Contains("ExpPerHour: 0/h", Screen);
        Assert.Contains("PlaceName: Abyss", Screen);
    }

    // Damage never falls below 1; a guard halves it.
    [Fact]
    public void DamageFloorOfOneAndGuardHalves() {
        // DEF 1000 pushes the hero's hits down to the floor of 1, while ATK 100 gives enemy hits
        // large enough to show halving.
        LoadWithToughEnemies(100, 1000);
        // Every enemy hit in the run must be logged as guarded, and the check below depends on
        // this guard value of 1 on effect row 1.
        Game.generalDB.effectDB.Rows.First(r => r._effectId == 1)._guard = 1f;
        Host.Run(10);
        // Lines are split by direction: the hero's name followed by " attacked" marks the hero's
        // hits, and " attacked" followed by the cyan hero name marks enemy hits.
        var lines = Regex.Matches(Screen, "Log\\(Clone\\): .* attacked .*").Select(m => m.Value.TrimEnd()).ToList();
        var hero = lines.Where(l => l.Contains("Hero</color> attacked")).ToList();
        var foes = lines.Where(l => l.Contains("attacked <color=cyan>Hero")).ToList();
        Assert.NotEmpty(hero);
        Assert.NotEmpty(foes);
        Assert.All(hero, l => Assert.EndsWith(" 1dmg", l));
        Assert.All(foes, l => {
            var m = Regex.Match(l, " (\\d+)dmg\\(guarded\\)$");
            Assert.True(m.Success, l);
            int n = int.Parse(m.Groups[1].Value);
            Assert.InRange(n, 14, 24);
        });
    }

    // A stun skill makes its target skip turns until it ends; a buff raises allies' totals; icons come and go.
    [Fact]
    public void SkillsStunAndBuffThenExpire() {
        // Enemy ATK and DEF of zero together with 100000 HP keep the battle running long enough
        // for skills to be used and then expire.
        LoadWithToughEnemies(0, 0);
        Host.Run(0.2f);
        // A second player from stats row 4 is placed at position 2. Stop and Init restart the
        // battle so that this player takes part.
        var monk = new Player(Game.generalDB.FindPlayerStatsById(4), 2);
        Game.playerManager.AddPlayer(monk);
        Bm.Stop();
        Bm.Init();
        // Hero's ATK is taken before any buff, so it can be compared once the buff has ended.
        int atk = Hero.TotalATK;
        Enemy e = null;
        // The lambda assigns e on each check, so e ends up as the first enemy found stunned.
        RunUntil(() => (e = Enemies.FirstOrDefault(x => x.IsStun)) != null);
        // Morale is recorded during the stun; the same value after the stun shows that skipping
        // turns leaves it unchanged.
        int morale = e.morale;
        Assert.Equal(1, Icons(e).childCount);
        Assert.Contains("SkillName: Stun Blow", Screen);
        RunUntil(() => Hero.statusEffects.Any(s => s.category == StatusEffect.Category.ATK));
        Assert.Contains("SkillName: War Cry", Screen);
        Assert.True(Hero.TotalATK > atk);
        Assert.Equal(1, Icons(Hero).childCount);
        Assert.Equal(1, Icons(monk).childCount);
        RunUntil(() => !e.IsStun);
        Assert.Equal(morale, e.morale);
        RunUntil(() => Hero.statusEffects.Count == 0);
        Assert.Equal(atk, Hero.TotalATK);
        // Unity destroys the icon object only at the end of the frame, so one frame passes before
        // the children are counted.
        Host.Frame();
        Assert.Equal(0, Icons(Hero).childCount);
        Host.Run(5);
        Assert.Contains("<color=red>", Regex.Match(Screen, "Log\\(Clone\\): .* has stunned").Value);
    }

    // Each skill range picks its targets from the actor's position, skipping the dead (4).
    [Theory]
    [InlineData(1, 5, new[] { 5 })]
    [InlineData(2, 2, new[] { 2 })]
    [InlineData(3, 8, new[] { 7, 9 })]
    [InlineData(4, 8, new[] { 1, 7 })]
    [InlineData(5, 8, new[] { 1, 5, 7, 9 })]
    [InlineData(6, 8, new[] { 1, 2, 5, 7, 9 })]
    public void SkillRangePicksTargets(int range, int actorPos, int[] expected) {
        Start();
        // Each enemy is built from row 0, with both its position and BattlePosition set to pos.
        Enemy At(int pos) => new Enemy(Game.generalDB.enemyDB.Rows[0], pos) { BattlePosition = pos };
        var actor = At(actorPos);
        actor.activeSkill = Game.generalDB.FindActiveSkillById(1);
        actor.activeSkill.Range = TargetMgr.ConvertRange(range);
        // The opponents stand at 1, 2, 4, 5, 7 and 9. Index 2 is the one at 4, and HP 0 makes it
        // dead, so 4 never appears in the expected lists.
        var opponents = new[] { 1, 2, 4, 5, 7, 9 }.Select(At).ToList<Character>();
        opponents[2].CurrentHP = 0;
        // The positions are sorted before comparing, so the order Decide returns is not checked.
        // For example, range 3 from position 8 must yield exactly 7 and 9.
        Assert.Equal(expected, Bm.targetMgr.Decide(actor, opponents, true).Select(c => c.BattlePosition).OrderBy(p => p));
    }

    // The hourly average keeps the last 3 results and stretches the time by the losses.
    [Fact]
    public void HourlyAverageCountsLosses() {
        Start();
        // A fresh game counts as all lost before any battle result exists.
        Assert.True(Bm.battleResultMgr.AllLose);
        // Each result gives 30 exp and 60 money over 9 seconds. 6,000/h means 60 exp over 36
        // seconds, which is more than the 18 seconds of these two wins.
        Bm.battleResultMgr.Add(new BattleResult(30, 60, 9f));
        Bm.battleResultMgr.Add(new BattleResult(30, 60, 9f));
        // Called directly because no battle ends here to refresh the display.
        Bm.ShowHourAverage();
        Assert.Contains("ExpPerHour: 6,000/h", Screen);
        Assert.Contains("MoneyPerHour: 12,000/h", Screen);
    }

    // A win drops a findable equip into the inventory, saved; with 200 held it becomes enhance stones, saved.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WinDropsEquipOrStonesWhenFull(bool full) {
        Start();
        // Every job's drop value is raised so that the first win yields a drop.
        foreach (var j in Game.playerManager.allJobs) j.effect.Drop = 400;
        // AddEquip returns false once the inventory is full, so the loop fills it; the later check
        // shows that the limit is 200.
        while (full && Inv.AddEquip(new Equip(Game.generalDB.FindEquipById(1), Item.Rarity.Normal, null))) { }
        RunUntil(() => Results.Any(r => r.IsWin));
        // These values are taken when the first win is recorded, before the 1.2 seconds in which
        // the drop is handled.
        int stones = Inv.enhanceStoneNum, count = Inv.equips.Count;
        Host.Run(1.2f);
        Assert.Contains("Log(Clone): Got:", Screen);
        if (full) {
            Assert.Equal(200, count);
            Assert.True(stones > 0);
        } else {
            // A new game starts with an empty inventory, so index 0 is the drop.
            var drop = Inv.equips[0];
            Assert.InRange(drop.ID, 1, 8);
            Assert.InRange(drop.rarity, Item.Rarity.Normal, Item.Rarity.Great);
            Assert.Contains("Got:" + drop.NameWithColor(), Screen);
        }
        // The values are read again after the drop so that Restart can be checked against them.
        // The equip count is compared only when the inventory was not full.
        stones = Inv.enhanceStoneNum;
        count = Inv.equips.Count;
        Restart();
        Assert.Equal(stones, Inv.enhanceStoneNum);
        if (!full) Assert.Equal(count, Inv.equips.Count);
    }
}
