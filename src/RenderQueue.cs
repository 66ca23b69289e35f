/*
 * Sets this renderer's material render queue to rendQ on Awake, and again every frame while
 * refresh is set, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour {
	
	public int rendQ;
	public bool refresh;
	
	Renderer rend;
 	
	void Awake()
	{
		rend = GetComponent<Renderer>();
		ApplyRenderQueue();
	}
	
	void ApplyRenderQueue()
	{
		if (rend == null)
		{
			rend = GetComponent<Renderer>();
			if (rend == null)
				return;
		}
		
		// In edit mode the shared material is changed, which affects every user of it; in play
		// mode Renderer.material gives this renderer its own instance.
		if (!Application.isPlaying)
			rend.sharedMaterial.renderQueue = rendQ;
		else
			rend.material.renderQueue = rendQ;
	}
	
	void Update()
	{
		if (refresh)
			ApplyRenderQueue();
	}
}
