/*
 * Places a UI object at a fraction of the screen plus an offset, converted to UIRoot units, on
 * enable and every late update, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionByScreen : MonoBehaviour 
{
	//positions on screen
	public bool setX;
	public float positionByX;
	public int offsetX;
	public bool setY;
	public float positionByY;
	public int offsetY;
	
	//update
	public bool keepUpdating;
	
	//internal
	UIRoot uiRoot;
	float scaleFactor;
	
	void Start() 
	{
	}
	
	void OnEnable()
	{
		CheckPosition();
	}
	
	void LateUpdate()
	{
		CheckPosition();
	}

	/// <summary>
	/// scaleFactor is activeHeight / Screen.height. For example, with activeHeight 720, a 1920×1080
	/// screen, positionByX 0.5 and offsetX 10, the target is 1920 × 0.5 × 0.667 + 10 = 650.
	/// Repositioning happens only when x or y differs from its target.
	/// </summary>
	public void CheckPosition()
	{
		if (uiRoot == null)
       	{
        	uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        }

        float activeHeight = uiRoot.activeHeight;
		float screenHeight = Screen.height;
		
		float ratio = activeHeight * 1.0f/screenHeight;
		
		scaleFactor = ratio;
		
		if (transform.localPosition.x != Screen.width * positionByX * (scaleFactor) + offsetX)
		{
			RePosition();
			return;
		}
		
		if (transform.localPosition.y != Screen.height * positionByY * (scaleFactor) + offsetY)
		{
			RePosition();
			return;
		}
	}
	
	void RePosition()
	{
		Vector3 newPosition = transform.localPosition;
	
		if (setX)
			newPosition.x = Screen.width * positionByX * (scaleFactor) + offsetX;
		if (setY)
			newPosition.y = Screen.height * positionByY * (scaleFactor) + offsetY;

		// A zero Screen.height makes scaleFactor infinite, and a zero fraction then gives NaN;
		// such positions are skipped.
		if (float.IsNaN(newPosition.x) || float.IsNaN(newPosition.y) || float.IsNaN(newPosition.z))
			return;

		transform.localPosition = newPosition;

	}
}
