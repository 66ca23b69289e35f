/*
 * Loads, places and zooms the 3D body-system model and switches its labels. OpenChart slides the
 * already loaded model into view, while ZoomToBody stores a zoom index and runs ZoomToPart on
 * MainController. ZoomToPart reparents this object by app mode and reloads the system prefab from
 * Resources when the system or sex changed. It then tweens objectPositioner to the stored zoom
 * transform and shows the matching zoom child. Both coroutines hold isTweening while they run, and
 * ZoomToBody refuses requests until it clears. Each path ends with LabelsOn and SetLabels, which
 * pick labels from MainController's current system, sex and zoomIndex.
 */
using UnityEngine;
using System.Collections;

public class SystemMetaData : MonoBehaviour {
	/// <summary>
	/// Singleton assigned in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public static SystemMetaData i;

	/// <summary>
	/// Static, so it is shared by every instance; while true, SpawnTutorialFinger only removes the
	/// existing finger and spawns none.
	/// </summary>
	public static bool tutorialFingerUsed = false;

	public GameObject tutorialFinger;
	/// <summary>
	/// The finger currently spawned by this component, destroyed before each new spawn so at most
	/// one exists from here.
	/// </summary>
	private GameObject cTutFinger;



	void Awake(){
		i = this;
	}
	
	/// <summary>
	/// ZoomToPart compares each request against these to choose between doing nothing, re-zooming,
	/// or reloading the model.
	/// </summary>
	MainController.SystemChoice lastSystem = MainController.SystemChoice.Skeletal;
	/// <summary>
	/// Holds the enum's default value until OpenChartEnum sets it to Body.
	/// </summary>
	MainController.BodyZoom lastZoom;

	/// <summary>
	/// Used directly as the index into the ZoomPositions tables and objectZooms; SetLabels uses
	/// zoomIndex-1 on the label arrays.
	/// </summary>
	int zoomIndex = 0; // 0 = whole, 1 = head, 2 = body, 3 = arms, 4 = legs

	public GameObject objectPositioner; //this object is a child of the rest of this system. All objects (including the knobby ball need to be children of this object)

	/// <summary>
	/// Only local position and scale are read from these, copied onto objectPositioner; the AR
	/// table serves ExploreAR, the male or female VR table every other mode.
	/// </summary>
	public Transform[] ZoomPositionsAR; //0 = whole, 1 = head, 2 = body, 3 = arms, 4 = legs
	public Transform[] ZoomPositionsVR_Male;
	public Transform[] ZoomPositionsVR_Female;

	/// <summary>
	/// Refilled at runtime from the loaded model's direct children named 00_Whole to 04_Leg;
	/// entries are not cleared between loads, so a missing child leaves the previous entry in
	/// place.
	/// </summary>
	public GameObject[] objectZooms;//0 = whole, 1 = head, 2 = body, 3 = arms, 4 = legs

	public GameObject labelHolder;
	/// <summary>
	/// Static toggle state; LabelsOn can force it back to false.
	/// </summary>
	public static bool labelsOn = true;

	public GameObject currentObject;

	public PlacematController pc;

	/// <summary>
	/// True while OpenChartEnum or ZoomToPart runs; ZoomToBody ignores calls while it is set.
	/// </summary>
	public bool isTweening;
	/// <summary>
	/// Limits ToggleLabels to one flip per frame; LateUpdate clears it.
	/// </summary>
	bool labelsUpdating = false;



	/// <summary>
	/// StopAllCoroutines only stops coroutines started on this component, such as OpenChartEnum;
	/// ZoomToPart runs on MainController and keeps going.
	/// </summary>
	public void ForceBody(){
		Debug.LogWarning("FORCED");
		StopAllCoroutines();
		iTween.Stop(objectPositioner);
	}

	/// <summary>
	/// A second call in the same frame returns early, because labelsUpdating is only reset in
	/// LateUpdate.
	/// </summary>
	public void ToggleLabels(){
		if(labelsUpdating){
			return;
		}
		labelsUpdating = true;
		labelsOn = !labelsOn;
		if(labelsOn){
			LabelsOn();
		}else{
			LabelsOff();
		}

	}

	public void LabelsOff(){
		labelsOn = false;
		labelHolder.SetActive(false);
	}

	/// <summary>
	/// Labels show only when full mode is unlocked or PlayerPrefs marks the device authorized;
	/// otherwise they are hidden and labelsOn is forced false. Showing them also spawns the
	/// tutorial finger under labelHolder.
	/// </summary>
	public void LabelsOn(){
		if(IAPHandler.isFullModeUnlocked || PlayerPrefs.GetInt("isAuthorizedDevice") == 1){
			//This gets ignored
		}else{
			LabelsOff();
			labelsOn = false;
			return;
		}
		labelsOn = true;
		labelHolder.SetActive(true);
		SpawnTutorialFinger(labelHolder);
	}

	/// <summary>
	/// Recomputed every LateUpdate from activeSelf, so a label counts as active even when a parent
	/// is inactive.
	/// </summary>
	public static bool isAnyLabelActive;

	void LateUpdate(){
		isAnyLabelActive = false;
		foreach(GameObject current in allLabels){
			if(current.activeSelf){
				isAnyLabelActive = true;
			}
		}

		labelsUpdating = false;
	}

	public GameObject[] allLabels;

	public GameObject[] maleNervousLabels;
	public GameObject[] femaleNervousLabels;

	public GameObject[] maleLymphLabels;
	public GameObject[] femaleLymphLabels;

	public GameObject respiratoryLabels;

	public GameObject maleURELabels;
	public GameObject femaleURELabels;

	public GameObject[] maleMuscleLabels;
	public GameObject[] femaleMuscleLabels;

	public GameObject[] maleCardioLabels;
	public GameObject[] femaleCardioLabels;

	public GameObject integumetaryLabels;

	public GameObject[] maleSkeletalLabels;
	public GameObject[] femaleSkeletalLabels;

	public GameObject digestiveLabels;

	/// <summary>
	/// Replaces any existing finger. The new one is parented with identity rotation and unit scale
	/// and handed _parent's transform as its label list.
	/// </summary>
	public void SpawnTutorialFinger(GameObject _parent){
		if(cTutFinger){
			Destroy(cTutFinger);
		}
		if(tutorialFingerUsed){
			return;
		}
		cTutFinger = Instantiate(tutorialFinger) as GameObject;
		cTutFinger.transform.parent = _parent.transform;
		cTutFinger.transform.localRotation = Quaternion.identity;
		cTutFinger.transform.localScale = Vector3.one;
		cTutFinger.GetComponent<LabelTutorialFinger>().SetLabelList(_parent.transform);
	}

	public void OpenChart(){
		// Started on this component, so ForceBody's StopAllCoroutines can halt it.
		StartCoroutine("OpenChartEnum");
	}

	/// <summary>
	/// Slides the already instantiated currentObject from interactableStartPos to
	/// interactableEndPos over 0.5 s, then resets to whole-body zoom using the AR table whatever
	/// the mode. currentObject must be set, because the parenting step uses it without a null
	/// check.
	/// </summary>
	IEnumerator OpenChartEnum(){

		isTweening = true;
		if(currentObject != null){
			currentObject.SetActive(true);
		}
		// Reparents this object under the pivot for the current mode and resets that pivot;
		// digital mode also tilts the model -90 degrees about X.
		switch(MainController.i.cMode){
			case(MainController.AppMode.ExploreAR):
			// Menu is handled like AR. The same mapping appears in
			// ZoomToPart.
			case(MainController.AppMode.Menu):
				transform.parent = MainController.i.augmentedObjectPivot;
				MainController.i.augmentedObjectPivot.localRotation = Quaternion.identity;
				MainController.i.augmentedObjectPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.identity;
				break;
			case(MainController.AppMode.ExploreDigital):
				transform.parent = MainController.i.digitalObjectPivot;
				MainController.i.digitalObjectPivot.localRotation = Quaternion.identity;
				MainController.i.digitalObjectPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
				break;
			default:
				// Every other mode, e.g. Viewer, goes under the viewer scaler and recentres the
				// panner.
				transform.parent = MainController.i.viewerScaler;
				MainController.i.viewerPanner.localPosition = Vector3.zero;
				MainController.i.viewerPivot.localRotation = Quaternion.identity;
				MainController.i.viewerPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.identity;
				break;
		}

		transform.localPosition = MainController.i.interactableStartPos.localPosition;
		transform.localScale = Vector3.one;

		// Hidden during the slide; LabelsOn after the tween shows them again.
		LabelsOff();

		currentObject.transform.parent = objectPositioner.transform;
		currentObject.transform.localPosition = Vector3.zero;
		currentObject.transform.localRotation = Quaternion.identity;
		currentObject.transform.localScale = Vector3.one;

		gameObject.transform.localPosition = MainController.i.interactableStartPos.localPosition;
		iTween.MoveTo(gameObject, iTween.Hash("position", MainController.i.interactableEndPos.localPosition, "time", 0.5f, "isLocal", true));

		// Matches the 0.5 s tween time, so the code below runs once the slide has finished.
		yield return new WaitForSeconds(.5f);

		// Only direct children are checked, and names must match exactly.
		foreach(Transform current in currentObject.transform){
			if(current.gameObject.name == "00_Whole"){
				objectZooms[0] = current.gameObject;
			}
			if(current.gameObject.name == "01_Head"){
				objectZooms[1] = current.gameObject;
			}
			if(current.gameObject.name == "02_Torso"){
				objectZooms[2] = current.gameObject;
			}
			if(current.gameObject.name == "03_Arm"){
				objectZooms[3] = current.gameObject;
			}
			if(current.gameObject.name == "04_Leg"){
				objectZooms[4] = current.gameObject;
			}
		}

		if(objectZooms[0] != null){
			objectZooms[0].SetActive(true);
		}
		objectPositioner.transform.localPosition = ZoomPositionsAR[0].localPosition;
		objectPositioner.transform.localScale = ZoomPositionsAR[0].localScale;

		zoomIndex = 0;
		lastZoom = MainController.BodyZoom.Body;
		LabelsOn();
		SetLabels();
		MainController.i.SetGreenButton();
		MainController.i.MaleFemaleButtonColor(); //Returns the gender button to the correct color based on the system

		isTweening = false;
	}

	public void CloseChart(){
		if(currentObject != null){
			currentObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while a transition runs. A zoom value outside the five listed cases leaves zoomIndex
	/// unchanged.
	/// </summary>
	public void ZoomToBody(MainController.BodyZoom _zoom, MainController.SystemChoice _system){
		if(isTweening){
			return;
		}
		StopAllCoroutines();
		iTween.Stop(objectPositioner);
		switch(_zoom){
			case(MainController.BodyZoom.Body):
				zoomIndex = 0;
			break;

			case(MainController.BodyZoom.Head):
				zoomIndex = 1;
			break;

			case(MainController.BodyZoom.Torso):
				zoomIndex = 2;
			break;

			case(MainController.BodyZoom.Arm):
				zoomIndex = 3;
			break;

			case(MainController.BodyZoom.Leg):
				zoomIndex = 4;
			break;
		}
		// Runs on MainController, so it is not halted by this component's StopAllCoroutines or by
		// this object being disabled.
		MainController.i.StartCoroutine(ZoomToPart(_zoom, _system));
	} //END ZoomToBody

	/// <summary>
	/// Takes one of three paths: nothing changed, so labels are refreshed; only the zoom changed,
	/// so the positioner is tweened; or the system or sex changed, so the model slides out, is
	/// destroyed and reloaded, slides in, and is then zoomed.
	/// </summary>
	IEnumerator ZoomToPart(MainController.BodyZoom _zoom, MainController.SystemChoice _system){
		isTweening = true;
		bool zoomObject = false;
		bool newSystem = false;
		bool immediateSwitch = false;


		switch(MainController.i.cMode){
			case(MainController.AppMode.ExploreAR):
			case(MainController.AppMode.Menu):
				transform.parent = MainController.i.augmentedObjectPivot;
				MainController.i.augmentedObjectPivot.localRotation = Quaternion.identity;
				MainController.i.augmentedObjectPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.identity;
				break;
			case(MainController.AppMode.ExploreDigital):
				transform.parent = MainController.i.digitalObjectPivot;
				MainController.i.digitalObjectPivot.localRotation = Quaternion.identity;
				MainController.i.digitalObjectPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
				break;
			default:
				transform.parent = MainController.i.viewerScaler;
				MainController.i.viewerPanner.localPosition = Vector3.zero;
				MainController.i.viewerPivot.localRotation = Quaternion.identity;
				MainController.i.viewerPivot.localScale = Vector3.one;
				transform.localRotation = Quaternion.identity;
				break;
		}

		// Only ExploreAR keeps the slide offset, using the start position while the chart is
		// closed and the end position otherwise; every other mode sits at the pivot origin.
		if(MainController.i.cMode != MainController.AppMode.ExploreAR){
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		}else{
			if(MainController.i.chartIsClosed){
				transform.localPosition = MainController.i.interactableStartPos.localPosition;
				transform.localScale = Vector3.one;
			}else{
				transform.localPosition = MainController.i.interactableEndPos.localPosition;
				transform.localScale = Vector3.one;
			}
		}

		if(currentObject != null){
			currentObject.SetActive(true);
		}

		// E.g. Skeletal at Body to Skeletal at Head sets only zoomObject; Skeletal to Muscular
		// with the same sex sets newSystem.
		if(lastZoom != _zoom){
			zoomObject = true;
		}
		if(lastSystem != _system || MainController.i.maleSelected != MainController.i.lastSelectedMale){
			newSystem = true;
		}

		// Recorded before any yield, so a request arriving mid-transition is compared against this
		// new target.
		lastSystem = _system;
		lastZoom = _zoom;


		if(!zoomObject && !newSystem){
			//no spinning or loading
			isTweening = false;
			LabelsOn();
			SetLabels();
			yield break;
		}

		LabelsOff();

		// Respiratory uses VR pan 0.45 and zoom 0.4; every other system resets to pan 0.5 and zoom
		// 0.
		if(_system == MainController.SystemChoice.Respiratory){
			MainController.i.SetVRPan(.45f);
			MainController.i.SetVRZoom(.4f);
		}else{
			MainController.i.SetVRPan(.5f);
			MainController.i.SetVRZoom(0);
		}

		if(newSystem){
			
			// The slide-out and slide-in are skipped in the menu, digital and viewer modes, and
			// whenever the current zoom is not the whole body.
			immediateSwitch = 
			MainController.i.cMode == MainController.AppMode.Menu 
			|| MainController.i.cBodyZoom != MainController.BodyZoom.Body
			|| MainController.i.cMode == MainController.AppMode.ExploreDigital 
			|| MainController.i.cMode == MainController.AppMode.Viewer;

			// The model slides out to the start position only when the chart is open and the
			// switch is animated.
			if(!MainController.i.chartIsClosed && !immediateSwitch){
				iTween.MoveTo(gameObject, iTween.Hash("position", MainController.i.interactableStartPos.localPosition, "time", 0.5f, "isLocal", true));
				yield return new WaitForSeconds(.5f);
			}

			if(currentObject != null){
				Destroy(currentObject);
			}

			// The prompt stays up through the unload and the async load and is hidden after the
			// new model is instantiated.
			MainController.i.loadingPrompt.SetActive(true);
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
			// _index follows the chart's order (MainController's index table), not SystemChoice's,
			// and picks the prefab name. The node data order differs too, for example Lymphatic
			// is 1 here but nodeDataObjects[4].
			int _index = 0;

			// index order {Nervous, Lymphatic, Respiratory, URE, Muscular, CardioVascular, Integumentary, Skeletal, Digestive, Everything}
			if(_system == MainController.SystemChoice.Lymphatic){
				_index = 1;
			}
			if(_system == MainController.SystemChoice.Respiratory){
				_index = 2;
			}
			if(_system == MainController.SystemChoice.URE){
				_index = 3;
			}
			if(_system == MainController.SystemChoice.Muscular){
				_index = 4;
			}
			if(_system == MainController.SystemChoice.CardioVascular){
				_index = 5;
			}
			if(_system == MainController.SystemChoice.Integumentary){
				_index = 6;
			}
			if(_system == MainController.SystemChoice.Skeletal){
				_index = 7;
			}
			if(_system == MainController.SystemChoice.Digestive){
				_index = 8;
			}
			if(_system == MainController.SystemChoice.Everything){
				_index = 9;
			}


			if(_index == 0){
				// nervous
				pc.SpawnSystem(pc.nodeDataObjects[0], false);
			}
			if(_index == 1){
				// lymphatic
				pc.SpawnSystem(pc.nodeDataObjects[4], false);
			}
			if(_index == 2){
				// respiratory
				pc.SpawnSystem(pc.nodeDataObjects[2], false);
			}
			if(_index == 3){
				// ure
				pc.SpawnSystem(pc.nodeDataObjects[7], false);
			}
			if(_index == 4){
				// muscular
				pc.SpawnSystem(pc.nodeDataObjects[5], false);
			}
			if(_index == 5){
				// cardiovascular
				pc.SpawnSystem(pc.nodeDataObjects[3], false);
			}
			if(_index == 6){
				// integumentary
				pc.SpawnSystem(pc.nodeDataObjects[6], false);
			}
			if(_index == 7){
				// skeletal
				pc.SpawnSystem(pc.nodeDataObjects[8], false);
			}
			if(_index == 8){
				// digestive
				pc.SpawnSystem(pc.nodeDataObjects[1], false);
			}
			if(_index == 9){
				// everything
				pc.SpawnSystem(pc.nodeDataObjects[9], false);
			}


			// E.g. male Skeletal gives _index 7, so the path is Systems/ joined with
			// malePrefabs[7].
			string bundlePath = "Systems/";
			if(MainController.i.maleSelected){
				bundlePath = System.IO.Path.Combine(bundlePath, MainController.i.malePrefabs[_index]);
			}else{
				bundlePath = System.IO.Path.Combine(bundlePath, MainController.i.femalePrefabs[_index]);
			}

			ResourceRequest request = Resources.LoadAsync(bundlePath);
			Debug.Log("loading\n>" + bundlePath);

			// Polls once per frame until the async load finishes.
			while (!request.isDone) {
				yield return null;
			}

			currentObject = Instantiate(request.asset) as GameObject;
			string viewerOrDefault = "Default";
			if(MainController.i.cMode == MainController.AppMode.Viewer){
				viewerOrDefault = "ViewerObject";
			}
			// Viewer mode puts the whole model on the ViewerObject layer; every other mode uses
			// Default.
			currentObject.SetLayerRecursively(LayerMask.NameToLayer(viewerOrDefault));

			MainController.i.loadingPrompt.SetActive(false);
			// Recorded so the next request sees the sex as unchanged.
			MainController.i.lastSelectedMale = MainController.i.maleSelected;
			currentObject.transform.parent = objectPositioner.transform;
			currentObject.transform.localPosition = Vector3.zero;
			currentObject.transform.localRotation = Quaternion.identity;
			currentObject.transform.localScale = Vector3.one;

			foreach(Transform current in currentObject.transform){
				if(current.gameObject.name == "00_Whole"){
					objectZooms[0] = current.gameObject;
				}
				if(current.gameObject.name == "01_Head"){
					objectZooms[1] = current.gameObject;
				}
				if(current.gameObject.name == "02_Torso"){
					objectZooms[2] = current.gameObject;
				}
				if(current.gameObject.name == "03_Arm"){
					objectZooms[3] = current.gameObject;
				}
				if(current.gameObject.name == "04_Leg"){
					objectZooms[4] = current.gameObject;
				}
			}

			// Starts with only the whole-body child visible; a model without a 00_Whole child
			// skips this.
			if(objectZooms[0] != null){
				foreach(GameObject go in objectZooms){
					go.SetActive(false);
				}
				objectZooms[0].SetActive(true);
			}

			if(!immediateSwitch && !MainController.i.chartIsClosed){
				iTween.MoveTo(gameObject, iTween.Hash("position", MainController.i.interactableEndPos.localPosition, "time", 0.5f, "isLocal", true));
				yield return new WaitForSeconds(.5f);
			}

			// With no whole-body child, objectPositioner snaps straight to slot 0 of the current
			// mode's table instead of tweening.
			if(objectZooms[0] == null){//stop everything
				LabelsOn();
				SetLabels();
				if(MainController.i.cMode == MainController.AppMode.ExploreAR){
					objectPositioner.transform.localPosition = ZoomPositionsAR[0].localPosition;
					objectPositioner.transform.localScale = ZoomPositionsAR[0].localScale;
				}else if(MainController.i.maleSelected){
					objectPositioner.transform.localPosition = ZoomPositionsVR_Male[0].localPosition;
					objectPositioner.transform.localScale = ZoomPositionsVR_Male[0].localScale;
				}else{
					objectPositioner.transform.localPosition = ZoomPositionsVR_Female[0].localPosition;
					objectPositioner.transform.localScale = ZoomPositionsVR_Female[0].localScale;
				}
			}else{
				//system has loaded, now zoom into the selected part
				zoomObject = true;
			}
		}

		// Tweens position and scale only when the position differs from the target slot, so two
		// slots with the same position but different scale are not tweened.
		if(zoomObject){
			bool needsZoom = false;
			if(MainController.i.cMode == MainController.AppMode.ExploreAR){
				if(objectPositioner.transform.localPosition != ZoomPositionsAR[zoomIndex].localPosition){
					needsZoom = true;
					iTween.MoveTo(objectPositioner, iTween.Hash("position", ZoomPositionsAR[zoomIndex].localPosition, "time", 0.5f, "isLocal", true));
					iTween.ScaleTo(objectPositioner, iTween.Hash("scale", ZoomPositionsAR[zoomIndex].localScale, "time", 0.5f, "isLocal", true));
				}
			}else if(MainController.i.maleSelected){
				if(objectPositioner.transform.localPosition != ZoomPositionsVR_Male[zoomIndex].localPosition){
					needsZoom = true;
					iTween.MoveTo(objectPositioner, iTween.Hash("position", ZoomPositionsVR_Male[zoomIndex].localPosition, "time", 0.5f, "isLocal", true));
					iTween.ScaleTo(objectPositioner, iTween.Hash("scale", ZoomPositionsVR_Male[zoomIndex].localScale, "time", 0.5f, "isLocal", true));
				}
			}else{
				if(objectPositioner.transform.localPosition != ZoomPositionsVR_Female[zoomIndex].localPosition){
					needsZoom = true;
					iTween.MoveTo(objectPositioner, iTween.Hash("position", ZoomPositionsVR_Female[zoomIndex].localPosition, "time", 0.5f, "isLocal", true));
					iTween.ScaleTo(objectPositioner, iTween.Hash("scale", ZoomPositionsVR_Female[zoomIndex].localScale, "time", 0.5f, "isLocal", true));
				}
			}

			if(needsZoom){
				yield return new WaitForSeconds(.5f);
			}

			// Hides every zoom child and then shows only the one for zoomIndex; e.g. zoomIndex 3
			// leaves just 03_Arm active.
			if(objectZooms[0] != null){
				foreach(GameObject child in objectZooms){
					child.SetActive(false);
				}
			}

			if(objectZooms[zoomIndex] != null){
				objectZooms[zoomIndex].SetActive(true);
			}
		}


		//we are at the position for view
		LabelsOn();
		SetLabels();
		MainController.i.SetGreenButton();
		MainController.i.MaleFemaleButtonColor(); //Returns the gender button to the correct color based on the system

		isTweening = false;
	}

	/// <summary>
	/// Hides every active label in allLabels, then shows one set chosen from MainController's
	/// cSystem. Respiratory, URE, Integumentary and Digestive have a single object shown at every
	/// zoom. The array systems show entry zoomIndex-1, so whole-body zoom 0 shows none and head
	/// zoom 1 shows entry 0. Everything and any other value show nothing.
	/// </summary>
	private void SetLabels(){
		foreach(GameObject current in allLabels){
			if(current.activeSelf){
				current.SetActive(false);
			}
		}

		GameObject[] arrayLabels;
// enum SystemChoice {Nervous, Lymphatic, Respiratory, URE, Muscular, CardioVascular, Integumentary, Skeletal, Digestive, Everything}

		if(MainController.i.cSystem == MainController.SystemChoice.Nervous){
			//set body zoom labels- 0 index is nothing more than for body, 1 is head, etc
			if(MainController.i.maleSelected){
				arrayLabels = maleNervousLabels;
			}else{
				arrayLabels = femaleNervousLabels;
			}
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Lymphatic){
			if(MainController.i.maleSelected){
				arrayLabels = maleLymphLabels;
			}else{
				arrayLabels = femaleLymphLabels;
			}
	//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Respiratory){
			respiratoryLabels.SetActive(true);
			return;
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.URE){
			if(MainController.i.maleSelected){
				maleURELabels.SetActive(true);
			}else{
				femaleURELabels.SetActive(true);
			}
			return;
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Muscular){
			if(MainController.i.maleSelected){
				arrayLabels = maleMuscleLabels;
			}else{
				arrayLabels = femaleMuscleLabels;
			}
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.CardioVascular){
			if(MainController.i.maleSelected){
				arrayLabels = maleCardioLabels;
			}else{
				arrayLabels = femaleCardioLabels;
			}
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Integumentary){
			integumetaryLabels.SetActive(true);
			return;
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Skeletal){
			if(MainController.i.maleSelected){
				arrayLabels = maleSkeletalLabels;
			}else{
				arrayLabels = femaleSkeletalLabels;
			}
		//------------
		}else if(MainController.i.cSystem == MainController.SystemChoice.Digestive){
			digestiveLabels.SetActive(true);
			return;
		}else{
			return;
		}
		//------------


		if(zoomIndex == 0){
			return;
		}else{
			if(arrayLabels[zoomIndex-1] != null){
				arrayLabels[zoomIndex-1].SetActive(true);
			}
		}
	}
}
