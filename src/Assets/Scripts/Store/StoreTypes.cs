/*
 * The store contracts StoreManager works with: named stores listing items by id, and the listener
 * interfaces that SetEventListener picks up from one MonoBehaviour, which implements only the
 * events it wants.
 */
using System.Collections.Generic;

namespace MelvoVel.Store
{
    public enum StoreName
    {
        Character
    }

    public interface IStoreItem
    {
        string GetId();
    }

    public interface IStore
    {
        StoreName GetName();
        List<IStoreItem> GetItems();
    }

    public interface IStoreBalanceChangeHandler
    {
        void OnStoreBalanceChanged(int balance, int amountAdded);
    }

    public interface IStoreBalanceInsufficientHandler
    {
        void OnStoreBalanceInsufficient(int balance);
    }

    public interface IStoreItemPurchaseHandler
    {
        void OnStoreItemPurchased(bool success, string id);
    }

    public interface IStoreTransactionRestoreHandler
    {
        void OnStoreTransactionRestored(bool success);
    }
}
