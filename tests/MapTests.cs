/*
 * Tests place progression and the town. StartStrong loads the game and sets each party member's
 * base stats to 99999, then recomputes them, so fights end at once. Fight restarts the battle at a
 * given place, taps the boss button and runs 20 seconds. The tests then check clears, the
 * first-clear diamonds, the automatic move to the next place, map icons, one-time notices and shop
 * results, and most of them use Restart to prove the outcome was saved. Count counts occurrences
 * of a text in the screen output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MapTests : GameTest {
    // Start with a party that wins every fight at once.
    void StartStrong(params int[] cleared) {
        Start();
        foreach (var p in Game.playerManager.players) {
            // These are base values, so SetPlayerAttributeByLevel has to run afterwards to rebuild
            // the stats from them.
            p.FirstHP = p.FirstATK = p.FirstDEF = 99999;
            p.SetPlayerAttributeByLevel();
        }
        // Cleared ids are added to the live set only, which makes the later places open for travel
        // and fights.
        foreach (int id in cleared) Game.placeManager.clearedPlaceIds.Add(id);
    }

    void Fight(int placeId) {
        var bm = BattleMgr.instance;
        // The running battle is stopped before the place changes, and Init starts the new one
        // there.
        bm.Stop();
        bm.SetPlace(Game.placeManager.FindById(placeId));
        bm.Init();
        // Asserting the tap result makes a missing boss button fail here rather than in a later
        // check.
        Assert.True(Host.Tap("BossButton"));
        Host.Run(20);
    }

    /// <summary>
    /// Splitting on part gives one more piece than there are occurrences. For example, "a x b x"
    /// split on "x" gives 3 pieces, so 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    // Boss button, boss group at its positions, clear, bonus, auto move, map refresh, saved.
    [Fact]
    public void BossWinClearsPlaceAndMovesOn() {
        StartStrong();
        var bm = BattleMgr.instance;
        Assert.True(Host.Tap("BossButton"));
        Assert.Contains("PopupNext: Boss waiting", Screen);
        // Waits up to 400 frames for the boss panel to appear, which marks the start of the boss
        // battle.
        for (int i = 0; i < 400 && !bm.bossAppearPanel.activeSelf; i++) Host.Frame();
        var foes = (List<Enemy>)typeof(BattleMgr).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bm);
        // The boss stands at position 5, with a Slime on each side at 4 and 6.
        Assert.Equal(new[] { "Goblin King@5", "Slime@4", "Slime@6" }, foes.Select(e => e.Name + "@" + e.Position));
        // The map is opened during the fight, so that its refresh after the clear can be checked
        // below.
        Assert.True(Host.Tap("MenuMap"));
        Host.Run(15);
        Assert.Contains(1, Game.placeManager.clearedPlaceIds);
        Assert.Equal(8, bm.currentPlace.ID);
        // A new game starts with no diamonds, so the 3 here are the first-clear bonus.
        Assert.Equal(3, Game.inventoryManager.diamond);
        string s = Screen;
        Assert.Contains("Notice: Moved to:Cave", s);
        Assert.Contains("Notice: First Kill Bonus. Get Diamond:3", s);
        Assert.Contains("Cleared: Meadow", s);
        Assert.Contains("Current: Cave", s);
        Assert.False(Host.Find("Place_1").GetComponent<MapIconTgl>().current.activeSelf);
        // After Restart, the clear, the first clear, the diamonds and the new place must all come
        // back from the save.
        Restart();
        Assert.Contains(1, Game.placeManager.clearedPlaceIds);
        Assert.Contains(1, Game.placeManager.firstClearedPlaceIds);
        Assert.Equal(3, Game.inventoryManager.diamond);
        Assert.Equal(8, BattleMgr.instance.currentPlace.ID);
    }

    // A place cleared again after its clear was taken away (as rebirth does) moves on but pays no second bonus.
    [Fact]
    public void FirstClearBonusOnlyOnce() {
        StartStrong();
        Fight(1);
        // Removing only the cleared id keeps the first-clear record, and that record is what stops
        // a second bonus.
        Game.placeManager.clearedPlaceIds.Remove(1);
        Fight(1);
        Assert.Contains(1, Game.placeManager.clearedPlaceIds);
        Assert.Equal(8, BattleMgr.instance.currentPlace.ID);
        Assert.Equal(3, Game.inventoryManager.diamond);
        string s = Screen;
        // Both clears move the party to Cave, but only the first one pays.
        Assert.Equal(2, Count(s, "Notice: Moved to:Cave"));
        Assert.Equal(1, Count(s, "First Kill Bonus"));
    }

    // Clearing 30 leaves the permanent rebirth notice; clearing 8 asks once for a review.
    [Theory]
    [InlineData(30)]
    [InlineData(8)]
    public void BossEvents(int placeId) {
        // Places 1 and 8 are marked cleared so that the place under test can be reached, and then
        // its own clear is taken away.
        StartStrong(1, 8);
        Game.placeManager.clearedPlaceIds.Remove(placeId);
        Fight(placeId);
        Assert.Contains(placeId, Game.placeManager.clearedPlaceIds);
        string s = Screen;
        if (placeId == 30) {
            Assert.Equal(31, BattleMgr.instance.currentPlace.ID);
            Assert.NotNull(Host.Find("PermanentNotice"));
            Assert.Contains("You can Rebirth now.", s);
            Assert.DoesNotContain("Rate this game", s);
            // After tapping the notice, one frame lets the destroyed object disappear before
            // Host.Find is called.
            Assert.True(Host.Tap("PermanentNotice"));
            Host.Frame();
            Assert.Null(Host.Find("PermanentNotice"));
        } else {
            Assert.Equal(30, BattleMgr.instance.currentPlace.ID);
            Assert.True(Game.reviewed);
            Assert.Contains("Rate this game now?", s);
            Assert.Null(Host.Find("PermanentNotice"));
            // Cancel closes the prompt. Clearing 8 a second time must not show it again, so the
            // count stays 1.
            Assert.True(Host.Tap("Cancel"));
            Host.Frame();
            Assert.Null(Host.Find("Confirmation"));
            Game.placeManager.clearedPlaceIds.Remove(8);
            Fight(8);
            Assert.Equal(1, Count(Screen, "Rate this game now?"));
        }
    }

    // Icons show current / cleared; a locked place is refused, an open field becomes the battle place.
    [Fact]
    public void MapTravelHonoursLock() {
        StartStrong();
        Assert.True(Host.Tap("MenuMap"));
        Assert.True(Host.Find("Place_1").GetComponent<MapIconTgl>().current.activeSelf);
        Assert.False(Host.Find("Place_1").GetComponent<MapIconTgl>().cleared.activeSelf);
        // Place 8 is locked while 1 is not cleared, so the tap leaves the battle place at 1.
        Assert.True(Host.Tap("Place_8"));
        Assert.Contains("Notice: Defeat the boss of the previous place first", Screen);
        Assert.Equal(1, BattleMgr.instance.currentPlace.ID);
        // With only 1 cleared, place 30 is still refused because 8 before it is not cleared.
        Game.placeManager.clearedPlaceIds.Add(1);
        Assert.True(Host.Tap("Place_30"));
        Assert.Equal(1, BattleMgr.instance.currentPlace.ID);
        // right after a battle ends the travel starts one battle, not also the one the end queued
        var results = BattleMgr.instance.battleResultMgr.battleResults;
        // Runs frames until a new result replaces the last one, which means the tap below lands
        // right after a battle has ended.
        for (var last = results.Last(); results.Last() == last;) Host.Frame();
        Assert.True(Host.Tap("Place_8"));
        Host.Run(1.5f);
        // A battle time above 1.4 after 1.5 seconds shows the timer ran without a break since the
        // tap.
        Assert.True(BattleMgr.instance.CurrentTime > 1.4f);
        Host.Run(10);
        Assert.Equal(8, BattleMgr.instance.currentPlace.ID);
        Assert.Contains("♪ dungeon", Screen);
        Assert.Equal("Cave", BattleMgr.instance.placeName.text);
        Assert.True(Host.Find("Place_8").GetComponent<MapIconTgl>().current.activeSelf);
        Assert.False(Host.Find("Place_1").GetComponent<MapIconTgl>().current.activeSelf);
        Assert.True(Host.Find("Place_1").GetComponent<MapIconTgl>().cleared.activeSelf);
        Restart();
        Assert.Equal(8, BattleMgr.instance.currentPlace.ID);
    }

    // The town lists players and equips; hiring and buying cost money, are saved, the hire waits outside the party.
    [Fact]
    public void TownHireAndBuy() {
        Start();
        Host.Tap("MenuMap");
        // Place 2 is a town: tapping it opens the shop and leaves the battle place at 1.
        Assert.True(Host.Tap("Place_2"));
        Assert.Equal(1, BattleMgr.instance.currentPlace.ID);
        string s = Screen;
        Assert.Contains("HireName: Mage 100", s);
        // Carriage returns are removed, so the multi-line text matches whatever line ending the
        // output uses.
        Assert.Contains("EquipName: Bronze Sword\nEquipStats: HP:0 ATK:3 DEF:0\nEquipPrice: 50", s.Replace("\r", ""));
        Assert.NotNull(Host.Find("Buy_10"));
        // The counts are taken before adding money. After the 150 added and the Mage's 100, money
        // is m + 50, and buying the 50-cost Bronze Sword brings it back to m.
        int n = Game.inventoryManager.equips.Count, m = Game.inventoryManager.money;
        Game.inventoryManager.AddMoney(150);
        Assert.True(Host.Tap("Hire_2"));
        Assert.Contains("Notice: Mage joined", Screen);
        Restart();
        var mage = Game.playerManager.players.Single(p => p.ID == 2);
        // Position -1 keeps the hired player out of the party.
        Assert.Equal(-1, mage.Position);
        Assert.DoesNotContain(mage, Game.playerManager.Party());
        Assert.Equal(m + 50, Game.inventoryManager.money);
        Host.Tap("MenuMap");
        Host.Tap("Place_2");
        Assert.True(Host.Tap("Buy_1"));
        Assert.Equal(m, Game.inventoryManager.money);
        Assert.Equal(n + 1, Game.inventoryManager.equips.Count);
        Assert.Equal(1, Game.inventoryManager.equips.Last().ID);
        s = Screen;
        Assert.Contains("Notice: Bought Bronze Sword", s);
        Assert.Contains("Money: " + m, s);
        Restart();
        Assert.Contains(Game.inventoryManager.equips, e => e.ID == 1);
        Assert.Equal(m, Game.inventoryManager.money);
    }

    // Refusals: short of money, already hired, inventory full; nothing is charged or added.
    [Fact]
    public void ShopRefusals() {
        Start();
        var inv = Game.inventoryManager;
        Host.Tap("MenuMap");
        Host.Tap("Place_2");
        // Sets the balance to 299, which is too little for Hire_3 and for Buy_10, but enough for
        // one Hire_2 at 100, leaving 199.
        inv.AddMoney(299 - inv.money);
        Assert.True(Host.Tap("Hire_3"));
        Assert.DoesNotContain(Game.playerManager.players, p => p.ID == 3);
        Assert.True(Host.Tap("Hire_2"));
        // The second tap on Hire_2 is refused as already hired, so money stays at 199.
        Assert.True(Host.Tap("Hire_2"));
        Assert.Equal(199, inv.money);
        Assert.Equal(1, Game.playerManager.players.Count(p => p.ID == 2));
        Assert.Contains("Notice: Already hired", Screen);
        Assert.True(Host.Tap("Buy_10"));
        Assert.Equal(199, inv.money);
        // The two notices come from the refused Hire_3 and the refused Buy_10.
        Assert.Equal(2, Count(Screen, "Notice: Not enough money"));
        while (inv.equips.Count < 200) inv.AddEquip(new Equip(Game.generalDB.FindEquipById(2), Item.Rarity.Normal, null));
        // With 200 equips held, the purchase is refused before any money is charged.
        Assert.True(Host.Tap("Buy_1"));
        Assert.Equal(199, inv.money);
        Assert.Equal(200, inv.equips.Count);
        Assert.Contains("Notice: Inventory is full", Screen);
    }
}
