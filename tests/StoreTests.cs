using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest {
    static InventoryManager Inv => Game.inventoryManager;

    // Ad: tap hides the button and saves the view time; OK plays the ad, +1 diamond saved; 15 minutes' wait.
    [Fact]
    public void AdGivesDiamondThenWaits() {
        Start(3);
        Assert.True(Host.Tap("AdButton"));
        Assert.Null(Host.Find("AdButton"));
        Assert.True(ES2.Exists(DataMgr.CMVIEWDATE));
        Assert.Contains("Message: Watch an ad", Screen);
        Assert.True(Host.Tap("OK"));
        Assert.Contains("▶ ad", Screen);
        Assert.Contains("Notice: Got 1 diamond", Screen);
        Assert.Equal(1, Inv.diamond);
        Assert.Equal(1, ES2.Load<int>("diamond"));
        Host.Run(895);
        Assert.Null(Host.Find("AdButton"));
        Host.Run(10);
        Assert.NotNull(Host.Find("AdButton"));
    }

    // Cancel plays nothing; the saved view time keeps the button waiting after a restart.
    [Fact]
    public void AdCancelKeepsGateOverRestart() {
        Start(3);
        Host.Tap("AdButton");
        Assert.True(Host.Tap("Cancel"));
        Host.Run(0.1f);
        Assert.DoesNotContain("▶ ad", Screen);
        Assert.Equal(0, Inv.diamond);
        Restart();
        Host.Run(3);
        Assert.Null(Host.Find("AdButton"));
    }

    // A pack tapped reaches the store, which answers unpaid.
    [Fact]
    public void PackTapFailsUnpaid() {
        Start();
        Assert.True(Host.Tap("Dia3"));
        Assert.Contains("Notice: Purchase Fail", Screen);
        Assert.Equal(0, Inv.diamond);
    }

    // Each paid pack's amount, saved; the special pack sets the saved one-time flag; unknown ids give none.
    [Theory]
    [InlineData("d1", 1)]
    [InlineData("d2", 8)]
    [InlineData("d3", 30)]
    [InlineData("d4", 100)]
    [InlineData("ds", 10)]
    [InlineData("x", 0)]
    public void ProcessPurchaseGivesPack(string id, int dia) {
        Start();
        var e = new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable)));
        Assert.Equal(PurchaseProcessingResult.Complete, Game.iapManager.ProcessPurchase(e));
        Assert.Contains("Notice: Add Diamond:" + dia, Screen);
        Assert.Equal(id == "x", Screen.Contains("Notice: Not found item"));
        Restart();
        Assert.Equal(dia, Inv.diamond);
        Assert.Equal(id == "ds", Game.purchasedOneTimeDia);
    }

    // Spending refuses more than held and negatives, changing nothing; texts follow; diamonds spent are saved.
    [Fact]
    public void WalletRefusesAndUpdates() {
        Start();
        Inv.AddMoney(1500);
        Assert.Contains("Money: 1,500", Screen);
        Assert.False(Inv.SpentMoney(1501));
        Assert.False(Inv.SpentMoney(-1));
        Assert.Equal(1500, Inv.money);
        Assert.True(Inv.SpentMoney(1000));
        Assert.Contains("Money: 500", Screen);
        Inv.AddDiamond(5);
        Assert.Contains("Diamond: 5", Screen);
        Assert.False(Inv.SpentDiamond(6));
        Assert.False(Inv.SpentDiamond(-1));
        Assert.Equal(5, Inv.diamond);
        Assert.True(Inv.SpentDiamond(2));
        Assert.Contains("Diamond: 3", Screen);
        Inv.enhanceStoneNum = 4;
        Assert.False(Inv.UseEnhanceStone(5));
        Assert.True(Inv.UseEnhanceStone(4));
        Assert.Equal(0, Inv.enhanceStoneNum);
        Restart();
        Assert.Equal(3, Inv.diamond);
    }
}
