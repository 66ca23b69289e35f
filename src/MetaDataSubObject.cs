/*
 * Holds the part lists for one piece of an anatomy model and appends them to the parent
 * Anatomy_SystemMetaData, which calls CombineChildren from its Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MetaDataSubObject : MonoBehaviour {
	public GameObject[] maleObjects;
	public GameObject[] femaleObjects;

	public GameObject[] headObjects;
	public GameObject[] torsoObjects;
	public GameObject[] armObjects;
	public GameObject[] legObjects;

	public void CombineChildren(Anatomy_SystemMetaData meta)
	{
		if (meta == null)
		{
			Debug.Log ("No metadata parent!");
			return;
		}
		// Appends without removing duplicates; there is no whole-body list to merge.
		meta.maleObjects = CombineArrays (meta.maleObjects, maleObjects);
		meta.femaleObjects = CombineArrays (meta.femaleObjects, femaleObjects);

		meta.headObjects = CombineArrays (meta.headObjects, headObjects);
		meta.torsoObjects = CombineArrays (meta.torsoObjects, torsoObjects);
		meta.armObjects = CombineArrays (meta.armObjects, armObjects);
		meta.legObjects = CombineArrays (meta.legObjects, legObjects);
	}

	GameObject[] CombineArrays(GameObject[] orig, GameObject[] other)
	{
		List<GameObject> newList = new List<GameObject> ();

		// Both arrays must be non-null; two head entries plus one gives three, with the parent's
		// entries first.
		newList.AddRange (orig);
		newList.AddRange (other);

		return newList.ToArray ();
	}
}
