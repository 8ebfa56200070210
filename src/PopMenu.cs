/// <summary>
/// Named indices into PopUpControlSc.PopUpArray.
/// </summary>
public static class PopMenu
{
	// The buy-gems popup; the other indices in use are 1-3, 5, 7, 8, 10-18, 20, 22, 23 and 26.
	public const int BuyGems = 6;
}
