// One Scene1Monster/Scene2Monster row (ShopData.GetMonsterListInWave).
public class Monster
{
	public string Name;
	public float PositionX, PositionY, PositionZ;
	public int Wave;
	public float CoinDropPL;
	public int CoinDropNum;
	public int BloodValue, PowerValue, ExpValue;
	/// <summary>
	/// Stored as ints; EnemyStatic's enums with the same names use these table numbers as their
	/// values.
	/// </summary>
	public int EnemyType, SkillType, AttackType, WeaponType, OthersID;
}
