// Stand-in for the in-app billing plugin (GarageInappManager): the store answers unpaid, unless a test set a paid answer.
using System.Collections.Generic;
using UnityEngine;

public static class GarageInappManager
{
	/// <summary>Every sku asked for, in order.</summary>
	public static List<string> requests = new List<string>();
	static List<string> paid = new List<string>();

	/// <summary>Tests only: the next purchase of sku is paid; the store's messages (PurchaseResult "ok", PurchaseSKU) go to AndroidManager.</summary>
	public static void PayNext(string sku)
	{
		paid.Add(sku);
	}

	public static void purchase(string sku)
	{
		requests.Add(sku);
		bool isPaid = paid.Remove(sku);
		Debug.Log("GarageInappManager: purchase(" + sku + ") " + (isPaid ? "paid" : "not paid"));
		GameObject store = GameObject.Find("AndroidManager");
		if (store == null) return;
		if (isPaid) {
			store.SendMessage("PurchaseResult", "ok", SendMessageOptions.DontRequireReceiver);
			store.SendMessage("PurchaseSKU", sku, SendMessageOptions.DontRequireReceiver);
		} else {
			store.SendMessage("PurchaseResult", "cancle", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void Reset()
	{
		requests.Clear();
		paid.Clear();
	}
}
