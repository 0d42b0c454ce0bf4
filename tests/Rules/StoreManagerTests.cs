using System.Collections.Generic;
using MelvoVel.Store;
using UnityEngine;
using UnityHost;
using Xunit;

[Collection("engine")]
public class StoreManagerTests
{
    public class Listener : MonoBehaviour, IStoreBalanceChangeHandler, IStoreBalanceInsufficientHandler, IStoreItemPurchaseHandler, IStoreTransactionRestoreHandler
    {
        public List<string> events = new List<string>();
        public void OnStoreBalanceChanged(int balance, int added) { events.Add("balance " + balance + " " + added); }
        public void OnStoreBalanceInsufficient(int balance) { events.Add("insufficient " + balance); }
        public void OnStoreItemPurchased(bool success, string id) { events.Add("purchased " + success + " " + id); }
        public void OnStoreTransactionRestored(bool success) { events.Add("restored " + success); }
    }

    static Listener Listen()
    {
        StoreManager.Initialize(null);
        Listener listener = new GameObject("store_listener").AddComponent<Listener>();
        StoreManager.SetEventListener(listener);
        return listener;
    }

    [Fact]
    public void AGoodIsBoughtWithRubiesAndTooFewRaiseInsufficient()
    {
        Listener listener = Listen();
        // The balance is emptied so the first buy fails; the step delivers that balance event
        // before the list is cleared.
        StoreManager.DeductBalance(StoreManager.GetBalance());
        Engine.Step();
        listener.events.Clear();
        List<bool> answers = new List<bool>();
        StoreManager.BuyItem("char7", answers.Add);
        StoreManager.AddBalance(30);
        Engine.Step();
        StoreManager.BuyItem("char7", answers.Add);
        Engine.Step();
        Assert.Equal(new[] { false, true }, answers);
        // char7 costs 25: the failed buy reports insufficient 0, adding 30 shows 30, and the buy
        // leaves 5.
        Assert.Equal(new[] { "insufficient 0", "balance 30 30", "balance 5 -25" }, listener.events);
        Assert.True(StoreManager.HasBought("char7"));
    }

    [Fact]
    public void AMarketPurchaseIsUnpaidAndRestoreRestoresNothing()
    {
        const string product = "com.thecyravan.boowee.removead";
        Listener listener = Listen();
        bool? answer = null;
        // The answer comes a step later, false, and the product is not bought; restoring reports
        // true.
        StoreManager.BuyItem(product, ok => answer = ok);
        Assert.Null(answer);
        Engine.Step();
        StoreManager.RestoreTransactions();
        Engine.Step();
        Assert.False(answer);
        Assert.Equal(new[] { "purchased False " + product, "restored True" }, listener.events);
        Assert.False(StoreManager.HasBought(product));
    }
}
