/*
 * Loads a chart texture from Resources at "Chart/<language>" whenever the current language
 * changes. It publishes the texture through the static mainTexture and puts it on the four corner
 * materials. lastLanguage is static, so one change starts one load shared by all instances, and it
 * starts empty, so the first Update always loads. A load still pending when the language changes
 * again gives up, so only the newest language's texture is applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChartImageSwapper : MonoBehaviour
{
    public Material TL, TR, BL, BR;

    public static Texture2D mainTexture;
    private static string lastLanguage = string.Empty;

    private void Update()
    {
        if (LanguageAssets.currentLanguage != lastLanguage)
        {
            lastLanguage = LanguageAssets.currentLanguage;

            StartCoroutine(LoadMain(Resources.LoadAsync<Texture2D>("Chart/" + lastLanguage), lastLanguage));
        }
    }

    IEnumerator LoadAsset(Material mat, ResourceRequest req, string language)
    {
        while (!req.isDone)
        {
            if (language != lastLanguage)
                yield break;

            yield return null;
        }

        // Releases the material's previous texture before replacing it.
        if (mat.mainTexture != null)
            Resources.UnloadAsset(mat.mainTexture);

        mat.mainTexture = req.asset as Texture2D;
    }

    IEnumerator LoadMain(ResourceRequest req, string language)
    {
        while (!req.isDone)
        {
            if (language != lastLanguage)
                yield break;

            yield return null;
        }

        // Frees the previous language's texture before the new one takes its place;
        // UnloadUnusedAssets afterwards clears anything left unreferenced.
        Resources.UnloadAsset(mainTexture);

        mainTexture = req.asset as Texture2D;
        TL.mainTexture = mainTexture;
        TR.mainTexture = mainTexture;
        BL.mainTexture = mainTexture;
        BR.mainTexture = mainTexture;

        Resources.UnloadUnusedAssets();
    }
}
