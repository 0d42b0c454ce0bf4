/*
 * Supplies the Soomla store with its catalogue, built from static fields that are set when the
 * type is first used. The catalogue holds one virtual currency, whose three constructor arguments
 * all come from StoreManager.GetCurrencyID(). It also holds one lifetime ad-removal good bought
 * with real money through the market, and fourteen lifetime character goods. Each character good
 * costs 25 units of that currency. The getter methods hand these same field objects back in fresh
 * arrays.
 */
using Soomla.Store;
using MelvoVel.Store;

public class SoomlaAssets : IStoreAssets
{
	public SoomlaAssets () {}
	
	/// <summary>
	/// The same currency ID fills every argument, so the purchase types below that name it refer to
	/// this currency.
	/// </summary>
	public static VirtualCurrency CURRENCY = new VirtualCurrency(
			StoreManager.GetCurrencyID(),
			StoreManager.GetCurrencyID(),
			StoreManager.GetCurrencyID()
		);
	
	//REMOVE AD
	public static VirtualGood AD_REMOVE = new LifetimeVG(
		"AD_REMOVE",
		"AD_REMOVE",
		"com.thecyravan.boowee.removead",
		new PurchaseWithMarket("com.thecyravan.boowee.removead", 0.99) //Price
	);

	//CHARACTERS
	public static VirtualGood CHAR0 = new LifetimeVG(
		"CHAR0",
		"CHAR0",
		"char0",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	/// <summary>
	/// CHAR1 through CHAR13 follow CHAR0's layout exactly, and only the index in the strings
	/// changes. For example, CHAR5 uses the item ID "char5" and also costs 25.
	/// </summary>
	public static VirtualGood CHAR1 = new LifetimeVG(
		"CHAR1",
		"CHAR1",
		"char1",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);

	public static VirtualGood CHAR2 = new LifetimeVG(
		"CHAR2",
		"CHAR2",
		"char2",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);

	public static VirtualGood CHAR3 = new LifetimeVG(
		"CHAR3",
		"CHAR3",
		"char3",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);

	public static VirtualGood CHAR4 = new LifetimeVG(
		"CHAR4",
		"CHAR4",
		"char4",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);

	public static VirtualGood CHAR5 = new LifetimeVG(
		"CHAR5",
		"CHAR5",
		"char5",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR6 = new LifetimeVG(
		"CHAR6",
		"CHAR6",
		"char6",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR7 = new LifetimeVG(
		"CHAR7",
		"CHAR7",
		"char7",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR8 = new LifetimeVG(
		"CHAR8",
		"CHAR8",
		"char8",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR9 = new LifetimeVG(
		"CHAR9",
		"CHAR9",
		"char9",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR10 = new LifetimeVG(
		"CHAR10",
		"CHAR10",
		"char10",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR11 = new LifetimeVG(
		"CHAR11",
		"CHAR11",
		"char11",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR12 = new LifetimeVG(
		"CHAR12",
		"CHAR12",
		"char12",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);
	
	public static VirtualGood CHAR13 = new LifetimeVG(
		"CHAR13",
		"CHAR13",
		"char13",
		new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), 25)
	);

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{CURRENCY};
	}
	
	/// <summary>
	/// The version is a fixed constant that does not depend on the catalogue contents.
	/// </summary>
	public int GetVersion() {
		return 5;
	}
	
	/// <summary>
	/// This array lists 15 goods: the ad-removal good followed by CHAR0 to CHAR13 in order. A new
	/// static good field is returned only if it is also added here.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{AD_REMOVE, CHAR0, CHAR1, CHAR2, CHAR3, CHAR4, CHAR5, CHAR6, CHAR7, CHAR8, CHAR9, CHAR10, CHAR11, CHAR12, CHAR13};
	}
	
	/// <summary>
	/// No currency packs are defined, so an empty array is returned rather than null.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {};
	}

	/// <summary>
	/// No categories are defined either, so this also returns an empty array.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[] { };
	}
}
