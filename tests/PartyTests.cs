/*
 * Tests the party screens and the equip rules on InventoryManager. Add makes an equip with no
 * effect and puts it in the inventory. Hire makes a player at a given position and adds it. Rows
 * reads the on-screen list by finding objects named prefix1, prefix2 and onward and returns their
 * equips in display order. The tests tap menus, toggles and rows by object name, compare what Rows
 * returns or what is written to Screen, and use Restart to prove that worn equips and formation
 * changes were saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartyTests : GameTest {
    InventoryManager Inv => Game.inventoryManager;
    PlayerManager Pm => Game.playerManager;
    Player Hero => Pm.players[0];

    Equip Add(int id, Item.Rarity r = Item.Rarity.Normal) {
        var e = new Equip(Game.generalDB.FindEquipById(id), r, null);
        Inv.AddEquip(e);
        return e;
    }

    Player Hire(int id, int pos) {
        var p = new Player(Game.generalDB.FindPlayerStatsById(id), pos);
        Pm.AddPlayer(p);
        return p;
    }

    static List<Equip> Rows(string prefix) {
        var l = new List<Equip>();
        // Stops at the first missing name, so rows must be numbered from 1 without gaps. l.Count +
        // 1 gives the next name to look for.
        for (GameObject go; (go = Host.Find(prefix + (l.Count + 1))) != null;) l.Add(go.GetComponent<PurchasableTgl>().equip);
        return l;
    }

    static void Tap(string name) => Assert.True(Host.Tap(name), name);

    // The inventory's category and sort toggles filter and order the rows.
    [Fact]
    public void InventoryTogglesFilterAndSort() {
        Start();
        // The inventory is emptied, so that only the equips added here can appear in the rows.
        Inv.equips.Clear();
        var sword = Add(1, Item.Rarity.Legend);
        var cap = Add(3);
        var axe = Add(9, Item.Rarity.Poor);
        Tap("MenuItem");
        Assert.Equal(new[] { axe, cap, sword }, Rows("Equip_"));
        Assert.Contains("EquipName: Iron Axe", Screen);
        Assert.Contains("EquipPrice: 150", Screen);
        Tap("Cat_Weapon");
        // Only the two weapons remain; the cap is filtered out.
        Assert.Equal(new[] { axe, sword }, Rows("Equip_"));
        Tap("Sort_Rare");
        Assert.Equal(new[] { sword, axe }, Rows("Equip_"));
        Tap("Sort_Power");
        Assert.Equal(new[] { axe, sword }, Rows("Equip_"));
        Tap("Cat_All");
        Assert.Equal(3, Rows("Equip_").Count);
    }

    // Power sort: ATK for weapons, HP for accessories, DEF for the rest; enhancement counts.
    [Theory]
    [InlineData(Item.Kind.Weapon, 1)]
    [InlineData(Item.Kind.Accessory, 0)]
    [InlineData(Item.Kind.Armor, 2)]
    public void PowerSortUsesTheKindsStat(Item.Kind kind, int best) {
        Start();
        var l = new List<Equip>();
        // Each of the three equips has 10 in one stat and 5 in the other two: index 0 in HP, 1 in
        // ATK and 2 in DEF. The kind's stat decides which one wins; for example, Weapon picks
        // index 1.
        for (int i = 0; i < 3; i++) l.Add(new Equip { kind = kind, HP = i == 0 ? 10 : 5, ATK = i == 1 ? 10 : 5, DEF = i == 2 ? 10 : 5 });
        // The Boots have higher stats in every field but are of another kind, so the filter leaves
        // them out and 3 equips remain.
        l.Add(new Equip { kind = Item.Kind.Boots, HP = 99, ATK = 99, DEF = 99 });
        var found = Inv.FindEquips(l, InventoryManager.SortType.Power, kind);
        Assert.Equal(3, found.Count);
        Assert.Same(l[best], found[0]);
        // Enhance 30 on the next equip moves it to the top, so enhancement is added to the
        // compared stat. For example, with Weapon, l[2] overtakes l[1].
        l[(best + 1) % 3].Enhance = 30;
        Assert.Same(l[(best + 1) % 3], Inv.FindEquips(l, InventoryManager.SortType.Power, kind)[0]);
    }

    // Tapping a player shows level, job, totals and the equips it can wear, sortable; a chosen row is worn and taken off, saved.
    [Fact]
    public void StatusShowsPlayerAndWearableEquips() {
        Start();
        Inv.equips.Clear();
        var iron = Add(11);
        Add(7);
        var bronze = Add(1);
        Add(8);
        Tap("MenuStatus");
        Tap("PlayerTgl_1");
        string s = Screen;
        Assert.Contains("StatusLv: Lv " + Hero.Level, s);
        Assert.Contains("StatusJob: Job Fighter", s);
        Assert.Contains("StatusStats: HP " + Hero.TotalHP + " ATK " + Hero.TotalATK, s);
        // Only the equips the hero can wear are listed; the ones with ids 7 and 8 are not.
        Assert.Equal(new[] { bronze, iron }, Rows("Status_Equip_"));
        Tap("StatusSort_Power");
        Assert.Equal(new[] { iron, bronze }, Rows("Status_Equip_"));
        int atk = Hero.TotalATK;
        // Tapping Equip with no row chosen only shows a notice.
        Tap("Equip");
        Assert.Contains("Notice: Select equip", Screen);
        Tap("Status_Equip_1");
        Tap("Equip");
        Assert.Same(iron, Hero.righthand);
        Assert.True(Hero.TotalATK > atk);
        Assert.Contains("StatusStats: HP " + Hero.TotalHP + " ATK " + Hero.TotalATK + " DEF", Screen);
        // The save is called explicitly before Restart, so that the worn iron equip is kept.
        DataMgr.instance.SaveBattleInfo();
        Restart();
        Tap("MenuStatus");
        Assert.Equal(11, Hero.righthand.ID);
        Tap("Status_Equip_2");
        Tap("Remove");
        Assert.Null(Hero.righthand);
        Assert.Equal(atk, Hero.TotalATK);
        Restart();
        Assert.Null(Hero.righthand);
    }

    // The wearable filter follows the job's categories and the body part; optionally leaves out worn ones.
    [Fact]
    public void EquippableFilterFollowsJobAndPart() {
        Start();
        Inv.equips.Clear();
        // Ids 7 and 8 are added as equips that should be filtered out for the hero. The robe, id
        // 8, is the body equip the Mage can wear.
        var sword = Add(1); Add(7); var armor = Add(4); var robe = Add(8);
        var mage = Hire(2, -1);
        Assert.Equal(new[] { sword }, Inv.EquippablePlayerFromBodyParts(Player.BodyParts.RightHand, Hero));
        Assert.Equal(new[] { armor }, Inv.EquippablePlayerFromBodyParts(Player.BodyParts.Body, Hero));
        Assert.Equal(new[] { robe }, Inv.EquippablePlayerFromBodyParts(Player.BodyParts.Body, mage));
        Inv.Equip(Hero, sword, Player.BodyParts.RightHand);
        // Passing false leaves out equips already worn, and the sword is now worn, so the list is
        // empty.
        Assert.Empty(Inv.EquippablePlayerFromBodyParts(Player.BodyParts.RightHand, Hero, false));
    }

    // Equip / UnEquip / AllUnEquip: an equip worn by another leaves that player; a taken slot frees its old equip.
    [Fact]
    public void EquipMovesGearBetweenPlayers() {
        Start();
        var thief = Hire(3, 2);
        var bronze = Add(1); var iron = Add(11); var cap = Add(3);
        int atk = Hero.TotalATK;
        Inv.Equip(Hero, bronze, Player.BodyParts.RightHand);
        Inv.Equip(Hero, cap, Player.BodyParts.Head);
        Assert.True(Hero.TotalATK > atk);
        // Giving the hero's sword to the thief takes it off the hero. The hero's ATK returns to
        // its first value even with the cap still worn.
        Inv.Equip(thief, bronze, Player.BodyParts.RightHand);
        Assert.Null(Hero.righthand);
        Assert.Same(bronze, thief.righthand);
        Assert.Equal(3, bronze.equippedPlayerId);
        Assert.Equal(atk, Hero.TotalATK);
        // Putting iron into the thief's occupied slot frees bronze: player id -1 and body part
        // Unknown.
        Inv.Equip(thief, iron, Player.BodyParts.RightHand);
        Assert.Equal(-1, bronze.equippedPlayerId);
        Assert.Equal(Player.BodyParts.Unknown, bronze.equippedBody);
        Inv.UnEquip(thief, Player.BodyParts.RightHand);
        Assert.Null(thief.righthand);
        Assert.Equal(-1, iron.equippedPlayerId);
        Inv.AllUnEquip(Hero);
        Assert.Null(Hero.head);
        Assert.Equal(-1, cap.equippedPlayerId);
    }

    // Pick a player, tap a position: the party changes, power shows, it is saved and battles.
    [Fact]
    public void FormationPutsPickedPlayerInParty() {
        Start();
        var mage = Hire(2, -1);
        Tap("MenuFormation");
        // A player is picked first, then a slot is tapped. The party lists the Hero before the
        // Mage.
        Tap("FormationPlayer_2");
        Tap("Formation_5");
        Assert.Equal(5, mage.Position);
        Assert.Equal(new[] { Hero, mage }, Pm.Party());
        string s = Screen;
        Assert.Contains("FormationName_5: Mage", s);
        Assert.Contains("Power: Power " + Pm.PartyStrength.WithComma(), s);
        Restart();
        mage = Pm.players.Single(p => p.ID == 2);
        Assert.Equal(5, mage.Position);
        // Runs in 5-second steps, up to 120 seconds, until a battle starts with the Mage placed at
        // 5.
        for (int t = 0; t < 120 && mage.BattlePosition != 5; t += 5) Host.Run(5);
        Assert.Equal(5, mage.BattlePosition);
        Assert.NotNull(mage.go);
    }

    // Formation branches: swap with the occupant, take out with none picked, refuse to empty the party.
    [Fact]
    public void FormationSwapsRemovesAndRefusesEmptyParty() {
        Start();
        var mage = Hire(2, 2);
        Tap("MenuFormation");
        Tap("FormationPlayer_2");
        // With the Mage picked, tapping the Hero's slot swaps the two positions.
        Tap("Formation_1");
        Assert.Equal(1, mage.Position);
        Assert.Equal(2, Hero.Position);
        // With no one picked, tapping the Hero's slot takes the Hero out of the party.
        Tap("Formation_2");
        Assert.Equal(-1, Hero.Position);
        // The Mage is now the only member, so removing it is refused.
        Tap("Formation_1");
        Assert.Equal(1, mage.Position);
        Assert.Contains("The party cannot be empty", Screen);
        // Tapping an empty slot with no one picked leaves the single-member party as it is.
        Tap("Formation_4");
        Assert.Single(Pm.Party());
    }
}
