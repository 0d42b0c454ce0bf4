// Stand-in for the Soomla store SDK (billing and inventory), not rebuilt: the types SoomlaAssets uses
// and the calls StoreManager makes. Balances are kept in PlayerPrefs. A good priced in a virtual
// item is bought by taking that price from its balance, refused when too few; a lifetime good that is
// owned is not bought again. A market (real money) purchase answers unpaid; only a test's own call
// (UnityHost.Billing) may make one paid. The store's events come on the next frame, as the native
// store's messages do.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public readonly string Name, Description, ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public readonly string ProductId;

        /// <summary>
        /// The price is dropped here. The real class keeps it in its market item.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public readonly string TargetItemId;
        public readonly int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public readonly PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
        }
    }

    // A good that is owned once and for good.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class VirtualCurrencyPack
    {
    }

    public class VirtualCategory
    {
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId)
        {
        }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        public static void Initialize(IStoreAssets assets)
        {
            // Only currencies and goods are registered here. The real store also registers the
            // currency packs and categories that the assets give.
            foreach (VirtualItem item in assets.GetCurrencies()) items[item.ItemId] = item;
            foreach (VirtualItem item in assets.GetGoods()) items[item.ItemId] = item;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        // Restores the market goods that were paid: none, unless a test paid for one.
        public static void RestoreTransactions()
        {
            Engine.Later(() =>
            {
                foreach (VirtualItem item in items.Values)
                    if (item is PurchasableVirtualItem p && p.PurchaseType is PurchaseWithMarket m && Billing.paid.Contains(m.ProductId))
                        StoreInventory.GiveItem(item.ItemId, 1);
                StoreEvents.OnRestoreTransactionsFinished(true);
            });
        }
    }

    public static class StoreInventory
    {
        const string BALANCE_KEY = "soomla_balance_";

        public static int GetItemBalance(string itemId)
        {
            // An unknown id gives a balance of 0 here. The real StoreInventory throws
            // VirtualItemNotFoundException.
            return PlayerPrefs.GetInt(BALANCE_KEY + itemId);
        }

        static void SetBalance(string itemId, int balance, int added)
        {
            PlayerPrefs.SetInt(BALANCE_KEY + itemId, balance);
            VirtualItem item;
            if (SoomlaStore.items.TryGetValue(itemId, out item) && item is VirtualCurrency currency)
                Engine.Later(() => StoreEvents.OnCurrencyBalanceChanged(currency, balance, added));
        }

        public static void GiveItem(string itemId, int amount)
        {
            VirtualItem item;
            SoomlaStore.items.TryGetValue(itemId, out item);
            int balance = item is LifetimeVG ? 1 : GetItemBalance(itemId) + amount;
            SetBalance(itemId, balance, balance - GetItemBalance(itemId));
        }

        public static void TakeItem(string itemId, int amount)
        {
            int balance = Math.Max(0, GetItemBalance(itemId) - amount);
            SetBalance(itemId, balance, balance - GetItemBalance(itemId));
        }

        public static void BuyItem(string itemId)
        {
            // An unknown id throws KeyNotFoundException here. The real StoreInventory throws
            // VirtualItemNotFoundException.
            PurchasableVirtualItem item = (PurchasableVirtualItem)SoomlaStore.items[itemId];
            if (item is LifetimeVG && GetItemBalance(itemId) > 0) return;
            if (item.PurchaseType is PurchaseWithVirtualItem price)
            {
                if (GetItemBalance(price.TargetItemId) < price.Amount) throw new InsufficientFundsException(price.TargetItemId);
                TakeItem(price.TargetItemId, price.Amount);
                GiveItem(itemId, 1);
                Engine.Later(() => StoreEvents.OnItemPurchased(item, ""));
                return;
            }
            string product = ((PurchaseWithMarket)item.PurchaseType).ProductId;
            bool paid = Billing.paid.Contains(product);
            Engine.Print("billing: " + product + (paid ? " paid" : " unpaid"));
            Engine.Later(() =>
            {
                if (!paid)
                {
                    StoreEvents.OnMarketPurchaseCancelled(item);
                    return;
                }
                GiveItem(itemId, 1);
                StoreEvents.OnMarketPurchase(item);
                StoreEvents.OnItemPurchased(item, "");
            });
        }
    }
}

namespace UnityHost
{
    // The market's answer: unpaid, unless a test's own call pays for a product.
    internal static class Billing
    {
        internal static readonly HashSet<string> paid = new HashSet<string>();
    }
}
