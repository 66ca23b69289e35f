using UnityEngine;
using System.Collections;

// The placemat HUD's body-part choices: shown for systems that have zoomable parts.
public class AnatomyUIPlacemat : MonoBehaviour
{
	public GameObject[] bodyPartChoices;

	public void TurnOn()
	{
		SetChoices(true);
	}

	public void TurnOff()
	{
		SetChoices(false);
	}

	void SetChoices(bool show)
	{
		foreach (GameObject choice in bodyPartChoices)
			choice.SetActive(show);
	}
}
