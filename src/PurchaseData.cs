/// <summary>
/// One entry of the "Commoditys" catalogue (Core_InAppControlSc.ParseWeaponsXml).
/// </summary>
public class PurchaseData
{
	public string SpriteName;
	public InAppType Type;
	public int PurchaseId;
	public int PurchasePrice;
	public string Title;
	public string Introduce;
	public bool IsBestBuy;
}
