/*
 * Makes and restores purchases through static calls. MakePurchase and RestorePurchase ask AppStore
 * and, on success, store the PlayerPrefs key "IAP_" plus the product ID with value 1. Each then
 * raises its event with the result, whether or not it succeeded. IsProductUnlocked reads that key
 * back, so an unlock lasts across runs without asking the store again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// In-app purchases: asks the store, reports through the static events and remembers unlocked products in PlayerPrefs ("IAP_" + id = 1).
public class IAPHandler : MonoBehaviour
{
	public const string fullModeProductID = "com.telranix.anatomychart.fullmodeunlock";

	public delegate void PurchaseFinished(bool wasSuccessful, string productID);
	public delegate void RestoreFinished(bool wasSuccessful, string productID);

	public static event PurchaseFinished OnPurchaseFinished;
	public static event RestoreFinished OnRestoreFinished;

	public static IAPHandler i;

	public static bool isFullModeUnlocked
	{
		get { return IsProductUnlocked(fullModeProductID); }
	}

	void Awake()
	{
		i = this;
		// The instance survives scene loads, and i points to the most recent one to wake.
		DontDestroyOnLoad(gameObject);
	}

	public static void MakePurchase(string productID)
	{
		bool wasSuccessful = AppStore.Purchase(productID);
		Debug.Log("Purchase " + productID + ": " + (wasSuccessful ? "successful" : "not successful"));
		if (wasSuccessful)
			Unlock(productID);

		// Unlock runs before the event, so a listener that checks IsProductUnlocked already sees
		// true.
		if (OnPurchaseFinished != null)
			OnPurchaseFinished(wasSuccessful, productID);
	}

	public static void RestorePurchase(string productID)
	{
		bool wasSuccessful = AppStore.Restore(productID);
		Debug.Log("Restore " + productID + ": " + (wasSuccessful ? "successful" : "not successful"));
		if (wasSuccessful)
			Unlock(productID);

		if (OnRestoreFinished != null)
			OnRestoreFinished(wasSuccessful, productID);
	}

	public static bool IsProductUnlocked(string productID)
	{
		// A missing key reads as 0, so a product never unlocked counts as locked.
		return PlayerPrefs.GetInt("IAP_" + productID) == 1;
	}

	public void UnlockProduct(string productID)
	{
		Unlock(productID);
	}

	static void Unlock(string productID)
	{
		PlayerPrefs.SetInt("IAP_" + productID, 1);
		PlayerPrefs.Save();
	}
}
