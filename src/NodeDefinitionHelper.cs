using UnityEngine;
using System.Collections;

// On each node: its key into the data.csv tables of NodeDescriptors, and the title, definition
// and pronunciation copied from them by UpdateText.
public class NodeDefinitionHelper : MonoBehaviour
{
	public string key = string.Empty;
	public string element = string.Empty;
	public string definition = string.Empty;
	public string pronounce = string.Empty;

	public void UpdateText()
	{
		element = NodeDescriptors.allElements[key];
		definition = NodeDescriptors.allDefinitions[key];
		pronounce = NodeDescriptors.allPronounce[key];
	}
}
