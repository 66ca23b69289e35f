/*
 * Restarts the attached AudioSource from the beginning on each click, even if it is already
 * playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundOnClick : MonoBehaviour
{
	void OnClick()
	{
		gameObject.GetComponent<AudioSource>().Stop();
		gameObject.GetComponent<AudioSource>().Play();
	}
}
