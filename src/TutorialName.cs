/// <summary>
/// Keys of the Tutorial table's Name column.
/// </summary>
public static class TutorialName
{
	/// <summary>
	/// Each value equals its constant's name. The first four match the ClickOnMe fields FirstShop
	/// to FirstAccessory, which the Shop scene fills with tutorial popups.
	/// </summary>
	public const string FirstShop = "FirstShop";
	public const string FirstSkill = "FirstSkill";
	public const string FirstGun = "FirstGun";
	public const string FirstAccessory = "FirstAccessory";
	/// <summary>
	/// The When... keys are not used by the shop scene's builder; a key read from the Name column
	/// can be compared with these strings directly.
	/// </summary>
	public const string WhenFirstGoFight = "WhenFirstGoFight";
	public const string WhenFirstCamera = "WhenFirstCamera";
	public const string WhenPlayerUpgrade2Level = "WhenPlayerUpgrade2Level";
	public const string WhenFirstBossFound = "WhenFirstBossFound";
	public const string WhenFirstBossShield = "WhenFirstBossShield";
	public const string WhenGate3BossShield = "WhenGate3BossShield";
	public const string WhenFirstPlayerDieBefore = "WhenFirstPlayerDieBefore";
	public const string WhenFirstUseEnergyBar = "WhenFirstUseEnergyBar";
	public const string WhenFirstOpenBox = "WhenFirstOpenBox";
	public const string WhenFirstGift = "WhenFirstGift";
}
