/*
 * Drives a menu scene where the user picks a body-system model, a zoom region and a sex from
 * buttons or taps, then rotates, scales or lays the model flat with gestures. Every system choice
 * passes through SpawnSystem, which records the Node, tells MainController.i the matching
 * SystemChoice by list index, updates highlights, destroys the old model and starts Spawning on
 * MainController.i. Spawning loads a Resources prefab named after the node's GameObject, parents
 * it under systemParent and reapplies the stored zoom. Update, the gesture handlers and
 * ToggleCadaver all read the shared currentNode, currentSystem, currentZoom and isCadaver state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The menu version of the main controller.
/// Makes use of the MainController's systemChoice, and nodeDataObjects
/// </summary>
public class PlacematController : MonoBehaviour 
{
	string[] nodeNames = 
	{
		  "00_Nervous"	
		, "01_Digestive"
		, "02_Respiratory"
		, "03_Cardiovascular"
		, "04_Lymphatic"
		, "05_Muscular"
		, "06_Integumentary"
		, "07_ReproductiveEndocrineUrinary"
		, "08_Skeletal"
		, "09_All"	
	};

	/// <summary>
	/// Indexed in parallel with systemButtons, systemDropdownButtons, the toggle lists and the
	/// SystemChoice mapping in SpawnSystem; index 9 is the all-systems node that the intro spawns
	/// and for which the pointer is hidden.
	/// </summary>
	public List<Node> nodeDataObjects;

	/// <summary>
	/// Order matches zoomButtons, zoomDropdownButtons and the zoom toggle lists; index 0, "Whole",
	/// is the fallback for models without pieces.
	/// </summary>
	List<string> zoomLevels = new List<string>()
	{
		"Whole",
		"Head",
		"Torso",
		"Arm",
		"Leg"
	};

	public Transform systemParent;
	Node currentNode;

	[HideInInspector]
	public Anatomy_SystemMetaData currentSystem = null;
	/// <summary>
	/// Kept across spawns so a newly loaded model opens at the last chosen zoom, unless ZoomSystem
	/// resets it to "Whole".
	/// </summary>
	string currentZoom = "Whole";

	public GameObject pointer;

	public List<UIButton> systemButtons;
	public List<UIButton> zoomButtons;

	public UIButton maleButton;
	public UIButton femaleButton;

	public UIButton maleButtonDropdown;
	public UIButton femaleButtonDropdown;

	public UILabel infoPanel_SystemLabel;

	// This is literally stupid, but it'd take a bit too long to refactor the entire thing to make a proper button template
	// or put the stuff on the same button
	public UIWidget cadaverButtonBG;

	public List<UIButton> systemDropdownButtons;
	public List<UIButton> zoomDropdownButtons;

	public List<UIWidget> systemDropdownBackgrounds;
	public List<UIWidget> zoomDropdownBackgrounds;

	public List<GameObject> zoomToggleIcons;
	public List<GameObject> zoomToggleLabels;

	public List<GameObject> systemToggleIcons;
	public List<GameObject> systemToggleLabels;

	public GameObject interactiveUI;

	public GameObject loadingScreen;

	public GameObject zoomPanel;

	public AnatomyUIPlacemat placematBodySystems;

	public GameObject startTrigger;
	public GameObject startTriggerPrompt;
	public Transform door1;
	public Transform door2;

	/// <summary>
	/// True while the model is in the flat pose set by ToggleCadaver; it switches drag to the
	/// vertical axis, pinch to the pivot object, and hides the pointer.
	/// </summary>
	bool isCadaver = false;

	/// <summary>
	/// Pivot created in cadaver mode so pinch scaling happens about the parent's x = 0; SpawnSystem
	/// destroys it, and the model with it.
	/// </summary>
	GameObject hackyCenterScaling;

	/// <summary>
	/// Set both by InitialAnimation and by every SpawnSystem call, so the intro cannot start again
	/// once it is running or a system has been chosen.
	/// </summary>
	bool isIntroPlaying = false;

	void Awake()
	{
		// While the start prompt is showing, the interactive UI stays hidden until the intro or a
		// spawn turns it back on.
		if (startTriggerPrompt.activeSelf)
		{
			interactiveUI.SetActive(false);
		}
	}


	void Update()
	{
		
		// A click whose UI-camera ray hits a UIButton is sent to all three handlers after
		// UIButton.current is set; each handler ignores buttons that are not in its own lists.
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hitInfo;
			if (Physics.Raycast(
					UICamera.mainCamera.ScreenPointToRay(Input.mousePosition),
					out hitInfo
				)
			)
			{

				UIButton button = hitInfo.collider.gameObject.GetComponent<UIButton>();

				if (button != null)
				{
					UIButton.current = button;
					OnSystemButton();
					OnZoomButton();
					SelectSex();
				}
			}
		}



		if (currentSystem != null)
		{
			pointer.transform.LookAt(currentSystem.gameObject.transform);
		}
			
		if (currentNode == null || isCadaver)
		{
			pointer.SetActive(false);
		}
		else
		{
			// The pointer is hidden for the all-systems node at index 9 and shown for any single
			// system.
			pointer.SetActive(currentNode != nodeDataObjects[9]);
		}

		if (currentNode != null)
		{
			infoPanel_SystemLabel.text = currentNode.gameObject.GetComponent<NodeDefinitionHelper>().element;
		}

		cadaverButtonBG.color = isCadaver ? Color.green : Color.white;

	}

	public void ToggleCadaver()
	{
		
		if (isCadaver)
		{
			// forced is needed because the node is unchanged. SpawnSystem clears isCadaver and
			// destroys the model and its pivot.
			SpawnSystem(currentNode, true);
		}
		else
		{
			// Needs a loaded model containing this exact child path; a missing step makes Find
			// return null and the chained call throw.
			currentSystem.transform.Find("Rotator").Find("SystemMetaData").Find("PositionPointsAR").Find("03_ArmPos").localPosition = new Vector3(-2.16f, -1.46f, -2.98f);
			ZoomSystem(currentZoom);

			currentSystem.transform.localPosition = new Vector3(14, 8, 0);
			currentSystem.transform.localRotation = Quaternion.Euler(90, -90, 0);
			currentSystem.transform.localScale = Vector3.one * 3f;
			// The pivot takes the model's local position with x zeroed: a model at (14, 8, 0) gets
			// a pivot at (0, 8, 0). Assigning transform.parent keeps the world placement, so the
			// model ends at local (14, 0, 0) under the pivot.
			hackyCenterScaling = new GameObject("literalshit");
			hackyCenterScaling.transform.SetParent(currentSystem.transform.parent, false);

			Vector3 _pos = currentSystem.transform.localPosition;
			_pos.x = 0;
			hackyCenterScaling.transform.localPosition = _pos;

			currentSystem.transform.parent = hackyCenterScaling.transform;

			// Stops the automatic rotation, its animation and all particles, then resets the
			// rotator so drag rotation starts from a neutral pose.
			currentSystem.objectRotation.enabled = false;
			currentSystem.objectRotation.GetComponent<Animation>().enabled = false;
			foreach (var p in currentSystem.GetComponentsInChildren<ParticleSystem>())
			{
				p.playOnAwake = false;
				p.Stop();
				p.Clear();
			}
			currentSystem.objectRotation.transform.localPosition = Vector3.zero;
			currentSystem.objectRotation.transform.localRotation = Quaternion.identity;
			currentSystem.objectRotation.transform.localScale = Vector3.one;

			isCadaver = true;
		}
	}

	public void ToggleLabels()
	{
		// Reads UIToggle.current, so it has an effect only when called from a toggle callback with
		// a model loaded.
		currentSystem.SetLabels(UIToggle.current.value);
	}

	public void SelectCurrentSystem()
	{
		MainController.i.SelectNode(currentNode);
	}
	
	
	void OnEnable()
	{		
		FingerGestures.OnTap += HandleOnTap;
		FingerGestures.OnPinchMove += HandleOnPinchMove;
		FingerGestures.OnDragMove += HandleOnDragMove;
	}
	
	void OnDisable()
	{		
		FingerGestures.OnTap -= HandleOnTap;
		FingerGestures.OnPinchMove -= HandleOnPinchMove;
		FingerGestures.OnDragMove -= HandleOnDragMove;
	}
	
	/// <summary>
	/// A tap whose UI-camera ray hits any collider is ignored; otherwise a ray from Camera.main
	/// picks the target. A Node with a PlacematCollider spawns that system, a bare Node gets
	/// OnClick, and the start trigger begins the intro.
	/// </summary>
	void HandleOnTap(Vector2 fingerPos)
	{
		if (TappedUI())
		{
			return;
		}

		Camera sceneCamera = Camera.main;
		
		RaycastHit hitInfo;
		
		if (Physics.Raycast(
			sceneCamera.ScreenPointToRay(Input.mousePosition), 
			out hitInfo
			))
        {
			var node = hitInfo.collider.GetComponent<Node>();

			var placematColider = hitInfo.collider.GetComponent<PlacematCollider>();
			if (node != null)
			{
				if (placematColider != null)
					SpawnSystem(node);
				else
					node.OnClick();
			}
			else if (hitInfo.collider == startTrigger.GetComponent<Collider>())
			{
				startTriggerPrompt.SetActive(false);
				// Before the intro, only the first system and first zoom toggle are shown.
				for (int i = 0; i < systemToggleIcons.Count; i++)
				{
					systemToggleIcons[i].SetActive(i == 0);
					systemToggleLabels[i].SetActive(i == 0);
				}
				for (int i = 0; i < zoomToggleIcons.Count; i++)
				{
					zoomToggleIcons[i].SetActive(i == 0);
					zoomToggleLabels[i].SetActive(i == 0);
				}
				// Runs on MainController.i, so the coroutine's life is tied to that component, not
				// to this one.
				MainController.i.StartCoroutine(InitialAnimation());
			}
		}
	}

	/// <summary>
	/// Any drag turns off automatic rotation. The turn is about world up at -5 degrees per second
	/// per unit of delta, multiplied by the screen aspect; cadaver mode uses delta.y because the
	/// model lies on its side, otherwise delta.x.
	/// </summary>
	void HandleOnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		if (currentSystem == null)
		{
			return;
		}
		currentSystem.objectRotation.enabled = false;
		if (isCadaver)
		{
			currentSystem.objectRotation.transform.Rotate(Vector3.up * ((1f * Screen.width / Screen.height) * delta.y) * Time.deltaTime * -5f, Space.World);
		}
		else
		{
			currentSystem.objectRotation.transform.Rotate(Vector3.up * ((1f * Screen.width / Screen.height) * delta.x) * Time.deltaTime * -5f, Space.World);

		}
	}

	/// <summary>
	/// Pinch adds aspect × delta × deltaTime × 0.1 to the scale; for example, at 16:9 with delta
	/// 100 and deltaTime 0.02 that adds about 0.36. The pivot is clamped to 0.5–1.5 in cadaver
	/// mode, otherwise the rotator is clamped to 0.25–2.5.
	/// </summary>
	void HandleOnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		
		if (currentSystem == null)
		{
			return;
		}
		if (isCadaver && hackyCenterScaling != null)
		{
			hackyCenterScaling.transform.localScale += Vector3.one * (1f * Screen.width / Screen.height) * delta * Time.deltaTime * 0.1f;

			if(hackyCenterScaling.transform.localScale.x < 0.5f)
			{
				hackyCenterScaling.transform.localScale = Vector3.one * 0.5f;
			}
			if (hackyCenterScaling.transform.localScale.x > 1.5f)
			{
				hackyCenterScaling.transform.localScale = Vector3.one * 1.5f;
			}
			return;
		}

		var systemRotator = currentSystem.objectRotation.transform;

		systemRotator.localScale += Vector3.one * (1f * Screen.width / Screen.height) * delta * Time.deltaTime * 0.1f;
		
		if (systemRotator.localScale.x > 2.5f)
		{
			systemRotator.localScale = Vector3.one * 2.5f;
		}
		else if (systemRotator.localScale.x < 0.25f)
		{
			systemRotator.localScale = Vector3.one * 0.25f;
		}
	}


	/// <summary>
	/// The sequence spawns node 9 and waits for it to load, then lifts the doors 0.15 over 0.5 s,
	/// shows the model, slides the doors out to ±3, waits 1 s, and reverses both moves. Timing uses
	/// realtimeSinceStartup, so Time.timeScale does not slow the doors.
	/// </summary>
	IEnumerator InitialAnimation()
	{
		if (isIntroPlaying == true)
		{
			yield break;
		}
		isIntroPlaying = true;
		yield return null;


		// Yielding the returned Coroutine waits until Spawning finishes; if SpawnSystem returns
		// null because node 9 is already current, this waits one frame.
		yield return SpawnSystem(nodeDataObjects[9]);
		float _time = Time.realtimeSinceStartup;
		float _tween = 0.5f;
		Vector3 door1_1 = new Vector3(-1f, 0, 0);
		Vector3 door1_2 = new Vector3(-1f, 0.15f, 0);
		Vector3 door1_3 = new Vector3(-3f, 0.15f, 0);
		Vector3 door2_1 = new Vector3(1f, 0, 0);
		Vector3 door2_2 = new Vector3(1f, 0.15f, 0);
		Vector3 door2_3 = new Vector3(3f, 0.15f, 0);
		while (Time.realtimeSinceStartup - _time < _tween)
		{
			float r = (Time.realtimeSinceStartup - _time) / _tween;

			door1.transform.localPosition = Vector3.Lerp(door1_1, door1_2, r);
			door2.transform.localPosition = Vector3.Lerp(door2_1, door2_2, r);

			yield return null;
		}

		currentSystem.gameObject.SetActive(true);

		yield return null;

		_time = Time.realtimeSinceStartup;
		
		while (Time.realtimeSinceStartup - _time < _tween)
		{
			float r = (Time.realtimeSinceStartup - _time) / _tween;

			door1.transform.localPosition = Vector3.Lerp(door1_2, door1_3, r);
			door2.transform.localPosition = Vector3.Lerp(door2_2, door2_3, r);

			yield return null;
		}

		yield return new WaitForSeconds(1);
		_time = Time.realtimeSinceStartup;
		
		while (Time.realtimeSinceStartup - _time < _tween)
		{
			float r = (Time.realtimeSinceStartup - _time) / _tween;

			door1.transform.localPosition = Vector3.Lerp(door1_3, door1_2, r);
			door2.transform.localPosition = Vector3.Lerp(door2_3, door2_2, r);

			yield return null;
		}
		yield return null;
		_time = Time.realtimeSinceStartup;
		
		while (Time.realtimeSinceStartup - _time < _tween)
		{
			float r = (Time.realtimeSinceStartup - _time) / _tween;

			door1.transform.localPosition = Vector3.Lerp(door1_2, door1_1, r);
			door2.transform.localPosition = Vector3.Lerp(door2_2, door2_1, r);

			yield return null;
		}

		startTrigger.SetActive(false);
		interactiveUI.SetActive(true);
	}
	
	/// <summary>
	/// A button's position in systemButtons or systemDropdownButtons selects the node at the same
	/// index; a button in neither list does nothing.
	/// </summary>
	public void OnSystemButton()
	{
		Debug.Log("button system: " + UIButton.current.name);
		
		int index = -1;
		if (systemButtons.Contains(UIButton.current))
		{
			index = systemButtons.IndexOf(UIButton.current);
			SpawnSystem(nodeDataObjects[index]);
		}
		if (systemDropdownButtons.Contains(UIButton.current))
		{
			index = systemDropdownButtons.IndexOf(UIButton.current);
			SpawnSystem(nodeDataObjects[index]);
		}	
	}
	/// <summary>
	/// Maps the button's index in either zoom list to the zoom name at that index in zoomLevels.
	/// </summary>
	public void OnZoomButton()
	{

		int index = -1;
		if (zoomButtons.Contains(UIButton.current))
		{
			index = zoomButtons.IndexOf(UIButton.current);

			ZoomSystem(zoomLevels[index]);
		}
		if (zoomDropdownButtons.Contains(UIButton.current))
		{
			index = zoomDropdownButtons.IndexOf(UIButton.current);

			ZoomSystem(zoomLevels[index]);
		}
	}
	/// <summary>
	/// Any button other than the four sex buttons returns before changing anything. Otherwise the
	/// method recolours all four buttons, stores the choice in the static
	/// Anatomy_SystemMetaData.maleActive, and applies it to the current model if one is loaded.
	/// </summary>
	public void SelectSex()
	{
		bool isMale = false;

		if (UIButton.current == maleButton || UIButton.current == maleButtonDropdown)
		{
			isMale = true;
		}
		else if (UIButton.current == femaleButton || UIButton.current == femaleButtonDropdown)
		{
			isMale = false;
		}
		else
		{
			return;
		}
		maleButton.transform.Find("Background").GetComponent<UIWidget>().color = (isMale ? Color.green : Color.white);
		femaleButton.transform.Find("Background").GetComponent<UIWidget>().color = (!isMale ? Color.green : Color.white);

		maleButtonDropdown.transform.Find("Background").GetComponent<UIWidget>().color = (isMale ? Color.green : Color.white);
		femaleButtonDropdown.transform.Find("Background").GetComponent<UIWidget>().color = (!isMale ? Color.green : Color.white);


		Anatomy_SystemMetaData.maleActive = isMale;
		if (currentSystem)
		{
			currentSystem.SetGender(isMale);
		}
	}

	/// <summary>
	/// Returns null and changes nothing when the node is already current and forced is false.
	/// Otherwise it returns the Spawning coroutine running on MainController.i, which callers can
	/// yield on. A node missing from nodeDataObjects gives index -1, so no toggle or button is
	/// highlighted and no SystemChoice is set.
	/// </summary>
	public Coroutine SpawnSystem(Node node, bool forced = false)
	{
		if (node == currentNode && forced == false)
		{
			return null;
		}
		currentNode = node;

		// Destroying the pivot also destroys the cadaver-posed model under it.
		if (isCadaver)
			Destroy(hackyCenterScaling);
		isCadaver = false;

		interactiveUI.SetActive(true);

		int index = nodeDataObjects.IndexOf(node);
		for (int i = 0; i < systemToggleIcons.Count; i++)
		{
			systemToggleIcons[i].SetActive(i == index);
			systemToggleLabels[i].SetActive(i == index);
		}

			if (index == 0)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Nervous);
		if (index == 1)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Digestive);
		if (index == 2)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Respiratory);
		if (index == 3)
			MainController.i.SetSystemChoice(MainController.SystemChoice.CardioVascular);
		if (index == 4)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Lymphatic);
		if (index == 5)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Muscular);
		if (index == 6)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Integumentary);
		if (index == 7)
			MainController.i.SetSystemChoice(MainController.SystemChoice.URE);
		if (index == 8)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Skeletal);
		if (index == 9)
			MainController.i.SetSystemChoice(MainController.SystemChoice.Everything);

		startTriggerPrompt.SetActive(false);
		// During the intro the trigger is left in place, and InitialAnimation hides it when it
		// ends.
		if (isIntroPlaying == false)
		{
			startTrigger.SetActive(false);
		}
		isIntroPlaying = true;

		// currentSystem keeps referring to this object until Spawning assigns the new model.
		if (currentSystem != null)
			Destroy(currentSystem.gameObject);

		index = nodeDataObjects.IndexOf(node);
		for (int i = 0; i < systemButtons.Count; i++)
		{
			systemButtons[i].transform.localScale = Vector3.one * (i == index ? 1.25f : 1f);
			systemButtons[i].transform.Find("Icon").GetComponent<UIWidget>().color = (i == index ? Color.green : Color.white);
			systemDropdownBackgrounds[i].color = (i == index ? Color.green : Color.white);
		}
		return MainController.i.StartCoroutine(Spawning(node));
	}


	/// <summary>
	/// A model with pieces takes the requested zoom and shows the zoom panel; a model without
	/// pieces is forced to "Whole" and the panel is hidden. With no model, only currentZoom changes
	/// and button 0 is highlighted because index stays 0. A name not in zoomLevels gives index -1,
	/// so no button is highlighted.
	/// </summary>
	void ZoomSystem(string _type)
	{
		currentZoom = _type;
		int index = 0;
		if (currentSystem)
		{
			if (currentSystem.hasPieces)
			{
				currentSystem.SetZoom(currentZoom);
				index = zoomLevels.IndexOf(currentZoom);

				for (int i = 0; i < zoomToggleIcons.Count; i++)
				{
					zoomToggleIcons[i].SetActive(i == index);
					zoomToggleLabels[i].SetActive(i == index);

				}

				zoomPanel.SetActive(true);

				placematBodySystems.TurnOn();
			}
			else
			{
				currentSystem.SetZoom( "Whole");
				currentZoom = "Whole";

				zoomPanel.SetActive(false);

				placematBodySystems.TurnOff();

				for (int i = 0; i < zoomToggleIcons.Count; i++)
				{
					zoomToggleIcons[i].SetActive( i == 0);
					zoomToggleLabels[i].SetActive(i == 0);
				}
			}



		}
		for (int i = 0; i < zoomButtons.Count; i++)
		{
			zoomButtons[i].transform.localScale = Vector3.one * (i == index ? 1.25f : 1f);
			zoomButtons[i].transform.Find("Background").GetComponent<UIWidget>().color = (i == index ? Color.green : Color.white);
			zoomDropdownBackgrounds[i].color = (i == index ? Color.green : Color.white);

		}
	}


	/// <summary>
	/// Shows the loading screen and waits a frame so it is drawn, then unloads unused assets before
	/// loading the node's prefab asynchronously. The prefab must sit at a Resources path equal to
	/// the node GameObject's name.
	/// </summary>
	IEnumerator Spawning(Node node)
	{
		loadingScreen.SetActive(true);
		yield return null;

		Debug.Log("loading: " + node.gameObject.name + " [" + node.mNodeData.mName + "]");
		yield return Resources.UnloadUnusedAssets();
		ResourceRequest loadReq =  Resources.LoadAsync<GameObject> (node.gameObject.name);
		
		
		while (!loadReq.isDone)
		{
			yield return null;
		}
	

		GameObject system = Instantiate(loadReq.asset) as GameObject;
		
		
		// Passing false keeps the prefab's own local transform relative to systemParent.
		system.transform.SetParent(systemParent, false);
		
		currentSystem = system.GetComponent<Anatomy_SystemMetaData>();
		infoPanel_SystemLabel.text = node.gameObject.GetComponent<NodeDefinitionHelper>().element;
		
		
		
		ZoomSystem(currentZoom);
		
		loadingScreen.SetActive(false);
	}

	/// <summary>
	/// Any collider hit by a ray from the UI camera counts as UI, whatever object it belongs to.
	/// </summary>
	bool TappedUI()
	{
		// Perform the actual raycast. If we hit something, process it
		RaycastHit hitInfo;
		
		if (Physics.Raycast(
			UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), 
			out hitInfo
			))
		{
			return true;
		}
		
		return false; 
	}

}
