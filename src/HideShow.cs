/*
 * On click, deactivates hideThese and then activates showThese, so an object in both lists ends up
 * active.
 */
using UnityEngine;

public class HideShow : MonoBehaviour {

	public GameObject[] hideThese;
	public GameObject[] showThese;

	void OnClick()
	{
		foreach (GameObject j in hideThese)
		{
			if (j)
			{
				j.SetActive (false);
			}
		}

		foreach (GameObject j in showThese)
		{
			if (j)
			{
				j.SetActive (true);
			}
		}
	}
}
