/*
 * Sweeps a scan line back and forth between two markers, flipping it to face its direction of
 * travel.
 */
using UnityEngine;

public class PauseScanline : MonoBehaviour {
	public Transform ping_Line;
	public Transform pong_Line;
	
	public Transform linePositioner;
	
	public UITexture scanLine;
	
	public float lineSpeed = 5;
	private float lastY;

	void Update () {
		// With lineSpeed 5 and Time.time 7, PingPong gives 3, so the line sits 0.6 of the way.
		linePositioner.position = Vector3.Lerp(ping_Line.position, pong_Line.position, Mathf.PingPong(Time.time,lineSpeed)/lineSpeed);
		// Falling y keeps the default rotation; otherwise it is rotated 180 degrees.
		if(linePositioner.localPosition.y < lastY)
		{
			linePositioner.rotation = Quaternion.identity;
		}
		else
		{
			linePositioner.rotation = Quaternion.Euler(0,0,180);
		}
		
		lastY = linePositioner.localPosition.y;
	}
}
