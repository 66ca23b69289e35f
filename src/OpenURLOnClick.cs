/*
 * When clicked, shows pathToOpen in a web view through EtceteraAndroid.
 */
using UnityEngine;

using Prime31;

public class OpenURLOnClick : MonoBehaviour {

	public string pathToOpen;
	void OnClick()
	{
		EtceteraAndroid.showWebView (pathToOpen);
	}
}
