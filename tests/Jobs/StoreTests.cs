/*
 * Exercises the shop, gifts and purchases. StoreTests works only through the Game harness, with
 * prefs holding ruby and item balances, gift times and the last used character. PaidStoreTests
 * calls StoreManager directly in the shared engine collection. It then copies the resulting
 * PlayerPrefs.json into a fresh data folder for a harness to load at its next start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelvoVel.Store;
using UnityEngine;
using UnityHost;
using Xunit;

public class StoreTests
{
    [Fact]
    public void TheShopSnapsToTheLastUsedBuysWithRubiesShakesOnTooFewAndSelectsABoughtOne()
    {
        using Game game = new Game(prefs: Game.Saved(0, 0, 30, ("soomla_balance_char0", 1), ("soomla_balance_char9", 1), ("last_use_item_Character", "char9")));
        game.Run("click shop", "wait 1");
        List<string> shop = game.Show();
        Assert.Contains("image char9_selection: item_selected", shop);
        Assert.Contains("image char0_selection: item_unlocked", shop);
        Assert.Contains("image char3_selection: item_locked", shop);
        Assert.Contains("list shop_items at -390.00", shop);

        // char3 costs 25 of the 30 rubies, leaving 5, and becomes selected. char5 costs more than
        // 5, so it stays locked and the not-enough-currency sound plays.
        game.Run("click char3", "wait 0.5", "click char5", "wait 0.1");
        List<string> bought = game.Show();
        Assert.Contains("image char3_selection: item_selected", bought);
        Assert.Contains("image char5_selection: item_locked", bought);
        Assert.Contains("text shop_rubies: 5", bought);
        Assert.Contains(bought, l => l.StartsWith("playing: not_enough_currency"));
        game.Run("click close_shop", "wait 1");
        Assert.Contains(game.Show(), l => l.StartsWith("player: (2.50, -3.60) char3 "));

        // Clicking char9, which is already owned, selects it and spends nothing.
        game.Run("click shop", "wait 1", "click char9", "wait 0.1", "click close_shop", "wait 1");
        Assert.Contains(game.Show(), l => l.StartsWith("player: (2.50, -3.60) char9 "));
    }

    [Fact]
    public void TheFirstStartOwnsChar0AndRemoveAdsIsUnpaidWhileRestoreRestoresNothing()
    {
        using Game game = new Game();
        game.Run("click shop", "wait 1");
        List<string> shop = game.Show();
        Assert.Contains("image char0_selection: item_selected", shop);
        Assert.Contains("image char1_selection: item_locked", shop);
        Assert.Contains("list shop_items at 1050.00", shop);
        Assert.Contains(shop, l => l.StartsWith("player: (2.50, -3.60) char0 "));

        // A fresh save owns only char0. Remove ads without payment shows the loader and then the
        // "Oops!" modal. Restore finds nothing, still shows a congratulations modal, and keeps the
        // button.
        Assert.Contains("billing: com.thecyravan.boowee.removead unpaid", game.Do("click remove_ads"));
        Assert.Contains("loader", game.Show());
        game.Do("wait 0.5");
        Assert.Contains("modal: Oops!", game.Show());
        game.Run("click positive", "wait 0.5", "click restore", "wait 0.5");
        Assert.Contains("modal: Congratulations!", game.Show());
        Assert.True(game.Visible("remove_ads"));
    }

    [Fact]
    public void TheMenuGivesTheOneTimeGiftThenARandomCharacterAndThePeriodicGiftEverySixHours()
    {
        // Writes a local time that many hours in the past, as DateTime ticks in a string.
        string hoursAgo(int hours) => DateTime.Now.AddHours(-hours).Ticks.ToString();
        // Seven hours ago is past the six-hour wait, yet with the one-time gift still unclaimed
        // only that gift shows.
        using (Game game = new Game(prefs: Game.Saved(0, 4, 10, ("periodic_free_gift", hoursAgo(7)))))
        {
            Assert.True(game.Visible("one_time_gift"));
            Assert.False(game.Visible("periodic_gift"));
            Assert.False(game.Visible("random_character"));
            // The two clicks together take the rubies from 10 to 90. The random character then
            // costs 25, leaving 65.
            game.Run("click one_time_gift", "wait 1", "click one_time_gift", "wait 1");
            Assert.Equal("90", game.Text("rubies"));
            game.Run("click random_character", "wait 1");
            List<string> won = game.Show();
            // The prefix "image random_character_won: " is 28 characters long, so the rest of the
            // line is the won id.
            string id = won.Find(l => l.StartsWith("image random_character_won: ")).Substring(28);
            Assert.Contains("text rubies: 65", won);
            Assert.Contains(won, l => l.StartsWith("player: (2.50, -3.60) " + id + " "));
        }
        // Five hours ago is inside the six-hour wait, so there is no periodic gift.
        using (Game game = new Game(prefs: Game.Saved(0, 0, 0, ("periodic_free_gift", hoursAgo(5)))))
            Assert.False(game.Visible("periodic_gift"));
        // The same folder is reused so the harness started after the gift loads the new gift time
        // from disk, without prefs.
        string data = Game.NewFolder();
        using (Game game = new Game(data: data, prefs: Game.Saved(0, 0, 0, ("periodic_free_gift", hoursAgo(7)))))
        {
            game.Run("click periodic_gift", "wait 1");
            Assert.Equal("25", game.Text("rubies"));
        }
        using (Game game = new Game(data: data))
            Assert.False(game.Visible("periodic_gift"));
    }
}

/// <summary>
/// Runs in the engine collection because it drives the store and the engine directly, outside a
/// harness.
/// </summary>
[Collection("engine")]
public class PaidStoreTests
{
    [Fact]
    public void ATestsOwnPaymentRemovesAdsForTheNextStart()
    {
        const string product = "com.thecyravan.boowee.removead";
        StoreManager.Initialize(null);
        // The product counts as paid only inside the try. The finally block removes it and takes
        // the item back once the prefs file has been copied, so later tests see it unbought.
        Billing.paid.Add(product);
        bool? paid = null;
        string data = Game.NewFolder();
        try
        {
            StoreManager.BuyItem(product, ok => paid = ok);
            // One engine step lets the purchase finish and call back before the prefs file is
            // copied.
            Engine.Step();
            File.Copy(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), Path.Combine(data, "PlayerPrefs.json"));
        }
        finally
        {
            Billing.paid.Remove(product);
            Soomla.Store.StoreInventory.TakeItem(product, 1);
        }
        Assert.True(paid);

        using Game game = new Game(data: data);
        game.Do("wait 1");
        Assert.Contains("modal: Congratulations!", game.Show());
        game.Run("click positive", "click shop", "wait 1");
        Assert.DoesNotContain("ad: AdMob banner", game.Output);
        Assert.False(game.Visible("remove_ads"));
    }
}
