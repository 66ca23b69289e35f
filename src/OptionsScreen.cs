/*
 * Applies and saves the player's options: music on or off, VR prompt on or off, and a cube colour
 * scheme. Start restores each saved value, and each setter then updates the scene objects, brings
 * every matching UI control into line and writes the value back to PlayerPrefs.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour {
	
	public GameObject advertisement;
	
	public GameObject[] VRCubeColors;
	
	public UIToggle[] musicCheckbox;
	public UIToggle[] vrPromptCheckbox;
	public UIPopupList[] popupLists;
	public GameObject[] toggleHelpMessages;

	public GameObject backgroundMusic;
	static GameObject backgroundMusicStatic;

	void Start () {
		// The defaults are music on, prompt on and "Midnight".
		ToggleBackgroundMusic(PlayerPrefs.GetInt("ToggleBackgroundMusic", 1) == 1);
		ToggleVRHelperMessage(PlayerPrefs.GetInt("ToggleVRHelperMessage", 1) == 1);
		SetVRCubeColors(PlayerPrefs.GetString("VRCubeColors", "Midnight"));
    }
    
    public void SetVRCubeColorsPopupList()
    {
	    SetVRCubeColors(UIPopupList.current.value);
    }
    
    /// <summary>
    /// Needs at least three VRCubeColors entries. Any value other than the two named ones selects
    /// index 0, but it is still saved unchanged.
    /// </summary>
    void SetVRCubeColors(string _value)
    {
	    foreach(GameObject item in VRCubeColors)
	    {
		    item.SetActive(false);
	    }
	    
	    if(_value == "Fiery Spirit")
		{
			VRCubeColors[2].SetActive(true);
		}
		else if(_value == "Mellow")
		{
			VRCubeColors[1].SetActive(true);
		}
		else
		{
			VRCubeColors[0].SetActive(true);	
		}
		
		foreach(UIPopupList popupList in popupLists)
		{
			// Only writes when the value differs, so controls that already match are left
			// untouched.
			if(popupList.selection != _value)
				popupList.selection = _value;
		}
		
		PlayerPrefs.SetString("VRCubeColors", _value);
		PlayerPrefs.Save();
    }
    
    /// <summary>
    /// The first music object is kept across scene loads in a static field. Later instances switch
    /// to that object and ignore their own.
    /// </summary>
    void ToggleBackgroundMusic(bool _toggle)
    {
	    // turn on and off the background music and save to player prefs
	    
	    if(backgroundMusicStatic != null)
		{
			backgroundMusic = backgroundMusicStatic;
		}
		else
		{
			backgroundMusicStatic = backgroundMusic;
			DontDestroyOnLoad(backgroundMusic);
			// Unparenting makes it a root object, which is what DontDestroyOnLoad requires.
			backgroundMusic.transform.parent = null;
		}
		
		backgroundMusic.SetActive(_toggle);
		
		foreach(UIToggle toggle in musicCheckbox)
		{
			if(toggle.isChecked != _toggle)
				toggle.isChecked = _toggle;
		}
		
		PlayerPrefs.SetInt("ToggleBackgroundMusic", _toggle?1:0);
		PlayerPrefs.Save();
		
		if(backgroundMusic.GetComponent<AudioSource>().isPlaying == false)
			backgroundMusic.GetComponent<AudioSource>().Play();
    }
    
    void ToggleVRHelperMessage(bool _toggle)
    {
	    // The checkbox means "show prompt", so the controller's flag stores its inverse.
	    MainController.i.dontPromptVRMode = !_toggle;
	    
	    foreach(GameObject _message in toggleHelpMessages)
	    {
		    _message.SetActive(_toggle);
	    }
	    
	    foreach(UIToggle toggle in vrPromptCheckbox)
		{
			if(toggle.isChecked != _toggle)
				toggle.isChecked = _toggle;
		}
	    
		PlayerPrefs.SetInt("ToggleVRHelperMessage", _toggle?1:0);
		PlayerPrefs.Save();
    }
}
