/*
 * Pulses a button's scale and, optionally, its colour until clicked, then restores both.
 */
using UnityEngine;

public class PulsingButton : MonoBehaviour {
	Vector3 startScale = Vector3.one;
	
	UIWidget mWidget;
	public bool pulseColor;
	Color startColor;
	public Color pulsingColor = Color.yellow;
	
	public PulsingButton linkedButton;
	
	void OnEnable () {
		startScale = transform.localScale;
		
		mWidget = GetComponentInChildren<UISprite>();
		
		if(mWidget == null)
		{
			mWidget = GetComponentInChildren<UITexture>();
		}
		
		if(mWidget != null)
		{
			startColor = mWidget.color;
		}
	}
	
	void Update () {
		// Scale swings within ±5% with a period of π seconds. Real time keeps it running while
		// timeScale is zero.
		transform.localScale = startScale*(1f+0.05f*Mathf.Cos(2*Time.realtimeSinceStartup));
		
		if(pulseColor && mWidget)
		{
			// The blend factor runs from 0 to 1 in step with the scale pulse.
			mWidget.color = Color.Lerp(startColor, pulsingColor, 0.5f + Mathf.Cos(2*Time.realtimeSinceStartup)/2);
		}
	}
	
	void OnClick()
	{
		this.enabled = false;
		// Clicking stops this button and its linked partner together.
		if(linkedButton)
		{
			linkedButton.enabled = false;
		}
	}
	
	void OnDisable()
	{
		transform.localScale = startScale;	
		if(pulseColor && mWidget)
		{
			mWidget.color = startColor;
		}
	}
}
