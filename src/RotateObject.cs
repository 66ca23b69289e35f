/*
 * Spins the object by rotateAmount degrees per second, about local or world axes.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	public Vector3 rotateAmount;
	public bool isLocal = true;
	
	void Update() 
	{
		transform.Rotate(rotateAmount * Time.deltaTime, isLocal ? Space.Self : Space.World);	
	}
}
