/*
 * Holds six fixed hint strings, some with inline icon markup from TmproIDRef.InlineString, and Get
 * returns one of them picked by the Random extension on the array.
 */
using IXVELIX;

public static class Tips
{
	/// <summary>
	/// Built once when the class is initialized, so the inline icon strings are produced at that
	/// point.
	/// </summary>
	private static string[] tips = new string[6]
	{
		"Did you know that Dusty can double jump?",
		"You can spend " + TmproIDRef.InlineString(TmproID.Gem) + " to skip quests if you get stuck",
		"The bar in the top is your air timer, if it depletes completely it's game over",
		"You can earn " + TmproIDRef.InlineString(TmproID.Coin) + " and " + TmproIDRef.InlineString(TmproID.Gem) + " in the EARN FREE LOOT tab (found in the shop)",
		"If you pickup a " + TmproIDRef.InlineString(TmproID.Shield) + " but you are full, it will be converted into " + TmproIDRef.InlineString(TmproID.Coin),
		"You can change Dusty's jump controls in the settings menu"
	};

	public static string Get()
	{
		return tips.Random();
	}
}
