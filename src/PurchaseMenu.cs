/*
 * Runs an unlock menu: buy and restore buttons start an IAPHandler request and destroy the menu on
 * success. A saved authorization flag hides the menu.
 */
using UnityEngine;

public class PurchaseMenu : MonoBehaviour {


    public GameObject mMenu;
    

    

	void Awake () 
    {
    	
    }
	
	void Update () 
    {	
	    // Polled every frame, so the flag set on purchase closes the menu even if something else
	    // sets it.
	    if((PlayerPrefs.GetInt("isAuthorizedDevice",0))==1)
	    {
	    	mMenu.SetActive(false);
	    	this.enabled=false;
		}
    }
    
    void OnEnable()
    {
	    ManualUpdateLocks();
    }

	void ButtonCancel()
	{
		mMenu.SetActive(false);
	}

	void ButtonBuy()
	{
    	// The handler subscribes only for this request and removes itself when the result arrives.
    	IAPHandler.OnPurchaseFinished += new IAPHandler.PurchaseFinished(HandleIAPHandlerOnPurchaseFinished);
		IAPHandler.MakePurchase("com.telranix.anatomychart.fullmodeunlock");
	}
	
	void HandleIAPHandlerOnPurchaseFinished (bool wasSuccessful, string productID)
	{
		IAPHandler.OnPurchaseFinished -= new IAPHandler.PurchaseFinished(HandleIAPHandlerOnPurchaseFinished);		
		
		if(wasSuccessful)
		{
			// Only a purchase saves the flag. A successful restore closes the menu without saving
			// it.
			PlayerPrefs.SetInt("isAuthorizedDevice",1);
			Destroy(mMenu.gameObject);
		}
	}
	
	void ButtonRestore()
	{
    	IAPHandler.OnRestoreFinished += new IAPHandler.RestoreFinished(HandleIAPHandlerOnRestoreFinished);
		    	
		IAPHandler.RestorePurchase("com.telranix.anatomychart.fullmodeunlock");
	}
	
	void HandleIAPHandlerOnRestoreFinished (bool wasSuccessful, string productID)
	{
		IAPHandler.OnRestoreFinished -= new IAPHandler.RestoreFinished(HandleIAPHandlerOnRestoreFinished);
		
		if(wasSuccessful)
		{
			Destroy(mMenu.gameObject);
		}
	}
	
	void ManualUpdateLocks ()
	{
		if(IAPHandler.isFullModeUnlocked)
			return;
	}
}
