/*
 * Loads a pipe-separated data table from streaming assets into shared static lookups, then pushes
 * the text out to every NodeDefinitionHelper in the scene. LoadData reads the file, either through
 * WWW when the path contains ":/" or straight from disk. GenerateData rebuilds all four
 * collections, sets isReady and calls UpdateAllNodes. Because the class runs in edit mode,
 * OnEnable loads the data in the editor as well. Update re-runs UpdateAllNodes whenever
 * LanguageAssets.currentLanguage changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[ExecuteInEditMode]
public class NodeDescriptors : MonoBehaviour {
	public static bool isReady = false;
	
	private string lastLanguage = string.Empty;
	
	public static bool isDoneStreaming = false;
	public static bool wasStreamSuccess = false;
	
	/// <summary>
	/// Keys in load order; each key here also exists in the three dictionaries below.
	/// </summary>
	public static List<string> allKeys = new List<string>();
	
	public static Dictionary<string,string> allElements = new Dictionary<string,string>();
	public static Dictionary<string,string> allDefinitions = new Dictionary<string,string>();
	public static Dictionary<string,string> allPronounce = new Dictionary<string,string>();

	public static void LoadData()
    {
    	string localDocsPath = Application.persistentDataPath + "/data.csv";

		string assetFilePath = Path.Combine(Application.streamingAssetsPath, "data.csv"); //using WWW for http://
		string stringData = string.Empty;
		
			// A path containing ":/" cannot be read with File, so it is fetched with WWW instead.
			if(assetFilePath.Contains(":/"))
			{
		  		WWW http = new WWW(assetFilePath);
		    	
		    	while(!http.isDone){}; //the HTML5 debug would never load without this
		    	
		   		if(http.error != null)
				{
					Debug.LogError("stream:Need file \"data.csv\" in streamingAssets\n" + assetFilePath + "\n" + http.error);
			    	// On a read error the collections keep their previous contents and isReady is
			    	// left unchanged.
			    	return;
				}
				stringData = http.text;
			}
			else
			{
				if(!File.Exists(assetFilePath))
				{
					Debug.LogError("read:Need file \"data.csv\" in streamingAssets\n" + assetFilePath);
			    	return;
				}
				stringData = File.ReadAllText(assetFilePath);
			}
			GenerateData(stringData);
			Debug.Log("Loaded internal data set");
    }
    
    private IEnumerator LoadDataFromWeb()
    {
		Debug.LogError("This hasn't been rebuilt yet");
        yield break;
    }
    
    /// <summary>
    /// Clears every collection first, so a reload fully replaces the data rather than merging with
    /// it.
    /// </summary>
    private static void GenerateData(string _data)
    {
    	allElements.Clear();
    	allDefinitions.Clear();
    	allPronounce.Clear();
    	allKeys.Clear();
    	
		StringReader reader = new StringReader(_data);
		
		string line;
		
		// read in the header, and throw it away
		reader.ReadLine();
		
		while((line = reader.ReadLine())!= null)
		{
			string[] tokens = line.Split('|');
			
			// Rows without exactly five fields are skipped, for example "a|b|c".
			if(tokens.Length != 5)
			{
				continue;
			}
			
            // The row "a|b|c|d|e" yields the key "ba", element "c", definition "d" and
            // pronunciation "e".
            string localKey = tokens[1] + tokens[0]; // because it reads from right to left
            string element = tokens[2];
            string definition = tokens[3];
            string pronounce = tokens[4];
    
			// This skips empty keys and commented rows, meaning any whose combined key starts with
			// '#'.
			if(localKey.Length==0||localKey[0] == '#')
				continue;
			
			// On a duplicate key the first row wins and later ones are only logged.
			if(!allKeys.Contains(localKey))
			{
				allKeys.Add(localKey);
				allElements.Add(localKey, element);
				allDefinitions.Add(localKey, definition);
				allPronounce.Add(localKey, pronounce);
			}
			else
			{
				Debug.Log("Already contains key: " + localKey);
			}
		}
		
		isReady = true;
		UpdateAllNodes();
    }
    
    public static void UpdateAllNodes()
    {
		NodeDefinitionHelper[] nodes = GameObject.FindObjectsOfTypeIncludingAssets(typeof(NodeDefinitionHelper)) as NodeDefinitionHelper[];
		
		int missingErrors = 0;
		
		foreach(NodeDefinitionHelper node in nodes)
		{
			string path = HierarchyPath(node.transform);
			// Nodes with an empty key are left untouched. The key is trimmed in place, so the
			// node's stored value changes.
			if(node.key != string.Empty)
			{
				node.key = node.key.Trim();
				if(!allKeys.Contains(node.key))
				{
					Debug.LogError(node.key + " : not a valid key\n" + path);
					missingErrors++;
					continue;
				}
				node.UpdateText();
			}
		}
		if(missingErrors > 0)
		{
			Debug.LogError("Some items got rennamed, or are missing. Check the Helper for blank selections");
		}
    }
    
/// <summary>
/// Recursively builds a path for log messages, for example "/Body/Arm" for Arm under the root Body.
/// </summary>
static string HierarchyPath(Transform obj)
    {
    	if(obj == null)
    		return string.Empty;
    	
    	return HierarchyPath(obj.parent) +"/"+ obj.name;
    }

    void OnEnable()
    {
    	LoadData();
		// These flags are set the same way whether or not LoadData succeeded.
		isDoneStreaming = true;
		wasStreamSuccess = false;
    }
    
    void Update()
    {
		if(lastLanguage != LanguageAssets.currentLanguage)
		{
			lastLanguage = LanguageAssets.currentLanguage;
			UpdateAllNodes();
		}
	}
}
