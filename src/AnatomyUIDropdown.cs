/*
 * Drives a slide-out picker panel that moves between a closed (down) and an open (up) anchor; one
 * flavour picks a body system and the other a body zoom region. Every enabled instance sits in a
 * shared static list, so opening another, clicking outside or choosing an item can close the rest,
 * and the first click-open hides the hint finger on all of them. Item buttons call the Choose
 * methods, which start SetSelection to highlight the item, close the panel and pass the choice to
 * MainController. Each LateUpdate, CheckActive reads MainController's current system or zoom back
 * into the highlight, and the zoom panel dims while one of the five systems tested in mInFreeze is
 * current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnatomyUIDropdown : MonoBehaviour {
	public UILabel currentSelectionLabel;
	/// <summary>
	/// Indexed by the same selection number as selectionSprites and selectionLabels;
	/// SetSelectionImmediate indexes all three, so each needs an element for every index this
	/// dropdown can select (0–9 for the system dropdown, 0–4 for the zoom one).
	/// </summary>
	public GameObject[] currentSelectionIcons;

	public UISprite[] selectionSprites;
	public GameObject[] selectionLabels;

	/// <summary>
	/// Tween targets: upPosition when opening, downPosition when closing; OnEnable snaps straight
	/// to downPosition.
	/// </summary>
	public Transform upPosition;
	public Transform downPosition;

	/// <summary>
	/// True while closed; TweenPanel flips it only after its 0.5 second wait, so it lags the
	/// visible motion.
	/// </summary>
	public bool isDown = true;

	public bool isSystemDropdown = false; //helps with color in the Dropdown stuff

	/// <summary>
	/// Starts at -1, which CheckActive never produces, so the first check that reaches
	/// MainController always applies a highlight.
	/// </summary>
	private int lastSelection = -1;

	/// <summary>
	/// Filled in OnEnable, trimmed in OnDisable, and walked to close every open panel.
	/// </summary>
	static List<AnatomyUIDropdown> activeDropdowns;

	public UISprite myBackground;
	public Color32 backgroundColor;

	public GameObject dropdownDisabler;

	/// <summary>
	/// Static, so once any dropdown is opened by click, hint fingers stay hidden on every instance,
	/// including ones enabled later.
	/// </summary>
	static bool showFingers = true;
	public GameObject mFinger;


	public int currentSelection;

	/// <summary>
	/// Resets to the closed state: stops running coroutines and tweens, snaps to downPosition,
	/// points the arrow down, then reapplies currentSelection and syncs with MainController.
	/// </summary>
	void OnEnable(){
		if(activeDropdowns == null){
			activeDropdowns = new List<AnatomyUIDropdown>();
		}

		activeDropdowns.Add(this);

		if(!showFingers)
			mFinger.SetActive(false);

		StopAllCoroutines();
		iTween.Stop(gameObject);

		transform.localPosition = downPosition.localPosition;

		isDown = true;
		arrowIndicator.transform.localRotation = Quaternion.Euler(0f,0f,90f); //pointing down
		isTweening = false;
		SetSelectionImmediate(currentSelection);
		CheckActive();
	}

	void OnDisable(){
		activeDropdowns.Remove(this);
	}

	/// <summary>
	/// Ignored during a refresh or object swap; in AR mode with the chart closed it only plays a
	/// sound. The zoom dropdown also ignores clicks while one of the five systems listed here is
	/// current, the same set LateUpdate dims.
	/// </summary>
	void OnClick(){
		//this click might be disabled by a refresh in process
		if(SystemMetaData.i.isTweening || MainController.i.swappingObjects)
			return;

		if(MainController.i.chartIsClosed 
			&& MainController.i.cMode == MainController.AppMode.ExploreAR){
			
			GetComponent<AudioSource>().Play();
			return;
		}

		if(!isSystemDropdown
			&& (MainController.i.cSystem == MainController.SystemChoice.Digestive
			|| MainController.i.cSystem == MainController.SystemChoice.Integumentary
			|| MainController.i.cSystem == MainController.SystemChoice.URE
			|| MainController.i.cSystem == MainController.SystemChoice.Respiratory
			|| MainController.i.cSystem == MainController.SystemChoice.Everything))
			return;

		// A click during a tween is dropped, since TweenPanel picks its direction from isDown,
		// which only flips when a tween ends.
		if(!isTweening){
			if(showFingers){
				showFingers = false;
				foreach (var item in activeDropdowns){
					item.mFinger.SetActive(false);
				}
			}

			StartCoroutine(TweenPanel());
		}
	}

	/// <summary>
	/// While open, a mouse press on another dropdown's collider toggles this one, a press on a
	/// collider without UIButtonMessage or SendMessageWithInt closes every open panel, and a press
	/// that hits nothing closes them too; presses on colliders carrying either component leave the
	/// panels alone.
	/// </summary>
	void Update(){
		if(!isDown){
			if(Input.GetMouseButtonDown(0)){
				RaycastHit hit;

				if(Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out hit)){
					//clicked on something...
					//is it another togglePanel button?
					if(hit.collider.GetComponent<AnatomyUIDropdown>()){
						if(hit.collider.GetComponent<AnatomyUIDropdown>() != this){
							StartCoroutine(TweenPanel());
						}
					}
					else{
						//just IS NOT one of the below:
						if(!hit.collider.GetComponent<UIButtonMessage>() && !hit.collider.GetComponent<SendMessageWithInt>()){
							CloseAllPopups();
						}
					}
				}
				else{
					//definitely outside of the panel...
					CloseAllPopups();
				}
			}
		}
	}

	void LateUpdate(){
		//custom logic for toggling the dd disabler..
		bool mInFreeze = (MainController.i.cSystem == MainController.SystemChoice.Digestive
			|| MainController.i.cSystem == MainController.SystemChoice.Integumentary
			|| MainController.i.cSystem == MainController.SystemChoice.URE
			|| MainController.i.cSystem == MainController.SystemChoice.Respiratory
			|| MainController.i.cSystem == MainController.SystemChoice.Everything);

		// The disabler is hidden only in Viewer mode with a freeze system current and shown
		// otherwise; the activeSelf checks call SetActive only when the state changes.
		if(dropdownDisabler != null){
			if(MainController.i.cMode == MainController.AppMode.Viewer && mInFreeze){
				if(dropdownDisabler.activeSelf)
					dropdownDisabler.SetActive(false);
			}
			else{
				if(!dropdownDisabler.activeSelf)
					dropdownDisabler.SetActive(true);
			}
		}

		//custom logic for color, brighten up the headers
		if(!isSystemDropdown && myBackground){
			if(isBackgroundDark){
				if(!mInFreeze){
					isBackgroundDark = false;
					myBackground.color = Color.white;

					if(showFingers)
						mFinger.SetActive(true);
				}
			}
			else{
				if(mInFreeze){
					isBackgroundDark = true;
					myBackground.color = backgroundColor;

					if(mFinger)
						mFinger.SetActive(false);
				}
			}	
		}

		// Runs every frame, so system or zoom changes made elsewhere still reach the highlight.
		CheckActive();
	}

	/// <summary>
	/// Each panel closes through its own coroutine runner; panels already closed or inactive are
	/// skipped.
	/// </summary>
	void CloseAllPopups(){
		foreach (var item in activeDropdowns){
			if(!item.isDown && item.gameObject.activeSelf)
				item.StartCoroutine(item.TweenPanel());
		}
	}

	/// <summary>
	/// Zoom items 0–4 are body, head, torso, arm and leg, the order CheckActive maps back. Each
	/// handler is ignored during a tween or while the loading prompt is up.
	/// </summary>
	void ChooseBody(){
		if(!isTweening && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(0));
			MainController.i.SetBodyZoom(MainController.BodyZoom.Body);
		}
	}

	void ChooseHead(){
		if(!isTweening && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(1));
			MainController.i.SetBodyZoom(MainController.BodyZoom.Head);
		}
	}
	
	void ChooseTorso(){
		if(!isTweening && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(2));
			MainController.i.SetBodyZoom(MainController.BodyZoom.Torso);
		}
	}

	void ChooseArm(){
		if(!isTweening && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(3));
			MainController.i.SetBodyZoom(MainController.BodyZoom.Arm);
		}
	}

	void ChooseLeg(){
		if(!isTweening && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(4));
			MainController.i.SetBodyZoom(MainController.BodyZoom.Leg);
		}
	}

	/// <summary>
	/// The index-to-system mapping mirrors CheckActive's, e.g. 5 sets CardioVascular here and
	/// CardioVascular reads back as 5 there, so the highlight stays on the picked item.
	/// </summary>
	void ChooseSystem(int _index){
		if(!isTweening && !MainController.i.swappingObjects && !MainController.i.loadingPrompt.activeSelf){
			StartCoroutine(SetSelection(_index));

			if(_index == 0)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Nervous);

			if(_index == 1)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Lymphatic);

			if(_index == 2)
				MainController.i.SetSystemChoice(MainController.SystemChoice.URE);

			if(_index == 3)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Integumentary);

			if(_index == 4)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Muscular);

			if(_index == 5)
				MainController.i.SetSystemChoice(MainController.SystemChoice.CardioVascular);

			if(_index == 6)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Skeletal);

			if(_index == 7)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Respiratory);

			if(_index == 8)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Digestive);

			if(_index == 9)
				MainController.i.SetSystemChoice(MainController.SystemChoice.Everything);
		}
	}

	/// <summary>
	/// LateUpdate sets the disabler again every frame, so the value set here lasts only until then.
	/// </summary>
	public void ToggleDropdown(bool _toggle){
		if(isSystemDropdown)
			return;

		if(dropdownDisabler){
			dropdownDisabler.SetActive(_toggle);
		}
	}

    //this panel OPENS or CLOSES itself
	IEnumerator TweenPanel (){
		// Direction comes from isDown at the start: closed moves to upPosition with the arrow up,
		// open moves to downPosition with the arrow down. The 0.5 second wait matches the tween
		// time, so changing one without the other puts isDown out of step with the motion.
		isTweening = true;

		Vector3 _endPos = upPosition.localPosition;

		if(!isDown){
			_endPos = downPosition.localPosition;

			// For the system dropdown, closing turns MainController's background objects on and
			// opening turns them off.
			if(isSystemDropdown){
				foreach (var item in MainController.i.backgroundToggle){
					item.SetActive(true);
				}
			}

			arrowIndicator.transform.localRotation = Quaternion.Euler(0f,0f,90f); //pointing down
		}
		else{
			if(isSystemDropdown){
				//turn off the screen overlay
				foreach (var item in MainController.i.backgroundToggle){
					item.SetActive(false);
				}
			}

			arrowIndicator.transform.localRotation = Quaternion.Euler(0f,0f,-90f); //pointing up
		}

		// Stops any earlier tween on this object before starting the new one.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", _endPos,
			"time", 0.5f,
			"isLocal", true));

		yield return new WaitForSeconds(0.5f);

		isDown = !isDown;

		isTweening = false;
	}

	/// <summary>
	/// isTweening stays true until this panel's toggle finishes, which blocks further choices
	/// meanwhile.
	/// </summary>
	IEnumerator SetSelection(int _index){
		isTweening = true;

		SetSelectionImmediate(_index);

		//close any others if they're active...
		foreach (var item in activeDropdowns){
			// When this panel is open it is in the list too, so two close toggles run on it and
			// each flips isDown; the assignment after the wait leaves it closed.
			if(!item.isDown && item.gameObject.activeSelf)
				StartCoroutine(item.TweenPanel());
		}

		yield return StartCoroutine(TweenPanel());

		isDown = true;
		arrowIndicator.transform.localRotation = Quaternion.Euler(0f,0f,90f); //pointing down

		currentSelection = _index;
	}

	public GameObject arrowIndicator;

	bool isBackgroundDark = false;
	bool isTweening = false;

	/// <summary>
	/// Maps MainController's system (system dropdown) or zoom (zoom dropdown) to an index; Nervous,
	/// Body and any unlisted value give 0. It redraws only when the index differs from
	/// lastSelection.
	/// </summary>
	void CheckActive(){
		if(MainController.i == null)
			return;

		int newSelection = 0;

		if(isSystemDropdown){
			if(MainController.i.cSystem == MainController.SystemChoice.Lymphatic)
				newSelection = 1;

			if(MainController.i.cSystem == MainController.SystemChoice.URE)
				newSelection = 2;

			if(MainController.i.cSystem == MainController.SystemChoice.Integumentary)
				newSelection = 3;

			if(MainController.i.cSystem == MainController.SystemChoice.Muscular)
				newSelection = 4;

			if(MainController.i.cSystem == MainController.SystemChoice.CardioVascular)
				newSelection = 5;

			if(MainController.i.cSystem == MainController.SystemChoice.Skeletal)
				newSelection = 6;

			if(MainController.i.cSystem == MainController.SystemChoice.Respiratory)
				newSelection = 7;

			if(MainController.i.cSystem == MainController.SystemChoice.Digestive)
				newSelection = 8;

			if(MainController.i.cSystem == MainController.SystemChoice.Everything)
				newSelection = 9;
		}
		else{
			if(MainController.i.cBodyZoom == MainController.BodyZoom.Head)
				newSelection = 1;

			if(MainController.i.cBodyZoom == MainController.BodyZoom.Torso)
				newSelection = 2;

			if(MainController.i.cBodyZoom == MainController.BodyZoom.Arm)
				newSelection = 3;

			if(MainController.i.cBodyZoom == MainController.BodyZoom.Leg)
				newSelection = 4;
		}

		if(newSelection != lastSelection){
			lastSelection = newSelection;
			SetSelectionImmediate(newSelection);
		}
	}

	/// <summary>
	/// Turns every icon and label off and every sprite white, then lights only the entry at _index
	/// with a green sprite; e.g. index 2 leaves element 2 of each array on.
	/// </summary>
	void SetSelectionImmediate(int _index){
		foreach (var item in currentSelectionIcons){
			item.SetActive(false);
		}

		currentSelectionIcons[_index].SetActive(true);

		foreach (var item in selectionSprites){
			item.color = Color.white;
		}

		selectionSprites[_index].color = Color.green;

		foreach (var item in selectionLabels){
			item.SetActive(false);
		}

		selectionLabels[_index].SetActive(true);

		currentSelection = _index;
	}

	/// <summary>
	/// Closes every open panel, the same as CloseAllPopups.
	/// </summary>
	void CloseDropdowns(){
		CloseAllPopups();
	}
}
