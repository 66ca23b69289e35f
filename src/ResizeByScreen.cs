/*
 * Sizes an object to a fraction of the screen minus padding, in UIRoot units. A UIWidget gets its
 * width and height set, a clipping UIPanel gets its clip range set, and any other object gets
 * localScale x and z set. The component present selects the path, which runs on enable, on every
 * LateUpdate, and on ForceCheck.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResizeByScreen : MonoBehaviour 
{

	public bool portraitOnly;
	
	public bool scaleWidth;
	public float percentWidth = 1f;
	public int widthPadding;
	public bool scaleHeight;
	public float percentHeight = 1f;
	public int heightPadding;
	
	public bool zOne;
	public bool setHeightToWidth;
	public bool yIsZ;
	
	float scaleFactor;
	
	public bool dontRescale;
	
	//stuff
	static UIRoot uiRoot = null;
	UIWidget widget;
	UIPanel panel;
	
	void OnEnable()
	{
		widget = GetComponent<UIWidget>();
		panel = GetComponent<UIPanel>();
		
		// Widgets are reset to unit scale unless dontRescale is set, so their size comes from
		// width and height alone.
		if (widget != null && !dontRescale)
			transform.localScale = Vector3.one;
		
		if (uiRoot == null)
       	{
        	uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        }
		
		if (widget != null && panel == null)
			CheckSizeWidget();
		else if (panel != null)
			CheckSizePanel();
		else
			CheckSize();
	}
	
	void LateUpdate()
	{
		if (widget != null && panel == null)
			CheckSizeWidget();
		else if (panel != null)
			CheckSizePanel();
		else
			CheckSize();
		
		// setHeightToWidth disables scaleHeight after this frame's check. Widgets clear the three
		// scale-only flags because ResizeMeWidget does not read them.
		if (setHeightToWidth)
			scaleHeight = false;
		
		if (widget)
			setHeightToWidth = zOne = yIsZ = false;
		
	}
	
	public void ForceCheck()
	{
		if (widget != null && panel == null)
			CheckSizeWidget();
		else if (panel != null)
			CheckSizePanel();
		else
			CheckSize();
	}	
	
	/// <summary>
	/// Height is compared against z because this path stores height in localScale.z. For example,
	/// with activeHeight 720 on a 1280×720 screen, a factor of 1, percentWidth 0.5 and widthPadding
	/// 40 give x = 600.
	/// </summary>
	void CheckSize()
	{
		float activeHeight = uiRoot.activeHeight;
		float screenHeight = Screen.height;
		
		float ratio = activeHeight * 1.0f/screenHeight;
		
		scaleFactor = ratio;
		
		if (scaleWidth && transform.localScale.x != Screen.width * scaleFactor * percentWidth - widthPadding)
		{
			ResizeMe();
			return;
		}
		else if (scaleHeight && transform.localScale.z != Screen.height * scaleFactor * percentHeight - heightPadding)
		{
			ResizeMe();
			return;
		}
	}

	void ResizeMe()
	{
		// Portrait-only objects on a landscape screen fall back to unit scale.
		if (portraitOnly && Screen.width > Screen.height)
		{
			transform.localScale = Vector3.one;
			return;
		}
		
		Vector3 newScale = transform.localScale;
		
		if (scaleWidth)
			newScale.x = Screen.width * scaleFactor * percentWidth - widthPadding;
		// yIsZ copies the computed height into y before zOne pins z to 1. setHeightToWidth applies
		// the width formula to z instead.
		if (scaleHeight)
		{
			newScale.z = Screen.height * scaleFactor * percentHeight - heightPadding;
			if (yIsZ)
				newScale.y = newScale.z;	
			if (zOne)
				newScale.z = 1;
		}
		else if (setHeightToWidth)
		{
			newScale.z = Screen.width * scaleFactor * percentWidth - widthPadding;
			if (yIsZ)
				newScale.y = newScale.z;	
			if (zOne)
				newScale.z = 1;
		}
		

		transform.localScale = newScale;
	}
	
	/// <summary>
	/// Unlike CheckSize, both checks can run in one frame. The int cast truncates the target: 1280
	/// × 1 × 0.333 gives width 426.
	/// </summary>
	void CheckSizeWidget()
	{
		float activeHeight = uiRoot.activeHeight;
		float screenHeight = Screen.height;
		
		float ratio = activeHeight * 1.0f/screenHeight;
		
		scaleFactor = ratio;
		
		if (scaleWidth && widget.width != Screen.width * scaleFactor * percentWidth - widthPadding)
			ResizeMeWidget();
		if (scaleHeight && widget.height != Screen.height * scaleFactor * percentHeight - heightPadding)
		{
			ResizeMeWidget();
			return;
		}
	}
	
	void ResizeMeWidget()
	{
		if (scaleWidth)
			widget.width = (int)(Screen.width * scaleFactor * percentWidth - widthPadding);
		if (scaleHeight)
			widget.height = (int)(Screen.height * scaleFactor * percentHeight - heightPadding);
	}
	
	/// <summary>
	/// Panels without clipping are left alone. Otherwise the clip range's z and w, its width and
	/// height, are set every call.
	/// </summary>
	void CheckSizePanel()
	{
		float activeHeight = uiRoot.activeHeight;
		float screenHeight = Screen.height;
		
		float ratio = activeHeight * 1.0f/screenHeight;
		
		scaleFactor = ratio;
		
		if (panel.clipping == UIDrawCall.Clipping.None)
			return;

		Vector4 bounds = panel.clipRange;
		
		if (scaleWidth)
			bounds.z = Screen.width * ratio * percentWidth - widthPadding;
		if (scaleHeight)
			bounds.w = Screen.height * ratio * percentHeight - heightPadding;
		
		panel.clipRange = bounds;
	}

}
