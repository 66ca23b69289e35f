/*
 * Shows an anatomy model's parts by gender and body region, and moves a positioner to the chosen
 * region's pivot. Start first merges the part lists of every MetaDataSubObject below it. It then
 * reapplies the static label, gender and zoom settings, so a new model takes the last choices made
 * on any instance.
 */
using UnityEngine;
using System.Collections;

public class Anatomy_SystemMetaData : MonoBehaviour {

	public GameObject labelsToggler;
	public Transform positionerObject;

	public GameObject[] maleObjects;
	public GameObject[] femaleObjects;

	public GameObject[] wholeBodyObjects;
    public GameObject[] headObjects;
	public GameObject[] torsoObjects;
	public GameObject[] armObjects;
	public GameObject[] legObjects;

	public Transform[] pivotPositions;

	public bool hasMaleFemaleParts = true;
	public bool hasPieces = true;

	/// <summary>
	/// Static, so every instance shares these values and they last while the program runs;
	/// SetLabels, SetGender and SetZoom write them.
	/// </summary>
	public static bool labelsToggled = true;
	public static bool maleActive = true;
	public static string zoomLevel = "Whole";

	public RotateObject objectRotation;

    void Start()
    {
		// Merging must come before the Set calls below, or the merged parts would keep their scene
		// activation.
		foreach (MetaDataSubObject j in GetComponentsInChildren<MetaDataSubObject> ())
		{
			j.CombineChildren (this);
		}

		SetLabels (labelsToggled);
		SetGender (maleActive);
		SetZoom (zoomLevel);

		StartCoroutine ("AnimationRotate");
       
    }

	IEnumerator AnimationRotate()
	{
		// Waits one frame, then keeps RotateObject off until the Animation on its object stops
		// playing.
		yield return null;
		objectRotation.enabled = false;
		while (objectRotation.GetComponent<Animation> ().isPlaying)
		{
			yield return null;
		}

		objectRotation.enabled = true;
	}

	public void SetGender(bool _setMale)
	{
		Debug.Log ("Gender Male: " + _setMale);



		// With no gender parts the stored choice is left unchanged, so it carries over to the next
		// model.
		if (!hasMaleFemaleParts)
		{
			return;
		}
		maleActive = _setMale;

		foreach (GameObject n in maleObjects)
		{
			if (n != null)
			{
				n.SetActive (_setMale);
			}
		}

		foreach (GameObject n in femaleObjects)
		{
			if (n != null)
			{
				n.SetActive (!_setMale);
			}
		}
	}

	public void SetLabels(bool _labels)
	{
		Debug.Log ("Labels: " + _labels);
		labelsToggled = _labels;
		labelsToggler.SetActive (_labels);
	}

	public void SetZoomWhole()
	{
		SetZoom ("Whole");
	}

	public void SetZoomHead()
	{
		SetZoom ("Head");
	}

	public void SetZoomTorso()
	{
		SetZoom ("Torso");
	}

	public void SetZoomArm()
	{
		SetZoom ("Arm");
	}

	public void SetZoomLeg()
	{
		SetZoom ("Leg");
	}

	public void SetZoom(string _type)
	{
		Debug.Log ("Zoom: " + _type);

		// Models without pieces force the shared level back to Whole and leave the positioner
		// where it is.
		if (!hasPieces)
		{
			zoomLevel = "Whole";
			return;
		}
		zoomLevel = _type;

		foreach (GameObject n in wholeBodyObjects)
		{
			if (n != null)
			{
				n.SetActive (_type == "Whole");
			}
		}

		foreach (GameObject n in headObjects)
		{
			if (n != null)
			{
				n.SetActive (_type == "Head");
			}
		}

		foreach (GameObject n in torsoObjects)
		{
			if (n != null)
			{
				n.SetActive (_type == "Torso");
			}
		}

		foreach (GameObject n in armObjects)
		{
			if (n != null)
			{
				n.SetActive (_type == "Arm");
			}
		}

		foreach (GameObject n in legObjects)
		{
			if (n != null)
			{
				n.SetActive (_type == "Leg");
			}
		}

		// An unknown type hides every region and falls back to pivot 0; pivotPositions needs at
		// least five entries, since Leg reads index 4.
		int pivotIndex = 0;
		if (_type == "Whole")
		{
			pivotIndex = 0;
		}
		else if (_type == "Head")
		{
			pivotIndex = 1;
		}
		else if (_type == "Torso")
		{
			pivotIndex = 2;
		}
		else if (_type == "Arm")
		{
			pivotIndex = 3;
		}
		else if (_type == "Leg")
		{
			pivotIndex = 4;
		}
		positionerObject.position = pivotPositions [pivotIndex].position;
		positionerObject.localScale = pivotPositions [pivotIndex].localScale;
	}
}
