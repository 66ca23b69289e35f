/*
 * Each time the object is enabled, every listed object is turned off and one random object is
 * turned on. When there are two or more, the draw repeats until it differs from the previous
 * choice.
 */
using UnityEngine;

public class RandomlyActivateOneOnEnable : MonoBehaviour
{
	public GameObject[] objectsToRandomize;
	
	private GameObject lastObject;
	
	void Start()
	{
		// Unity calls OnEnable before Start, so this second pick replaces the first one and avoids
		// entry 0 when there are several entries.
		lastObject = objectsToRandomize[0];
		OnEnable();
	}
	
	void OnEnable()
	{
		foreach (GameObject go in objectsToRandomize)
			go.SetActive(false);
		
		GameObject obj = objectsToRandomize[Random.Range(0, objectsToRandomize.Length)];
		while (obj == lastObject && objectsToRandomize.Length > 1)
			obj = objectsToRandomize[Random.Range(0, objectsToRandomize.Length)];
		
		obj.SetActive(true);
		lastObject = obj;
	}
}
