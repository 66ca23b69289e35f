/*
 * Shows one entry of changeContents at a time, moving to the next every changeTime seconds and
 * wrapping to the first.
 */
using UnityEngine;

public class CycleActive : MonoBehaviour {
	public float changeTime;
	public GameObject[] changeContents;
	int contentIndex;
	float timeLeft;

	void OnEnable()
	{
		foreach (GameObject j in changeContents)
		{
			j.SetActive (false);
		}
		contentIndex = 0;
		// Needs at least one entry in changeContents.
		changeContents [0].SetActive (true);
		timeLeft = changeTime;
	}

	// Update is called once per frame
	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0)
		{
			timeLeft = changeTime;

			contentIndex++;
			// With three entries, index 2 advances to 3 and wraps to 0.
			if (contentIndex >= changeContents.Length)
			{
				contentIndex = 0;
			}

			foreach (GameObject j in changeContents)
			{
				j.SetActive (false);
			}

			changeContents [contentIndex].SetActive (true);
		}
	}
}
