/*
 * On Android, copies each dataset's .xml and .dat files from streaming assets into persistent
 * storage, where File can write them. Other code can poll isDone.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class RestoreDatasets : MonoBehaviour {

	public static bool isDone = false;
	
	string source = string.Empty;
	string dest = string.Empty;
	static string[] dataSets = new string[]{"AnatomyChart"};
	
	void Awake () {
	
		isDone = false;

		source = Application.streamingAssetsPath + "/Vuforia/";
		dest = Application.persistentDataPath + "/Vuforia/";
	}
	
	void Start () {
		// Other platforms skip the copy and report done immediately.
		if(Application.platform != RuntimePlatform.Android)
		{
			isDone = true;
			return;
		}
		StartCoroutine(CopySets());
	}
	
	IEnumerator CopySets()
	{
		if(!Directory.Exists(dest))
		{
			Directory.CreateDirectory(dest);
		}
		
		foreach(string s in dataSets)
		{
			WWW www = new WWW(source+s+".xml");
			// Yields once per frame until the download finishes.
			while(!www.isDone) { yield return null;}
			File.WriteAllBytes(dest+s+".xml", www.bytes);
			www.Dispose();
			
			www = new WWW(source+s+".dat");
			while(!www.isDone) { yield return null;}
			File.WriteAllBytes(dest+s+".dat", www.bytes);
			www.Dispose();
		}
		
		// This is set only after every file has been written.
		isDone= true;
	}
}
