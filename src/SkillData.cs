// One Skill row.
public class SkillData
{
	public int ID;
	public string Name;
	public int Level;
	public int CD;
	public int WeaponType;
	public int PartID;
	public int SkillCost;
	/// <summary>
	/// SkillDamage is a float, while SkillDamageAdd beside it is an int.
	/// </summary>
	public float SkillDamage;
	public int SkillDamageAdd;
	public int DuringTime;
}
