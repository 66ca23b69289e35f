/*
 * Hides its GameObject once full mode is unlocked or the device is flagged authorized, checked on
 * enable and every frame.
 */
using UnityEngine;

public class TurnOffWhenDigitalPurchase : MonoBehaviour {

	void OnEnable(){
		if(IAPHandler.isFullModeUnlocked || PlayerPrefs.GetInt("isAuthorizedDevice") == 1){
			gameObject.SetActive(false);
		}
	}

	void Update(){
		if(IAPHandler.isFullModeUnlocked || PlayerPrefs.GetInt("isAuthorizedDevice") == 1){
			gameObject.SetActive(false);
		}
	}
		
}
