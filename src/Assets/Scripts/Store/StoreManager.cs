/*
 * A static wrapper over the Soomla store. Initialize subscribes to the store events once, then
 * starts the store with SoomlaAssets; the init callback runs when the store reports it is ready.
 * The currency and bought goods are StoreInventory balances, and an item counts as bought while
 * its balance is above zero. A purchase keeps one pending callback, which the purchase events
 * complete and clear. A single listener set with SetEventListener receives the balance, shortage,
 * purchase and restore events for the interfaces it implements. The last used item of each store
 * is kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

namespace MelvoVel.Store
{
    public sealed class StoreManager
    {
        private const string CURRENCY_ID = "currency_ruby";
        private const string LAST_USE_ITEM_KEY = "last_use_item_";

        /// <summary>
        /// This is set before subscribing, so a second Initialize call, even one made from inside
        /// the callback, keeps the first callback and adds no handlers.
        /// </summary>
        private static bool init = false;
        private static Action initCallback;
        /// <summary>
        /// Only one purchase can be pending at a time. A second BuyItem replaces the first
        /// callback, and the first one then never runs.
        /// </summary>
        private static Action<bool> purchaseCallback;
        private static List<IStore> stores = new List<IStore>();

        /// <summary>
        /// Each handler is null unless the current listener implements that interface.
        /// </summary>
        private static IStoreBalanceChangeHandler balanceChangeHandler;
        private static IStoreBalanceInsufficientHandler balanceInsufficientHandler;
        private static IStoreItemPurchaseHandler itemPurchaseHandler;
        private static IStoreTransactionRestoreHandler transactionRestoreHandler;

        private StoreManager()
        {
        }

        public static string GetCurrencyID()
        {
            return CURRENCY_ID;
        }

        public static void Initialize(Action callback)
        {
            if (!init)
            {
                init = true;
                initCallback = callback;

                StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
                StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
                StoreEvents.OnItemPurchased += OnItemPurchased;
                StoreEvents.OnMarketPurchase += OnMarketPurchase;
                StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
                StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

                SoomlaStore.Initialize(new SoomlaAssets());
            }
        }

        /// <summary>
        /// A new listener replaces all four handlers. A listener that implements none of them, or
        /// null, clears them all.
        /// </summary>
        public static void SetEventListener(MonoBehaviour listener)
        {
            balanceChangeHandler = listener as IStoreBalanceChangeHandler;
            balanceInsufficientHandler = listener as IStoreBalanceInsufficientHandler;
            itemPurchaseHandler = listener as IStoreItemPurchaseHandler;
            transactionRestoreHandler = listener as IStoreTransactionRestoreHandler;
        }

        /// <summary>
        /// Stores are appended without checking names. GetStore returns the first store with a
        /// given name, so a duplicate added later is never found.
        /// </summary>
        public static void AddStores(List<IStore> storeList)
        {
            stores.AddRange(storeList);
        }

        public static IStore GetStore(StoreName storeName)
        {
            for (int i = 0; i < stores.Count; i++)
            {
                if (stores[i].GetName() == storeName)
                {
                    return stores[i];
                }
            }
            // Returns null for a name that no store was added under.
            return null;
        }

        public static int GetBalance()
        {
            return StoreInventory.GetItemBalance(CURRENCY_ID);
        }

        public static void AddBalance(int amount)
        {
            StoreInventory.GiveItem(CURRENCY_ID, amount);
        }

        public static void DeductBalance(int amount)
        {
            StoreInventory.TakeItem(CURRENCY_ID, amount);
        }

        public static bool HasBought(string id)
        {
            // Bought means a balance above zero, so an item taken back down to zero counts as not
            // bought.
            return StoreInventory.GetItemBalance(id) > 0;
        }

        public static void BuyItem(string id, Action<bool> callback)
        {
            // The callback is stored before buying because success may be reported later, through
            // OnItemPurchased or OnMarketPurchaseCancelled, both of which end in Purchased.
            purchaseCallback = callback;

            try
            {
                StoreInventory.BuyItem(id);
            }
            catch (InsufficientFundsException)
            {
                purchaseCallback = null;

                if (balanceInsufficientHandler != null)
                {
                    balanceInsufficientHandler.OnStoreBalanceInsufficient(GetBalance());
                }

                // The parameter is used here because purchaseCallback was just cleared.
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        public static void RestoreTransactions()
        {
            SoomlaStore.RestoreTransactions();
        }

        public static void SetItemAsDefault(StoreName storeName, string id)
        {
            // Giving one unit makes HasBought true, and the item is also recorded as the last one
            // used in its store.
            StoreInventory.GiveItem(id, 1);
            SetLastUseItemId(storeName, id);
        }

        public static string GetLastUseItemId(StoreName storeName)
        {
            // The key is the prefix plus the enum name. For example, StoreName.Character reads
            // "last_use_item_Character".
            return PlayerPrefs.GetString(LAST_USE_ITEM_KEY + storeName);
        }

        public static void SetLastUseItemId(StoreName storeName, string id)
        {
            PlayerPrefs.SetString(LAST_USE_ITEM_KEY + storeName, id);
        }

        public static IStoreItem GetLastUseItem(StoreName storeName)
        {
            string id = GetLastUseItemId(storeName);
            // Find returns null when the stored id matches no item of the store.
            return GetStore(storeName).GetItems().Find(item => item.GetId() == id);
        }

        // An item of the store that is not bought yet, or null.
        public static IStoreItem GetRandomItem(StoreName storeName)
        {
            // Only items with a zero balance are candidates. Range excludes its upper bound, so
            // with 3 candidates the index is 0, 1 or 2, picked by UnityEngine.Random.
            List<IStoreItem> items = GetStore(storeName).GetItems().FindAll(item => !HasBought(item.GetId()));

            if (items.Count == 0)
            {
                return null;
            }

            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        private static void OnSoomlaStoreInitialized()
        {
            if (initCallback != null)
            {
                initCallback();
            }
        }

        /// <summary>
        /// Only the new balance and the change reach the listener. The currency is dropped, so a
        /// change in any currency looks the same.
        /// </summary>
        private static void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
        {
            if (balanceChangeHandler != null)
            {
                balanceChangeHandler.OnStoreBalanceChanged(balance, amountAdded);
            }
        }

        /// <summary>
        /// Only market purchases and their cancellations reach the item purchase listener. A
        /// purchase paid in a virtual item reaches only the pending callback, through
        /// OnItemPurchased.
        /// </summary>
        private static void OnMarketPurchase(PurchasableVirtualItem item)
        {
            if (itemPurchaseHandler != null)
            {
                itemPurchaseHandler.OnStoreItemPurchased(true, item.ItemId);
            }
        }

        /// <summary>
        /// A cancelled market purchase reports false both to the listener and to the pending
        /// callback.
        /// </summary>
        private static void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            if (itemPurchaseHandler != null)
            {
                itemPurchaseHandler.OnStoreItemPurchased(false, item.ItemId);
            }

            Purchased(false);
        }

        /// <summary>
        /// Any purchase event, whether market or virtual, completes the pending callback with true.
        /// The payload is ignored.
        /// </summary>
        private static void OnItemPurchased(PurchasableVirtualItem item, string payload)
        {
            Purchased(true);
        }

        private static void Purchased(bool success)
        {
            // The callback is cleared before it is called. A callback that starts another purchase
            // therefore keeps its new pending callback, and a later event finds none and does
            // nothing.
            Action<bool> callback = purchaseCallback;
            purchaseCallback = null;

            if (callback != null)
            {
                callback(success);
            }
        }

        /// <summary>
        /// The restore result goes only to the listener and never to a purchase callback.
        /// </summary>
        private static void OnRestoreTransactionsFinished(bool success)
        {
            if (transactionRestoreHandler != null)
            {
                transactionRestoreHandler.OnStoreTransactionRestored(success);
            }
        }
    }
}
