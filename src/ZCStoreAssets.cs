/*
 * Declares the store catalogue handed to SoomlaStore.Initialize: two virtual currencies, one
 * lifetime good and ten currency packs sold through the platform market. The IStoreAssets methods
 * return arrays of the shared static objects. The string constants repeat the item ids and market
 * product ids so other code can name items without the objects. Each pack names its currency by
 * item id, so those strings have to stay equal to the currencies' ids and to the matching
 * constants.
 */
using Soomla;
using Soomla.Store;

public class ZCStoreAssets : IStoreAssets
{
	public int GetVersion ()
	{
		return 0;
	}
	
	/// <summary>
	/// Lists the two currencies whose item ids the packs and the no-ads good refer to.
	/// </summary>
	public VirtualCurrency[] GetCurrencies ()
	{
		return new VirtualCurrency[]{
			ZC2_COIN,
			ZC2_GEM,
		};
	}
	
	/// <summary>
	/// Only the no-ads good is offered as a virtual good.
	/// </summary>
	public VirtualGood[] GetGoods ()
	{
		return new VirtualGood[]{ZC2_NO_ADS};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks ()
	{
		return new VirtualCurrencyPack[]{
			ZC2_PACKCOIN_ZERO, 	
			ZC2_PACKCOIN_ONE,
			ZC2_PACKCOIN_TWO,
			ZC2_PACKCOIN_THREE,
			ZC2_PACKCOIN_FOUR,
			ZC2_PACKGEM_ZERO,
			ZC2_PACKGEM_ONE,
			ZC2_PACKGEM_TWO,
			ZC2_PACKGEM_THREE,
			ZC2_PACKGEM_FOUR,
		};
	}
	
	/// <summary>
	/// No categories are declared; an empty array, not null, is returned.
	/// </summary>
	public VirtualCategory[] GetCategories ()
	{
		return new VirtualCategory[0];
	}
	
	/// <summary>
	/// The arguments are name, description and item id; the item id is what packs credit and what
	/// StoreInventory balances are kept under.
	/// </summary>
	public static VirtualCurrency ZC2_COIN = new VirtualCurrency(
		"Coin","game coin currency","currency_coin"
		);

	public static VirtualCurrency ZC2_GEM = new VirtualCurrency(
		"Gem","game gem currency","currency_gem"
		);

  	/// <summary>
  	/// These copy the currency item ids above; editing only one side makes lookups by constant miss
  	/// the catalogue entry.
  	/// </summary>
  	public const string ZC2_CURRENCY_COIN_ID   = "currency_coin";
  	public const string ZC2_CURRENCY_GEM_ID   = "currency_gem";

	/// <summary>
	/// The arguments are name, description, item id, amount credited, currency item id, and the
	/// market product id with its price. This pack credits 3000 coins for 0.99.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKCOIN_ZERO = new VirtualCurrencyPack(
		"3000 Coins",
		"Pack of 3000 coin currency units",
		"3000coins",
		3000,
		"currency_coin",
		new PurchaseWithMarket("valtaro.eve.coin0",0.99));

	public static VirtualCurrencyPack ZC2_PACKCOIN_ONE = new VirtualCurrencyPack(
		"15000 Coins",
		"Pack of 15000 coin currency units",
		"15000coins",
		15000,
		"currency_coin",
		new PurchaseWithMarket("valtaro.eve.coin1", 2.99));
	
	public static VirtualCurrencyPack ZC2_PACKCOIN_TWO = new VirtualCurrencyPack(
		"45000 Coins",
		"Pack of 45000 coin currency units",
		"45000coins",
		45000,
		"currency_coin",
		new PurchaseWithMarket("valtaro.eve.coin2", 4.99));
	
	public static VirtualCurrencyPack ZC2_PACKCOIN_THREE = new VirtualCurrencyPack(
		"150000 Coins",
		"Pack of 150000 coin currency units",
		"150000coins",
		150000,
		"currency_coin",
		new PurchaseWithMarket("valtaro.eve.coin3", 9.99));
	
	/// <summary>
	/// The largest coin pack gives 400000 coins at 19.99, about 133 times the smallest pack's coins
	/// for about 20 times its price.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKCOIN_FOUR = new VirtualCurrencyPack(
		"400000 Coins",
		"Pack of 400000 coin currency units",
		"400000coins",
		400000,
		"currency_coin",
		new PurchaseWithMarket("valtaro.eve.coin4", 19.99));

	/// <summary>
	/// Gem packs reuse the coin tiers' prices with one hundredth of the amounts, for example 30
	/// gems against 3000 coins at 0.99.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKGEM_ZERO = new VirtualCurrencyPack(
		"30 Gems",
		"Pack of 30 gem currency units",
		"30gems",
		30,
		"currency_gem",
		new PurchaseWithMarket("valtaro.eve.gem0", 0.99));
	
	public static VirtualCurrencyPack ZC2_PACKGEM_ONE = new VirtualCurrencyPack(
		"150 Gems",
		"Pack of 150 gem currency units",
		"150gems",
		150,
		"currency_gem",
		new PurchaseWithMarket("valtaro.eve.gem1", 2.99));
	
	public static VirtualCurrencyPack ZC2_PACKGEM_TWO = new VirtualCurrencyPack(
		"450 Gems",
		"Pack of 450 gem currency units",
		"450gems",
		450,
		"currency_gem",
		new PurchaseWithMarket("valtaro.eve.gem2", 4.99));
	
	public static VirtualCurrencyPack ZC2_PACKGEM_THREE = new VirtualCurrencyPack(
		"1500 Gems",
		"Pack of 1500 gem currency units",
		"1500gems",
		1500,
		"currency_gem",
		new PurchaseWithMarket("valtaro.eve.gem3", 9.99));
	
	public static VirtualCurrencyPack ZC2_PACKGEM_FOUR = new VirtualCurrencyPack(
		"4000 Gems",
		"Pack of 4000 gem currency units",
		"4000gems",
		4000,
		"currency_gem",
		new PurchaseWithMarket("valtaro.eve.gem4", 19.99));

  	/// <summary>
  	/// These are the pack item ids, equal to the third constructor argument of each pack above;
  	/// market purchase events pass these ids on to ShopData.PurchaseMoney.
  	/// </summary>
  	public const string ZC2_PACK_COIN_ZERO_ID = "3000coins";
  	public const string ZC2_PACK_COIN_ONE_ID = "15000coins";
  	public const string ZC2_PACK_COIN_TWO_ID = "45000coins";
  	public const string ZC2_PACK_COIN_THREE_ID = "150000coins";
  	public const string ZC2_PACK_COIN_FOUR_ID = "400000coins";

  	public const string ZC2_PACK_GEM_ZERO_ID = "30gems";
  	public const string ZC2_PACK_GEM_ONE_ID = "150gems";
  	public const string ZC2_PACK_GEM_TWO_ID = "450gems";
  	public const string ZC2_PACK_GEM_THREE_ID = "1500gems";
  	public const string ZC2_PACK_GEM_FOUR_ID = "4000gems";

	/// <summary>
	/// A lifetime good priced at 0 coins. The event handler also grants it after any market
	/// purchase and reads its balance to decide whether ads show.
	/// </summary>
	public static LifetimeVG ZC2_NO_ADS = new LifetimeVG(
		"no ads",                                                  						// name
        "Remove ads by purchaing any goods.",     // description
        "no_ads",		                                            	// item id
        new PurchaseWithVirtualItem("currency_coin", 0));          // the way this virtual good is purchased
	
	public const string NO_ADS_ID       = "no_ads";

	/// <summary>
	/// Market product ids of the coin packs, matching each PurchaseWithMarket in order.
	/// </summary>
	public const string ZC2_PCM_ZERO_ID = "valtaro.eve.coin0";
	public const string ZC2_PCM_ONE_ID = "valtaro.eve.coin1";
	public const string ZC2_PCM_TWO_ID = "valtaro.eve.coin2";
	public const string ZC2_PCM_THREE_ID = "valtaro.eve.coin3";
	public const string ZC2_PCM_FOUR_ID = "valtaro.eve.coin4";
	
	/// <summary>
	/// Market product ids of the gem packs, in the same tier order.
	/// </summary>
	public const string ZC2_PGM_ZERO_ID = "valtaro.eve.gem0";
	public const string ZC2_PGM_ONE_ID = "valtaro.eve.gem1";
	public const string ZC2_PGM_TWO_ID = "valtaro.eve.gem2";
	public const string ZC2_PGM_THREE_ID = "valtaro.eve.gem3";
	public const string ZC2_PGM_FOUR_ID = "valtaro.eve.gem4";
}
