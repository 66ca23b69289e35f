using UnityEngine;
using Prime31; //for native alert popup

public class EmailOnClick : MonoBehaviour {
	void OnClick(){
		Debug.Log("email prompt...");

		//prep the data for the native Alert

		var body = LanguageAssets.GetText("purchase_email");
		var title = LanguageAssets.GetText("options_email");

		var buttons = new string[] {
			LanguageAssets.GetText("btn_yes"),
			LanguageAssets.GetText("btn_no")
		};

		//subscribe for the click event, once even if an earlier alert went unanswered
		EtceteraAndroidManager.alertButtonClickedEvent -= HandleAlert;
		EtceteraAndroidManager.alertButtonClickedEvent += HandleAlert;
		EtceteraAndroid.showAlert(body, title, buttons[0], buttons[1]);
	}

	void OpenEmail(){
		// The leading blank lines leave room for the user's message above the device details.
		string deviceStats = string.Concat(
			"\n\n\n\n\n",
			SystemInfo.deviceName,
			"\nType: ",SystemInfo.deviceType,
			"\nModel: ", SystemInfo.deviceModel,
			"\nUDID: ", SystemInfo.deviceUniqueIdentifier,
			"\ngName: ",SystemInfo.graphicsDeviceName, 
			"\ngVendor: ",SystemInfo.graphicsDeviceVendor, 
			"\ngVID: ",SystemInfo.graphicsDeviceVendorID, 
			"\nGraphics Memory: ",SystemInfo.graphicsMemorySize,
			"\nSystem Memory: ",SystemInfo.systemMemorySize,
			"\nMaximum Texture: ",SystemInfo.maxTextureSize,
			"\nSupports Gyroscope: ",SystemInfo.supportsGyroscope,
			"\n\n----------------");

		// EscapeURL encodes spaces as "+", which a mailto body does not turn back into spaces, so
		// they are rewritten as %20.
		Application.OpenURL(
			"mailto:support@anatomy-chart.example?subject=[Support]%20Anatomy%20Chart&body=" + 
			WWW.EscapeURL(deviceStats).Replace("+","%20"));
	}

	void HandleAlert(string response){
		//unsubscribe for the event
		EtceteraAndroidManager.alertButtonClickedEvent -= HandleAlert;

		//the positive button carries the localized "yes"
		if(response == LanguageAssets.GetText("btn_yes")){
			OpenEmail();
		}
	}
}
