/*
 * Plays the named clip on its Animation component each time it is enabled; a click stops the clip
 * and resets the scale to one.
 */
using UnityEngine;

public class PlayAnimationOnEnable : MonoBehaviour 
{
	public string animationName;
	
	void OnEnable()
	{
		gameObject.GetComponent<Animation>().Play(animationName);
	}
	void StopAnimation()
	{
		gameObject.GetComponent<Animation>().Stop();
		transform.localScale = Vector3.one;
	}
	
	void OnClick()
	{
		StopAnimation();
	}
}
