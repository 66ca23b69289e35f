/*
 * Unlocks the app either by redeeming a code through a web service or by buying or restoring an
 * in-app purchase; each success sets the isAuthorizedDevice PlayerPrefs flag to 1 and destroys
 * this object. CheckCode blocks input while it runs, reports progress in the entry label and
 * unblocks only on failure. Purchase and restore share one handler that unsubscribes from both
 * events, so every attempt subscribes afresh through PurchaseKey or RestoreKey.
 */
using System;
using System.Collections;
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class AuthCheck : MonoBehaviour
{
    public GameObject inputBlock;
    public UIInput codeEntry;

    public GameObject keyHelp;
    public GameObject keyEntry;

    public void OnCodeSubmit(){
        StartCoroutine(CheckCode());
    }

    IEnumerator CheckCode(){
        inputBlock.SetActive(true);

        // Each yield waits one frame, so the blocker and the Checking text are shown before the
        // request starts.
        yield return null;

        codeEntry.label.text = "Checking";

        var code = codeEntry.value; //get the code the user entered
        code = code.Replace("|", string.Empty); //cursor position stuff

        yield return null;

        WWW www = new WWW(
            DorviviaAppServices.GetRedeemURL("codes_chart_anatomy", code)
        );


        while (!www.isDone)
        {
            yield return null;
        }

        Debug.Log(www.url);
        bool didRedeem = false;

        // A request error leaves didRedeem false and falls through to the Invalid branch.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            didRedeem = SimpleJSON.JSON.Parse(www.text)["didRedeem"].AsBool;
        }
            
        if(didRedeem){
            //set the game to "known code" state

            PlayerPrefs.SetInt("isAuthorizedDevice", 1);
            PlayerPrefs.Save();

            codeEntry.label.text = "Accepted!";

            yield return new WaitForSeconds(0.25f); //show accepted for a quick moment

            Destroy(gameObject);
        }
        else{
            //didn't work
            codeEntry.label.text = "Invalid";
            inputBlock.SetActive(false);
        }
    }

    void OnEnable(){
        Debug.Log("AuthCheck Active");
        keyEntry.SetActive(true);
        keyHelp.SetActive(false);
    }

    public void PurchaseKey(){
        IAPHandler.OnPurchaseFinished += HandleOnPurchaseFinished;
        IAPHandler.MakePurchase("com.telranix.anatomychart.fullmodeunlock");
    }

    /// <summary>
    /// Unlocks only on success for the unlock product; any other result just drops the
    /// subscriptions, leaving the gate up for another attempt.
    /// </summary>
    void HandleOnPurchaseFinished (bool wasSuccessful, string productID)
    {
        Debug.Log(wasSuccessful + " : " + productID);

        IAPHandler.OnPurchaseFinished -= HandleOnPurchaseFinished;
        IAPHandler.OnRestoreFinished -= HandleOnPurchaseFinished;

        if(wasSuccessful && productID == "com.telranix.anatomychart.fullmodeunlock"){
            //unlock the app
            PlayerPrefs.SetInt("isAuthorizedDevice", 1);

            Destroy(gameObject);
        }
    }

    //if the item is already purchased, restore it
    public void RestoreKey(){
        IAPHandler.OnRestoreFinished += HandleOnPurchaseFinished;

        IAPHandler.RestorePurchase("com.telranix.anatomychart.fullmodeunlock");
    }
}
