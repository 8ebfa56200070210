/*
 * Serializable record for one purchasable pack: menu text, icon and price strings, its currency
 * type and amount, and per-store reference ids.
 */
using UnityEngine;

[System.Serializable]
public class InAppEntry
{
    public string Description;
    public string SubDescription;

    public string DisplayTexture;
    public string DisplayPrice;
    public string BonusString;

    public InAppType Type;
    public int Value;

    public string ReferenceId;
    public string AndroidReferenceId;
    public string AmazonReferenceId;
    public int PurchaseId;

    public bool IsBestBuy;

    public InAppEntry()
    {
    }
}
