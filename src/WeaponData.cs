// A recommended Weapon or Gun row (WeaponType holds GunType for guns).
public class WeaponData
{
	public int ID;
	public string Name;
	public int Level;
	public int WeaponType;
	public int CoinPrice, StonePrice, BaseDamage;
	public bool IsMine;
}
