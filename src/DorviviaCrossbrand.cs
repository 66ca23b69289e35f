/*
 * Shows one cross-promotion advert at a time: Start skips when one is already running or there is
 * no network, otherwise it keeps the object across scene loads and fetches a JSON config, using
 * the entry for this app's bundle identifier or else the default. From that entry it takes the
 * platform's store link and downloads landscape and portrait images, using each only when the
 * server's Last-Modified time differs from the one stored for that orientation. Clicking opens the
 * link; HideAdvert clears the static flag and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DorviviaCrossbrand : MonoBehaviour {
	public GameObject content;
	public UITexture landscapeAdTexture;
	public UITexture portraitAdTexture;
	
	public static bool isAdvertising = false;

    string urlOnClick = "http://anatomy-chart.example";
    string bundleIndentifier = "com.telranix.anatomychart";
    
	void Start () {
		if(isAdvertising || Application.internetReachability == NetworkReachability.NotReachable){
			HideAdvert();
			return;
		}

		DontDestroyOnLoad(gameObject);

		StartCoroutine(GetAdvertisement());
	}

	IEnumerator GetAdvertisement(){
        isAdvertising = true;
		// The collider stays off until an image is ready, so the advert cannot be clicked while
		// loading.
		GetComponent<Collider>().enabled = false;

		bool showAd = false;

		var textRequest = new WWW("https://s3.amazonaws.com/example-advert/info.txt");

		while(!textRequest.isDone)
			yield return null;

		if(textRequest.error != null){
			//no internet, or couldn't get the text
            HideAdvert();
			yield break;
		}
			
		var crossBrandDict = MiniJSON.jsonDecode(textRequest.text) as Hashtable;

        var links = crossBrandDict["default"] as Hashtable;

        if (crossBrandDict.ContainsKey(bundleIndentifier))
        {
            links = crossBrandDict[bundleIndentifier] as Hashtable;
        }

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                urlOnClick = links["urlIOS"] as string;
                break;
            default:
                urlOnClick = links["urlAND"] as string;
                break;
        }

		var landscapeRequest = new WWW(links["landscape"] as string);

		while(!landscapeRequest.isDone)
			yield return null;

		if(landscapeRequest.error == null){
			// With no stored value the default is the current time, which will not match the
			// header, so a first-seen image is shown and its time stored in round-trip format.
			var lastLandscapeFromTimestamp = DateTime.Parse(PlayerPrefs.GetString("lastLandscapeAd", DateTime.Now.ToString("o")));
			var currentLandscapeFromTimestamp = DateTime.Parse(landscapeRequest.responseHeaders["LAST-MODIFIED"]);

			if(currentLandscapeFromTimestamp != lastLandscapeFromTimestamp){
				PlayerPrefs.SetString("lastLandscapeAd", currentLandscapeFromTimestamp.ToString("o"));
				landscapeAdTexture.mainTexture = landscapeRequest.texture;
				showAd = true;
			}
			else{
				Debug.Log("Already shown this landscape ad");
			}
		}
		else{
			showAd = false;
		}

		var portraitRequest = new WWW(links["portrait"] as string);
		while(!portraitRequest.isDone)
			yield return null;

		if(portraitRequest.error == null){
			var lastPortraitFromTimestamp = DateTime.Parse(PlayerPrefs.GetString("lastPotraitAd", DateTime.Now.ToString("o")));
			var currentPortraitFromTimestamp = DateTime.Parse(portraitRequest.responseHeaders["LAST-MODIFIED"]);

			if(currentPortraitFromTimestamp != lastPortraitFromTimestamp){
				PlayerPrefs.SetString("lastPotraitAd", currentPortraitFromTimestamp.ToString("o"));
				portraitAdTexture.mainTexture = portraitRequest.texture;
				showAd = true;
			}
			else{
				Debug.Log("Already shown this portrait ad");
			}
		}
		else{
			showAd = false;
		}

		if(showAd){
			//we've gotten at least one ad to show...
			//show the content and add the click event
			content.SetActive(true);
			GetComponent<Collider>().enabled = true;
		}
		else{
			HideAdvert();
		}
	}

	public void HideAdvert(){
		isAdvertising = false;
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Hiding after the click makes the advert single use.
	/// </summary>
	void OnClick(){
        Application.OpenURL(urlOnClick);
        HideAdvert();
	}
}
