// One PowerUp row.
public class PowerupData
{
	public int ID;
	public string Name;
	public int PowerupType;
	public int CoinPrice, StonePrice;
	public int BuyLimit;
	public int UnlockLevel;
	/// <summary>
	/// The description is kept as two separate lines, not one string.
	/// </summary>
	public string DesRow1, DesRow2;
}
