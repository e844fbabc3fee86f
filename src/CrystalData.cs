// One PlayerCrystal row.
public class CrystalData
{
	public int CrystalID;
	public int Equipped;
}
