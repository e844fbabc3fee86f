// One Achievement row.
public class AchievementData
{
	public int ID;
	public string Name;
	public string Target;
	public float Points;
	/// <summary>
	/// IsGotIt and Reported are int flags, not bools.
	/// </summary>
	public int IsGotIt;
	public int NowCount, TargetCount;
	public int Reported;
}
