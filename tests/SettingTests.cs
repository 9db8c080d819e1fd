/*
 * Drives the game through its test host by tapping named UI elements, advancing game time and
 * reading the captured screen text, covering language, rebirth, skill levels and background music.
 * Each test calls Start, then mixes direct changes to manager fields with taps, and calls Restart
 * to check what was saved. Tests call save methods such as SaveBattleInfo before Restart when
 * their checks depend on data surviving it.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingTests : GameTest {
    static RebirthManager RM => Game.rebirthManager;
    static PlayerManager PM => Game.playerManager;
    static LocalizeMgr L => LocalizeMgr.instance;
    string Out => Screen;

    /// <summary>
    /// Each name must be tappable, or the assertion fails and reports that name. The 0.1 seconds of
    /// run time after each tap let its effects reach Out before the next tap or assertion.
    /// </summary>
    void Tap(params string[] names) {
        foreach (var n in names) {
            Assert.True(Host.Tap(n), n);
            Host.Run(0.1f);
        }
    }

    // First start follows the system language; the toggle switches, saves and is kept.
    [Theory]
    [InlineData("ja-JP", true)]
    [InlineData("en-US", false)]
    public void LanguageFollowsSystemThenToggleIsSavedAndKept(string culture, bool jp) {
        // The culture is set before Start, so the first start reads it.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Start();
        Assert.Equal(jp, L.IsJP);
        Assert.Contains(jp ? "PlaceName: 草原" : "PlaceName: Meadow", Out);
        // Taps the button for the language that is not active, so each case switches the other
        // way.
        Tap("MenuSetting", jp ? "Lang_EN" : "Lang_JA");
        Assert.Equal(!jp, L.IsJP);
        Assert.Contains(jp ? "SkillPoint: Rebirth 0 SP 0" : "SkillPoint: 転生 0 SP 0", Out);
        Assert.Equal(jp ? "EXP Up" : "経験値アップ", L.Get("TC_EXP"));
        Restart();
        Assert.Equal(!jp, L.IsJP);
        Assert.Contains(jp ? "PlaceName: Meadow" : "PlaceName: 草原", Out);
        // TextLocalizer: the level-up popup after the next win
        PM.players[0].Exp = 9;
        // Stops once Level reaches 2 or after 30 one-second steps, so a missing level-up fails at
        // the assertion and does not hang.
        for (int i = 0; i < 30 && PM.players[0].Level < 2; i++) Host.Run(1);
        Host.Run(0.2f);
        Assert.Contains(jp ? "LevelUp: Level Up" : "LevelUp: レベルアップ", Out);
    }

    // Rebirth refused before Chaos Place, then 5 + places past 30 and the places start over; skills levelled, saved and resumed.
    [Fact]
    public void RebirthRefusedThenGrantsPointsLevelsSkillsAndResumes() {
        Start();
        DataMgr.instance.SaveBattleInfo();
        float exp = PM.PartyExpModifier, money = PM.PartyMoneyModifier, drop = PM.PartyDropModifier;
        Tap("MenuSetting", "Rebirth");
        Assert.Contains("Notice: You need to clear 'Chaos Place'", Out);
        Assert.Equal(0, RM.totalRebirthNum);
        Assert.Equal(0, RM.remainSkillPoint);
        Game.placeManager.clearedPlaceIds.UnionWith(new[] { 1, 8, 30, 31 });
        Game.placeManager.firstClearedPlaceIds.UnionWith(new[] { 1, 8, 30, 31 });
        DataMgr.instance.SaveClearPlace();
        BattleMgr.instance.SetPlace(Game.placeManager.FindById(31));
        Tap("Rebirth");
        // SP 6 is 5 plus one, because 31 is the only marked place above 30.
        Assert.Contains("SkillPoint: Rebirth 1 SP 6", Out);
        // The first-clear set still holds its 4 ids right after rebirth, while the cleared set is
        // empty after Restart.
        Assert.Equal(4, Game.placeManager.firstClearedPlaceIds.Count);
        Restart();
        Assert.Equal(1, RM.totalRebirthNum);
        Assert.Equal(6, RM.remainSkillPoint);
        Assert.Empty(Game.placeManager.clearedPlaceIds);
        Assert.Equal(1, BattleMgr.instance.currentPlace.ID);
        Tap("MenuSetting", "Rebirth");
        Assert.Equal(1, RM.totalRebirthNum);
        // Splitting on the notice gives one more piece than there are occurrences, so 2 means a
        // second refusal notice was written.
        Assert.Equal(2, Out.Split("Notice: You need to clear 'Chaos Place'").Length - 1);
        Tap("Rebirth_EXP", "Rebirth_MONEY", "Rebirth_MONEY", "Rebirth_DROP");
        Assert.Equal(new[] { 1, 2, 1, 1, 2 }, RM.ConvertSave().Take(4).Append(RM.remainSkillPoint));
        Assert.Contains("RebirthLv_MONEY: Money Up Lv2", Out);
        // Each EXP or Money level adds 0.1 to its modifier, and one Drop level adds 0.0003 here.
        Assert.Equal(exp + 0.1f, PM.PartyExpModifier, 4);
        Assert.Equal(money + 0.2f, PM.PartyMoneyModifier, 4);
        Assert.Equal(drop + 0.0003f, PM.PartyDropModifier, 6);
        DataMgr.instance.SaveBattleInfo();
        Restart();
        Assert.Equal(new[] { 1, 2, 1, 1, 2 }, RM.ConvertSave());
        Assert.Equal(money + 0.2f, PM.PartyMoneyModifier, 4);
    }

    // A level costs level/5 + 1 points; short points are refused with a notice, per skill.
    [Fact]
    public void SkillCostStepsEveryFiveLevelsAndShortIsRefused() {
        Start();
        RM.remainSkillPoint = 20;
        Tap("MenuSetting");
        // Select is lazy, so no tap happens until ToArray runs it. The loop starts from 20 points,
        // and levels 0–10 cost 5×1 + 5×2 + 3 = 18, which leaves 2.
        var costs = Enumerable.Range(0, 11).Select(i => {
            int before = RM.remainSkillPoint;
            Tap("Rebirth_EXP");
            return before - RM.remainSkillPoint;
        });
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3 }, costs.ToArray());
        Assert.Equal(2, RM.remainSkillPoint);
        // Level 11 would cost 11/5 + 1 = 3, more than the 2 points left.
        Tap("Rebirth_EXP");
        Assert.Equal(11, RM.expLv);
        Assert.Equal(2, RM.remainSkillPoint);
        Assert.Contains("Notice: Not enough skill points", Out);
        Tap("Rebirth_MONEY", "Rebirth_DROP");
        Assert.Equal(new[] { 11, 1, 1, 0, 0 }, RM.ConvertSave());
        // Clears the captured text, so the notice check below sees only the new refusal.
        screen.GetStringBuilder().Clear();
        Tap("Rebirth_DROP");
        Assert.Equal(1, RM.dropLv);
        Assert.Contains("Notice: Not enough skill points", Out);
    }

    // ResetSkill returns the points spent on all levels and the modifiers fall back.
    [Fact]
    public void ResetSkillReturnsAllSpentPointsAndModifiersFallBack() {
        Start();
        float exp = PM.PartyExpModifier, money = PM.PartyMoneyModifier, raw = PM.PartyDropModifierRaw;
        // The expected refund is 2 left, plus 7 for six EXP levels (5×1 + 2), plus 18 for eleven
        // Money levels, plus 1 for one Drop level, making 28.
        RM.expLv = 6; RM.moneyLv = 11; RM.dropLv = 1; RM.remainSkillPoint = 2;
        Assert.Equal(exp + 0.6f, PM.PartyExpModifier, 4);
        Assert.Equal(money + 1.1f, PM.PartyMoneyModifier, 4);
        Assert.Equal(0.003f * (raw + 0.1f), PM.PartyDropModifier, 6);
        DataMgr.instance.SaveBattleInfo();
        Tap("MenuSetting", "ResetSkill");
        Restart();
        Assert.Equal(new[] { 0, 0, 0, 0, 2 + 7 + 18 + 1 }, RM.ConvertSave());
        Assert.Contains("SkillPoint: Rebirth 0 SP 28", Out);
        Assert.Equal(exp, PM.PartyExpModifier, 4);
        Assert.Equal(0.003f * raw, PM.PartyDropModifier, 6);
    }

    // The place's BGM plays; travelling fades it out, then the next fades in to the set volume, even when a travel cuts in.
    [Fact]
    public void PlaceBgmFadesOutThenNextFadesInAndVolumesReadBack() {
        Start();
        var sm = SoundManager.instance;
        Assert.Contains("♪ field", Out);
        // A volume below the default 1 makes the end of the fade distinguishable.
        sm.SetBGMVolume(0.8f);
        Game.placeManager.clearedPlaceIds.Add(1);
        Tap("MenuMap", "Place_8");
        Assert.Contains("♪ button", Out);
        Host.Run(0.4f);
        // Mid-fade: volume is partly down and the next tune has not started.
        Assert.InRange(sm.BGMVolume(), 0.1f, 0.6f);
        Assert.DoesNotContain("♪ dungeon", Out);
        Host.Run(0.6f);
        Assert.Contains("♪ dungeon", Out);
        Assert.True(sm.BGMVolume() < 0.8f);
        Host.Run(1.2f);
        Assert.Equal(0.8f, sm.BGMVolume(), 3);
        // travelling again while the fade runs still ends at the set volume
        Tap("MenuMap", "Place_1");
        Host.Run(0.3f);
        // The second travel arrives while the fade from the first is still running.
        Tap("MenuMap", "Place_1");
        Host.Run(3);
        Assert.Equal(0.8f, sm.BGMVolume(), 3);
    }

    // PlayBGM of the tune already playing restarts nothing.
    [Fact]
    public void SameBgmNotRestarted() {
        Start();
        screen.GetStringBuilder().Clear();
        Tap("MenuMap", "Place_1");
        Host.Run(5);
        Assert.DoesNotContain("♪ field", Out);
        // Volume stays at the default 1 because no fade was started.
        Assert.Equal(1f, SoundManager.instance.BGMVolume());
    }
}
