using UnityEngine;
using System.Collections.Generic;

public class DanceFloor : MonoBehaviour {
    public Color[] floorColors;

    public int width = 20;
    public int height = 15;

    /// <summary>
    /// This is the time in seconds between recolors of the whole grid.
    /// </summary>
    float blinkTime = 0.465f;

    Texture2D tex;

    float lastBlink;

    // Use this for initialization
    void Start () {
        tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Point;

        GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.realtimeSinceStartup - lastBlink > blinkTime) {
            lastBlink = Time.realtimeSinceStartup;

            // At least two colors are needed, or some pixel could be left with no allowed color;
            // with fewer the component disables itself.
            if (floorColors.Length < 2) {
                Debug.LogWarning("needs more colors");
                enabled = false;
                return;
            }

            Color[] cols = tex.GetPixels();

            Color oldColor = cols[0];

            List<Color> availColors = new List<Color>(0);
            availColors.AddRange(floorColors);

            // Pixel 0 only avoids its own previous color.
            availColors.Remove(oldColor);

            cols[0] = availColors[Random.Range(0, availColors.Count)];

            // Each pixel avoids the already-new pixel above it (index i-width) and the one to its
            // left, so neighbors differ, and also its old color when another one is left.
            for (int i = 1; i < cols.Length; i++) {
                availColors.Clear();
                availColors.AddRange(floorColors);

                //if not in the top row, remove the "top" color
                if (i >= width)
                    availColors.Remove(cols[i - width]);

                //if not on the left column, remove the "left" color
                if (i % width != 0)
                    availColors.Remove(cols[i - 1]);

                //remove the current color, unless it is the only one left
                if (availColors.Count > 1)
                    availColors.Remove(cols[i]);

                cols[i] = availColors[Random.Range(0, availColors.Count)];
            }

            tex.SetPixels(cols);
            tex.Apply();
        }
    }

    void OnDestroy() {
        // The shared material would otherwise keep referencing this destroyed texture.
        GetComponent<Renderer>().sharedMaterial.mainTexture = null;
    }
}
