// One Accessory row.
public class AccessoryData
{
	public int ID;
	public string Name, Description;
	public int AccessoryType;
	/// <summary>
	/// Each accessory carries both a coin price and a gem price.
	/// </summary>
	public int CoinPrice, StonePrice;
	public int Value1, Value2;
}
