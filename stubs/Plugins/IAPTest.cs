// Stand-in for the in-app purchase store component IAPTest (the store, not rebuilt): it answers unpaid. Buy completes
// no purchase, HasBought is false and RestoreCompletedTransactions restores nothing, then tells the InAppsManager on the
// same object (ProcessRestorationCompleted). Only a test's own TestMarkBought(code) makes an item paid: then Buy(code)
// completes (ProcessTransactionCompleted(code, amount)) and HasBought(code) is true.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class IAPTest : MonoBehaviour
{
	readonly HashSet<string> bought = new HashSet<string>();

	public void Buy(string productId, int amount)
	{
		if (!bought.Contains(productId))
		{
			Debug.Log("IAPTest: Buy " + productId + " x" + amount + ": not paid, no purchase");
			return;
		}
		Debug.Log("IAPTest: Buy " + productId + " x" + amount + ": completed");
		// Two arguments, so this goes by reflection where SendMessage can carry only one.
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethod("ProcessTransactionCompleted", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, new[] { typeof(string), typeof(int) }, null);
			if (m != null) m.Invoke(mb, new object[] { productId, amount });
		}
	}

	public bool HasBought(string productId)
	{
		return bought.Contains(productId);
	}

	public void RestoreCompletedTransactions()
	{
		Debug.Log("IAPTest: RestoreCompletedTransactions: " + (bought.Count == 0 ? "nothing to restore" : string.Join(",", bought)));
		SendMessage("ProcessRestorationCompleted", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Test-only: the store takes the item as paid for.</summary>
	public void TestMarkBought(string productId)
	{
		bought.Add(productId);
	}
}
