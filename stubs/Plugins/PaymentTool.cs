// Stand-in for the billing SDK's PaymentTool: there is no store here, so every purchase answers unpaid (the
// fail callback on a later frame). Only a test's own call to SetPaidForTests(true) makes it answer paid
// (the success callback on a later frame); no start, setting or scene switches it.
using System;
using UnityEngine;

public static class PaymentTool
{
	public enum PaymentProductType { Product20Gems, Product50Gems }

	static bool paid;

	public static void SetPaidForTests(bool isPaid)
	{
		paid = isPaid;
	}

	public static void PurchaseProduct(int productId, string payload, Action onSuccess, Action onFail = null)
	{
		Answer("product " + productId, onSuccess, onFail);
	}

	public static void PurchaseProduct(PaymentProductType product, string payload, Action onSuccess, Action onFail = null)
	{
		Answer(product.ToString(), onSuccess, onFail);
	}

	static void Answer(string product, Action onSuccess, Action onFail)
	{
		Debug.Log("PaymentTool: purchase of " + product + (paid ? " paid" : " refused (unpaid)"));
		PluginRunner.After(1, paid ? onSuccess : onFail);
	}
}
