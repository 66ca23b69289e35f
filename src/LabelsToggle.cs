/*
 * Mirrors the global label state each frame: white when labels are on, green when off, with sprite
 * and collider enabled only while any label is active.
 */
using UnityEngine;

public class LabelsToggle : MonoBehaviour {
	UIWidget mSprite;

	void Awake(){
		mSprite = GetComponent<UISprite>();
	}

	void LateUpdate(){
		mSprite.color = SystemMetaData.labelsOn ? Color.white : Color.green;

		if(GetComponent<Collider>().enabled){
			if(!SystemMetaData.isAnyLabelActive){
				//turn off...
				GetComponent<Collider>().enabled = false;
				mSprite.enabled = false;
			}
		}
		else{
			//turn on
			if(SystemMetaData.isAnyLabelActive){
				GetComponent<Collider>().enabled = true;
				mSprite.enabled = true;
			}
		}
	}
}
