/// <summary>
/// String constants naming item kinds, compared against BuyItemEvent.ItemType.
/// </summary>
public static class EqItemType
{
	public static string Weapon = "Weapon";

	public static string Crystal = "Crystal";

	public static string Gun = "Gun";
}
