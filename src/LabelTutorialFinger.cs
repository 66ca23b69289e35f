using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The tutorial finger: sits on the first active label under the parent given to SetLabelList,
// and hides its children while no label is active.
public class LabelTutorialFinger : MonoBehaviour
{
	List<Transform> labels = new List<Transform>();

	public void SetLabelList(Transform labelParent)
	{
		labels.Clear();
		CollectNodes(labelParent);
	}

	void CollectNodes(Transform parent)
	{
		foreach (Transform child in parent)
		{
			if (child == transform)
				continue;
			if (child.GetComponent<Node>() != null)
				labels.Add(child);
			CollectNodes(child);
		}
	}

	void Update()
	{
		Transform target = null;
		foreach (Transform label in labels)
		{
			if (label != null && label.gameObject.activeInHierarchy)
			{
				target = label;
				break;
			}
		}

		if (target != null)
			transform.position = target.position;

		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf != (target != null))
				child.gameObject.SetActive(target != null);
		}
	}
}
