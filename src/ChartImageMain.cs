/*
 * Copies the shared chart texture loaded by ChartImageSwapper onto this object's UITexture, or
 * onto its renderer's material when there is no UITexture. It checks every frame, so a language
 * change reaches it.
 */
using UnityEngine;

public class ChartImageMain : MonoBehaviour
{
    Material mat;
    UITexture tex;


    private void Awake()
    {
        if (GetComponent<Renderer>())
            mat = GetComponent<Renderer>().material;

        tex = GetComponent<UITexture>();

        // Applies the texture at once instead of waiting for the first LateUpdate.
        LateUpdate();
    }

    private void LateUpdate()
    {
        if (ChartImageSwapper.mainTexture == null)
            return;

        if (tex != null)
        {
            if (tex.mainTexture != ChartImageSwapper.mainTexture)
                tex.mainTexture = ChartImageSwapper.mainTexture;
        }
        else if (mat != null)
        {
            if (mat.mainTexture != ChartImageSwapper.mainTexture)
                mat.mainTexture = ChartImageSwapper.mainTexture;
        }
    }
}
