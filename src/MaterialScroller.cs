using UnityEngine;

public class MaterialScroller : MonoBehaviour {

	public Vector2 scrollAmount;

	// Use this for initialization
	void Start () {
		// A zero scroll disables Update, so no per-object material instance is made just to add
		// nothing.
		if (scrollAmount == Vector2.zero)
		{
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows by scrollAmount per second, e.g. (0.5, 0) moves half a texture width each
		// second.
		GetComponent<Renderer>().material.mainTextureOffset += (scrollAmount * Time.deltaTime);
	}
}
