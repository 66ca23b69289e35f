/*
 * Drives the viewer screen's layout and text. Update watches for switches between landscape and
 * portrait and, like the fullscreen toggles, calls UpdateValues. UpdateValues refreshes the text,
 * positions the pivot, scales the viewer object and swaps the fullscreen and zoom UI sets.
 * UpdateText fills the title, description and pronunciation labels from the active node's
 * NodeDefinitionHelper and loads an optional voiceover, doing nothing while the node is unchanged.
 */
using UnityEngine;

public class ViewerManager : MonoBehaviour {
	public static ViewerManager i;

	bool isFullscreen = false;
	public UILabel[] descriptionLabels;
	public UILabel[] pronounciationLabels;
	public UILabel[] titleLabels;

	public GameObject[] fullscreenAssets;
	public GameObject[] zoomAssets;

	Transform objectScaler;

	public GameObject[] toggleScreensOnEnable;

	public GameObject[] audioButtons;

	public PositionByScreen pivotPositoner;

	Node lastNodeUsed;

	/// <summary>
	/// Last orientation seen by Update; it starts true, so the first Update in portrait triggers
	/// UpdateValues.
	/// </summary>
	bool swapIsLandscape = true;

	public GameObject tutorialH;
	public GameObject tutorialV;

	void Awake(){
		i = this;
	}
	
	/// <summary>
	/// Hides the listed screens while the viewer is enabled; OnDisable restores them.
	/// </summary>
	void OnEnable(){
		foreach(GameObject current in toggleScreensOnEnable){
			current.SetActive(false);
		}
	}

	void OnDisable(){
		foreach(GameObject current in toggleScreensOnEnable){
			current.SetActive(true);
		}
		// Cleared so the next UpdateText refreshes even if the same node is shown again.
		lastNodeUsed = null;
	}

	void CloseViewer(){
		MainController.i.CloseViewer();
	}

	void Update(){

		//the screen flips from landscape to portrait and we need to adjust the ui accordingly
		screenIsLandscape = Screen.width > Screen.height;
		if(swapIsLandscape != screenIsLandscape){
			swapIsLandscape = screenIsLandscape;
			UpdateValues();
		}
	}

	public void ViewerFullScreenOn(){
		isFullscreen = true;
		UpdateValues();
	}

	public void ViewerFullScreenOff(){
		isFullscreen = false;
		UpdateValues();
	}

	bool screenIsLandscape = false;
	/// <summary>
	/// Fullscreen and landscape use scale 65, with landscape shifting the pivot left by 0.25;
	/// portrait keeps the pivot horizontally centred, raises it by 0.13 and uses scale 40.
	/// </summary>
	public void UpdateValues(){

		if(objectScaler == null){
			objectScaler = MainController.i.viewerScaler;
		}

		UpdateText();
		
		if(isFullscreen){
			pivotPositoner.positionByX = 0;
			pivotPositoner.positionByY = 0;
			objectScaler.localScale = Vector3.one * 65;
		}else{
			//mobile full priority landscape, as tablet/pc will hit the other if
			if(Screen.width > Screen.height){
				pivotPositoner.positionByX = -.25f;
				pivotPositoner.positionByY = 0;
				objectScaler.localScale = Vector3.one * 65;
			}else{
				pivotPositoner.positionByX = 0;
				pivotPositoner.positionByY = .13f;
				objectScaler.localScale = Vector3.one * 40;
			}
		}
		pivotPositoner.CheckPosition();

		foreach(GameObject current in fullscreenAssets){
			current.SetActive(!isFullscreen);
		}
		
		foreach(GameObject current in zoomAssets){
			current.SetActive(isFullscreen);
		}
	}

	AudioClip voiceover;
	/// <summary>
	/// Plays the AudioSource's current clip, which UpdateText assigns; languages other than English
	/// stay silent.
	/// </summary>
	void PlayVoiceOver(){
		if(LanguageAssets.currentLanguage != "English"){//string
			return;
		}
		GetComponent<AudioSource>().Play();
	}

	void UpdateText(){
		Node currentNode = MainController.i.activeNodeData;

		//if the node hasnt changed, dont update anything
		if(lastNodeUsed == currentNode){
			return;
		}
		lastNodeUsed = currentNode;
		if(currentNode == null){
			Debug.Log("No Node has been set");
			return;
		}

		NodeDefinitionHelper definitionHelper = currentNode.GetComponent<NodeDefinitionHelper>();
		if(definitionHelper == null){
			Debug.Log("Null definitionHelper\n" + currentNode.name);
			return;
		}

		string myTitleText = definitionHelper.element;
		string myDescriptionText = definitionHelper.definition;
		string myPronounciationText = definitionHelper.pronounce;
		
		foreach(UILabel current in titleLabels){
			current.text = myTitleText;
		}

		foreach(UILabel current in descriptionLabels){
			current.text = myDescriptionText;
		}
		
		foreach(UILabel current in pronounciationLabels){
			if(LanguageAssets.currentLanguage == "English"){//string
				current.text = myPronounciationText;
			}else{
				current.text = string.Empty;
			}
		}

		string audioTitle = string.Empty;

		foreach(GameObject current in audioButtons){
			current.SetActive(false);
		}

		// Clips are looked up under the Resources path nameVO by the node's key. The audio buttons
		// stay hidden when no clip exists, and a clip that is found plays and shows its buttons
		// only for English.
		audioTitle = "nameVO/" + definitionHelper.key;
		
		voiceover = Resources.Load(audioTitle, typeof(AudioClip)) as AudioClip;
		if(voiceover != null){
			if(LanguageAssets.currentLanguage == "English"){//string
				GetComponent<AudioSource>().clip = voiceover;
				GetComponent<AudioSource>().Play();
			}
				
			foreach(GameObject current in audioButtons){
				current.SetActive(LanguageAssets.currentLanguage == "English");//string
			}
		}else{
			Debug.Log("No voiceover exits for '" + audioTitle + "'");
		}
	}
}
