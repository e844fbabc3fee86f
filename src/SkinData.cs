// One PlayerSkin row.
public class SkinData
{
	public int SkinID;
}
