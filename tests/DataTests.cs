/*
 * Checks persistence through ES2 and table lookups. RoundTrip saves a value under one key and
 * loads it back, which tests the player, equip, battle result and AudioClip serializers.
 * SavesLoadAtNextStart changes state on the scene's managers, calls each DataMgr save, then
 * Restart reloads the scene and the new manager instances are checked. RowsByIdAndUnknown checks
 * LocalizeDB and PassiveSkillDB row lookups by enum and by string name, including unknown ids, and
 * the fallback text of LocalizeMgr.Get.
 */
using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;
using Xunit;

public class DataTests : GameTest {
    /// <summary>
    /// Every call reuses the key "k", so each save overwrites the one before it.
    /// </summary>
    static T RoundTrip<T>(T v) { ES2.Save(v, "k"); return ES2.Load<T>("k"); }

    // Player, Equip, BattleResult round-trip; the player loads at the level its Exp gives, a no-effect equip with none.
    [Fact]
    public void UserTypesRoundTrip() {
        Start();
        var db = Game.generalDB;
        var p = new Player(db.playerDB.Rows[0], 5);
        // 1000 exp from level 1 must load back as level 11. ATK is compared with the original's
        // value rather than a fixed number.
        p.AddExp(1000);
        var q = RoundTrip(p);
        // The tuple compares every field in one assert, and a failure message shows both tuples.
        Assert.Equal((1, 1000d, "Hero", 5, 11, 2, p.ATK), (q.ID, q.Exp, q.Name, q.Position, q.Level, q.job.ID, q.ATK));
        // The equip is enhanced, marked favorite and worn on the right hand of player 1, so that
        // each of these fields has to survive the save.
        var e = new Equip(db.equipDB.Rows[0], Item.Rarity.Great, Game.FindEffectById(2)) { Enhance = 3, favorite = true, equippedPlayerId = 1, equippedBody = Player.BodyParts.RightHand };
        // The second equip has no effect and is not worn; it must load with effect null and player
        // id -1.
        var l = RoundTrip(new List<Equip> { e, new Equip(db.equipDB.Rows[1], Item.Rarity.Poor, null) });
        Assert.Equal((1, 3, 2, Player.BodyParts.RightHand, 1, Item.Rarity.Great, true, "Bronze Sword", 3), (l[0].ID, l[0].Enhance, l[0].effect.ID, l[0].equippedBody, l[0].equippedPlayerId, l[0].rarity, l[0].favorite, l[0].Name, l[0].ATK));
        Assert.Null(l[1].effect);
        Assert.Equal((-1, Item.Kind.Shield), (l[1].equippedPlayerId, l[1].kind));
        var r = RoundTrip(new BattleResult(7, 9, 2.5f));
        Assert.Equal((7, 9, 2.5f), (r.exp, r.money, r.elapsedSecond));
    }

    // ES2_AudioClip keeps a clip's name, samples, channels, frequency and data.
    [Fact]
    public void AudioClipRoundTrip() {
        // 3 samples in 2 channels make 6 interleaved floats, which is the length of d and of the
        // read-back buffer o.
        var c = AudioClip.Create("beep", 3, 2, 8000, false);
        float[] d = { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f };
        c.SetData(d, 0);
        var a = RoundTrip(c);
        var o = new float[6];
        a.GetData(o, 0);
        Assert.Equal(("beep", 3, 2, 8000), (a.name, a.samples, a.channels, a.frequency));
        // The floats are compared exactly, so the clip data must round-trip with no loss of
        // precision.
        Assert.Equal(d, o);
    }

    // Resume: every DataMgr save is read back by the load at the next start.
    [Fact]
    public void SavesLoadAtNextStart() {
        Start();
        // The locals are bound again after Restart, because reloading the scene creates new
        // manager instances.
        var pm = Game.playerManager; var inv = Game.inventoryManager; var pl = Game.placeManager; var rb = Game.rebirthManager;
        var bm = BattleMgr.instance;
        pm.AddPlayer(new Player(Game.generalDB.playerDB.Rows[1], 2));
        pm.players[0].AddExp(100);
        inv.money = 1234; inv.diamond = 7; inv.enhanceStoneNum = 42;
        var e = new Equip(Game.generalDB.equipDB.Rows[0], Item.Rarity.Good, Game.FindEffectById(1));
        inv.AddEquip(e);
        inv.Equip(pm.players[0], e, Player.BodyParts.RightHand);
        bm.currentPlace = pl.FindById(8);
        pl.clearedPlaceIds.Add(1); pl.firstClearedPlaceIds.Add(1);
        bm.battleResultMgr.Add(new BattleResult(11, 22, 3f));
        rb.expLv = 2; rb.moneyLv = 1; rb.dropLv = 3; rb.totalRebirthNum = 1; rb.remainSkillPoint = 4;
        Game.purchasedOneTimeDia = true;
        LocalizeMgr.instance.ChangeLang(LocalizeMgr.Lang.JAPANESE);
        var dm = DataMgr.instance;
        dm.SaveCurrentPlace(); dm.SaveEnhance(); dm.SaveEquip(); dm.SaveClearPlace(); dm.SaveFirstClearPlace();
        dm.SaveDiamond(); dm.SaveBattleInfo(); dm.SaveOneTimeDiamond(); dm.SaveRebirth();
        Restart();
        pm = Game.playerManager; inv = Game.inventoryManager; pl = Game.placeManager; rb = Game.rebirthManager;
        Assert.Equal(new[] { 1, 2 }, pm.players.Select(x => x.ID));
        // 100 exp gives level 4. The name comes back in Japanese because the language change was
        // saved as well.
        Assert.Equal((100d, 4, "勇者"), (pm.players[0].Exp, pm.players[0].Level, pm.players[0].Name));
        Assert.Equal((1234, 7, 42), (inv.money, inv.diamond, inv.enhanceStoneNum));
        Assert.Equal((1, 1, Item.Rarity.Good), (inv.equips.Single().ID, inv.equips[0].effect.ID, inv.equips[0].rarity));
        // Same checks identity: the worn equip after loading must be the inventory's own object,
        // not a separate copy.
        Assert.Same(inv.equips[0], pm.players[0].righthand);
        Assert.Equal(8, BattleMgr.instance.currentPlace.ID);
        Assert.Equal(new[] { 1 }, pl.clearedPlaceIds);
        Assert.Equal(new[] { 1 }, pl.firstClearedPlaceIds);
        Assert.Equal(22, BattleMgr.instance.battleResultMgr.battleResults.Last().money);
        // ConvertSave lists expLv, moneyLv, dropLv, totalRebirthNum and remainSkillPoint in that
        // order, matching 2, 1, 3, 1, 4 set above.
        Assert.Equal(new List<int> { 2, 1, 3, 1, 4 }, rb.ConvertSave());
        Assert.True(Game.purchasedOneTimeDia);
        Assert.True(LocalizeMgr.instance.IsJP);
    }

    // LocalizeDB and PassiveSkillDB rows by enum and string; unknown ids give none, LocalizeMgr.Get "Error1".
    [Fact]
    public void RowsByIdAndUnknown() {
        Start();
        // LocalizeDB is found by its object name, while PassiveSkillDB is a component on the
        // generalDB object.
        var loc = Host.Find("LocalizeDB").GetComponent<LocalizeDB>();
        var ps = Game.generalDB.GetComponent<PassiveSkillDB>();
        Assert.Equal("Got 1 diamond", loc.GetRow(LocalizeDB.rowIds.ADDDIA)._EN);
        Assert.Equal("Help", loc.GetRow("HELP")._EN);
        Assert.Null(loc.GetRow("NOPE"));
        // Casting an out-of-range number to the enum gives null, the same as an unknown string
        // name.
        Assert.Null(loc.GetRow((LocalizeDB.rowIds)999));
        // Unlike GetRow, LocalizeMgr.Get returns the text "Error1" for an unknown key rather than
        // null.
        Assert.Equal("Error1", LocalizeMgr.instance.Get("NOPE"));
        Assert.Equal("Help", LocalizeMgr.instance.Get("HELP"));
        Assert.Equal("MONEY", ps.GetRow(PassiveSkillDB.rowIds.ID_2)._name);
        Assert.Equal(3, ps.GetRow("ID_3")._skillId);
        Assert.Null(ps.GetRow("ID_9"));
        Assert.Null(ps.GetRow((PassiveSkillDB.rowIds)7));
    }
}
