// Stand-in for the Google Play billing plugin: a purchase of a product id, answered by one of
// three events with the product id and a payload. It answers unpaid: every purchase is refused
// (PurchaseFailed) and nothing is bought. The answer is raised at the start of a later frame
// (Engine.Step), as the plugin's answer would come back from the store. Only tests set Pays, to
// answer PurchaseCompleted instead.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayBilling
{
	public static event Action<string, string> PurchaseCompleted;
	public static event Action<string, string> PurchaseFailed;
	public static event Action<string, string> PurchaseCancelled;

	internal static bool Pays;

	static readonly List<KeyValuePair<string, int>> pending = new List<KeyValuePair<string, int>>();

	public static void Purchase(string productId)
	{
		pending.Add(new KeyValuePair<string, int>(productId, Time.frameCount));
	}

	// Raises the answers to the purchases asked before this frame, in the order asked.
	internal static void SendAnswers()
	{
		foreach (KeyValuePair<string, int> p in pending.ToArray())
		{
			if (p.Value >= Time.frameCount)
				continue;
			pending.Remove(p);
			Action<string, string> answer = Pays ? PurchaseCompleted : PurchaseFailed;
			if (answer != null)
				answer(p.Key, "");
		}
	}

	// Also drops the handlers of a screen left open (PurchaseCancelled is never raised).
	internal static void Reset()
	{
		pending.Clear();
		Pays = false;
		PurchaseCompleted = null;
		PurchaseFailed = null;
	}
}
