/*
 * Each frame, copies target's main texture onto this renderer's shared material, and clears it on
 * destroy.
 */
using UnityEngine;

public class useTexture : MonoBehaviour
{
    public Material target;
    void Update()
    {
        GetComponent<Renderer>().sharedMaterial.mainTexture = target.mainTexture;
    }
    void OnDestroy()
    {
        GetComponent<Renderer>().sharedMaterial.mainTexture = null;
    }
}
