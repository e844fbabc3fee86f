// The player's stats from ShopData.GetPlayerInfo.
public class PlayerData
{
	public int Level;
	public int HP;
	public int SP;
	public int Damage;
	public int EXP;
	public int UpgradEXP;
	public int SkinID;
}
