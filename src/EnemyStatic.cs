/// <summary>
/// Enemy enums. EnemyType, EnemyOtherType, AttackType, SkillType and WeaponType are cast from the
/// monster table columns, so their values are the table's numbers.
/// </summary>
public static class EnemyStatic
{
	public enum EnemyType { NORMAL = 0, JUNIOR = 1, BOSS = 2 }

	public enum EnemyOtherType { NONE = 0, ONE = 1, TWO = 2, THREE = 3 }

	public enum AttackType { NONE = 0 }

	public enum SkillType { NONE = 0 }

	// NONE: no weapon node; SINGLE: "blade"; DOUBLE: "blade" and "bladeleft".
	public enum WeaponType { NONE = 0, SINGLE = 1, DOUBLE = 2 }

	public enum EState { IDLE, RUN, ATTACK, SKILL, HURT, KNOCK_BACK, THROW_BACK, BIRTH, DIE }

	public enum DoorState { CLOSE, OPEN }
}
