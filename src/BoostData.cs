// A boost power-up (4, 5, 6) with the player's counts.
public class BoostData
{
	public int ID;
	public int BuyLimit;
	public int UnUsedCount;
	public int BuyCount;
}
